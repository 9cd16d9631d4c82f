/*
 * Stand-in for the Google Mobile Ads plug-in's banner API (BannerView, AdSize, AdRequest), with
 * only the members the game calls. BannerView is the plug-in's IAdListener and hands its requests
 * to the stand-in ad network below.
 */
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	public class BannerView : IAdListener {
		IGoogleMobileAdsBannerClient _client;

		public event EventHandler<EventArgs> AdLoaded;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			_client = new StandInAdNetwork (this);
			_client.CreateBannerView (adUnitId, adSize, position);
		}

		public void LoadAd (AdRequest request) {
			_client.LoadAd (request);
		}

		void IAdListener.FireAdLoaded () {
			if (AdLoaded != null) AdLoaded (this, EventArgs.Empty);
		}

		void IAdListener.FireAdFailedToLoad (string message) {
		}

		void IAdListener.FireAdOpened () {
		}

		void IAdListener.FireAdClosing () {
		}

		void IAdListener.FireAdClosed () {
		}

		void IAdListener.FireAdLeftApplication () {
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}
}

namespace GoogleMobileAds.Common {
	// Stand-in for the ad network: every banner request is answered as loaded, at once.
	internal class StandInAdNetwork : IGoogleMobileAdsBannerClient {
		IAdListener _listener;

		public StandInAdNetwork (IAdListener listener) {
			_listener = listener;
		}

		public void CreateBannerView (string adUnitId, GoogleMobileAds.Api.AdSize adSize, GoogleMobileAds.Api.AdPosition position) {
		}

		public void LoadAd (GoogleMobileAds.Api.AdRequest request) {
			_listener.FireAdLoaded ();
		}

		public void ShowBannerView () {
		}

		public void HideBannerView () {
		}

		public void DestroyBannerView () {
		}
	}
}
