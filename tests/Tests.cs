/*
 * Tests the promo and score scripts against a loopback HTTP listener on port 18080, which every
 * HttpClient reaches as its default proxy. The listener logs each requested path, answers paths
 * ending in .txt with the offer text and all others with the icon text, and gives 404 where that
 * text is null. Each test starts from a reset promo status, an empty saved day and offer, and an
 * empty log, then sets the two bodies and starts a promo.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

// Each test serves its own offer and icon (404 when null) on loopback.
public class Tests
{
	const string Offer = "2|http://app|Try it|Later|Get It";
	static readonly HttpListener server = new HttpListener();
	static readonly System.Collections.Generic.List<string> asked = new();
	static string offer, icon;

	static Tests()
	{
		server.Prefixes.Add("http://*:18080/");
		server.Start();
		// Routing requests through the listener as a proxy makes requests for the promo host's
		// URLs land here, whatever host they name.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:18080");
		new System.Threading.Thread(() =>
		{
			while (true)
			{
				var context = server.GetContext();
				asked.Add(context.Request.Url.AbsolutePath);
				// asked[^1] is the path just logged, so /promo/mygame-android/appoffer.txt gets
				// the offer text and appicon.png gets the icon text.
				var body = asked[^1].EndsWith(".txt") ? offer : icon;
				context.Response.StatusCode = body == null ? 404 : 200;
				context.Response.Close(Encoding.UTF8.GetBytes(body ?? ""), true);
			}
		}) { IsBackground = true }.Start();
	}

	public Tests()
	{
		PromoControl.status = "off";
		// Clearing these keys stops a day already checked or a stale offer from one test from
		// blocking the next test's request.
		PlayerPrefs.SetString("lastDayChecked", "");
		PlayerPrefs.SetString("lastOffer", "");
		asked.Clear();
	}

	static PromoControl StartPromo(string offerText, string iconText)
	{
		offer = offerText;
		icon = iconText;
		var promo = new PromoControl { iconMaterial = new Material() };
		promo.StartPromo("MyGame", "google");
		return promo;
	}

	[Fact]
	public void MainKeepsTheScoreControlAcrossSceneLoads()
	{
		var scores = new OnlineScoreControlTEMP();
		scores.Main();
		Assert.Contains(scores, UnityEngine.Object.keptAcrossSceneLoads);
	}

	[Fact]
	public void StartPromoLoadsTheServedOffer()
	{
		var promo = StartPromo(Offer, "icon");
		Assert.Equal(new[] { "/promo/mygame-android/appoffer.txt", "/promo/mygame-android/appicon.png" }, asked);
		Assert.Equal("loaded", PromoControl.status);
		Assert.Equal("Try it", PromoControl.offer);
		Assert.Equal("http://app", PromoControl.offerURL);
		Assert.Equal("Get It", PromoControl.yesString);
		Assert.NotNull(promo.iconMaterial.mainTexture);
	}

	[Fact]
	public void GoToURLOpensTheOffer()
	{
		StartPromo(Offer, "icon");
		var console = new StringWriter();
		Console.SetOut(console);
		PromoControl.GoToURL();
		Assert.Contains("http://app", console.ToString());
	}

	[Fact]
	public void AClosedOfferIsNotAskedForAgainThatDay()
	{
		var promo = StartPromo(Offer, "icon");
		PromoControl.PromoDone();
		asked.Clear();
		promo.StartPromo("MyGame", "google");
		promo.OnApplicationPause(false);
		promo.testing = true;
		promo.OnApplicationPause(true);
		Assert.Empty(asked);
		// With testing set, a start requests /promo/appoffer.txt, which has no game and store
		// folder.
		promo.StartPromo("MyGame", "google");
		Assert.Equal("/promo/appoffer.txt", asked[0]);
	}

	// The icon missing, not five fields, stale.
	[Theory]
	[InlineData(Offer, null, "")]
	[InlineData("2|http://app|Try it", "icon", "")]
	[InlineData(Offer, "icon", Offer)]
	public void AFailedOfferIsClosedForTheDay(string offerText, string iconText, string lastOffer)
	{
		// Saving the served text as lastOffer is how the third case makes the offer stale.
		PlayerPrefs.SetString("lastOffer", lastOffer);
		StartPromo(offerText, iconText);
		Assert.Equal("off", PromoControl.status);
		Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), PlayerPrefs.GetString("lastDayChecked"));
	}
}
