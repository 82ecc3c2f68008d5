/*
 * Fetches a promotional offer and icon from a per-game, per-platform web directory and exposes the
 * result through static fields. StartPromo builds the directory and calls CheckForPromo, which
 * starts the GetPromo coroutine only when status is "off" and the stored check day differs from
 * today (or testing is on). GetPromo loads a five-field '|'-separated text into the offer fields
 * and sets status to "loaded". Errors, stale offers and malformed text end in PromoDone, which
 * resets status and records the text and day in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PromoControl : MonoBehaviour
{
	public bool testing = false;
	private string promoDirectory = string.Empty;
	public Material iconMaterial;
	private int amount = 0;
	private string noString = "No Thanks";
	private Texture2D promoTexture;
	private string promoURL = "appoffer.txt";
	private string iconURL = "appicon.png";
	private string baseDirectory = string.Empty;
	[NonSerialized]
	public static string status = "off";
	[NonSerialized]
	private static string rawText = string.Empty;
	[NonSerialized]
	public static string offer = string.Empty;
	[NonSerialized]
	public static string offerURL = string.Empty;
	[NonSerialized]
	public static string yesString = "Get App Now";
	public virtual void StartPromo(string gameName, string platform)
	{

		baseDirectory = ("http://promo-host.example/promo/" + gameName);
		string tempPlatform = "web";
		if (platform == "apple")
		{
			tempPlatform = "iphone";
		}
		if (platform == "google")
		{
			tempPlatform = "android";
		}
		if (platform == "amazon")
		{
			tempPlatform = "amazon";
		}
		// Unmatched platforms fall back to "web"; e.g. gameName "Space" with "google" yields a
		// directory ending "/space-android/" after lowercasing.
		promoDirectory += (baseDirectory + "-" + tempPlatform + "/");
		promoDirectory = promoDirectory.ToLower ();
		if (testing)
		{
			promoDirectory = "http://promo-host.example/promo/";
		}
		CheckForPromo();
	}

	private void CheckForPromo()
	{
		// Empty means StartPromo has not run yet, so there is nothing to fetch.
		if (promoDirectory == string.Empty)
		{
			return;
		}
		// Blocks a second fetch while one is loading or an offer is loaded.
		if (status != "off")
		{
			return;
		}
		string lastDayChecked = System.DateTime.Now.ToString("MM/dd/yyyy");
		if (PlayerPrefs.GetString("lastDayChecked") != lastDayChecked || testing)
		{
			StartCoroutine(GetPromo());
		}
	}

	private IEnumerator GetPromo()
	{
		status = "loading";
		var www = new WWW(this.promoDirectory + this.promoURL);
		yield return www;
		var iconWWW = new WWW(this.promoDirectory + this.iconURL);
		yield return iconWWW;
		if (!String.IsNullOrEmpty(www.error) || !String.IsNullOrEmpty(iconWWW.error))
		{
			PromoControl.PromoDone();
			print("Promo: error contacting website");
		}
		else
		{
			this.promoTexture = iconWWW.texture;
			if (this.iconMaterial)
			{
				this.iconMaterial.mainTexture = this.promoTexture;
			}

			Debug.Log(www.text);
			rawText = (string.Empty + www.text);
			// The same text as the last one recorded by PromoDone counts as already seen.
			bool stale = PlayerPrefs.GetString("lastOffer", string.Empty) == rawText;
			if (stale && !this.testing)
			{
				PromoControl.PromoDone();
				print("Offer stale");
			}
			else
			{
				var tempStringArr = rawText.Split('|');
				if (tempStringArr.Length != 5)
				{
					PromoControl.PromoDone();
				}
				else
				{
					// Field order: amount, offer link, offer text, decline label, accept label.
					this.amount = UnityBuiltins.parseInt(tempStringArr[0]);
					PromoControl.offerURL = tempStringArr[1];
					PromoControl.offer = tempStringArr[2];
					this.noString = tempStringArr[3];
					PromoControl.yesString = tempStringArr[4];
					status = "loaded";
					print("Offer loaded and ready");
				}
			}
		}
	}

	public static void GoToURL()
	{
		Application.OpenURL(offerURL);
	}

	public static void PromoDone()
	{
		status = "off";
		// Saving rawText here is what makes an identical offer stale on the next fetch.
		PlayerPrefs.SetString("lastOffer", rawText);
		string lastDayChecked = System.DateTime.Now.ToString("MM/dd/yyyy");
		PlayerPrefs.SetString("lastDayChecked", lastDayChecked);
	}

	public virtual void OnApplicationPause(bool leavingGame)
	{
		// False means the app is resuming, so the daily check runs again.
		if (!leavingGame)
		{
			CheckForPromo();
		}
	}

	public virtual void Main()
	{
	}
}
