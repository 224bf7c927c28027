// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad service is rebuilt. LoadAd only
// records the banner that was asked for, so that a run can show it; it shows no ad and calls no network.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		public static readonly List<BannerView> loaded = new List<BannerView>();
		public readonly string adUnitId;
		public readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) => loaded.Add(this);
	}
}
