// Does the engine's part: creates the scripts and calls them.
using UnityEngine;

var scores = new OnlineScoreControlTEMP();
scores.Main();
var promo = new PromoControl { iconMaterial = new Material() };
promo.Main();
promo.StartPromo(args[0], args[1]);
System.Console.WriteLine($"status {PromoControl.status}: {PromoControl.offer} [{PromoControl.yesString}] {PromoControl.offerURL}");
if (PromoControl.status == "loaded" && args.Length > 2)
{
	if (args[2] == "yes")
	{
		PromoControl.GoToURL();
	}
	PromoControl.PromoDone();
}
