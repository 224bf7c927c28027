using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

// Plays the game given on the command line, the pins knocked by each ball in order; arguments left
// after the end of a game play another after Restart.
Scene scene = new Scene();
scene.Tap(new Vector3(540, 300, 0));
foreach (BannerView banner in BannerView.loaded)
	Console.WriteLine($"banner ad requested: {banner.adUnitId} at the {banner.position}");
foreach (int pins in args.Select(int.Parse))
{
	if (scene.manager.finished)
	{
		scene.Restart();
		Console.WriteLine("Restart");
	}
	Console.WriteLine($"{pins,2}: {scene.Bowl(pins)}");
	if (scene.manager.finished)
		Console.WriteLine($"{scene.manager.highSoreText2.text}, record {scene.manager.highSoreText.text}");
}
