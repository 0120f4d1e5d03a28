// Stand-in for the interstitial ad plug-in: logs that an ad was asked for and shows nothing.
using UnityEngine;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");

		private string name;

		private CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}

	public class Chartboost {
		public static void showInterstitial(CBLocation location) {
			Debug.Log("Ad stand-in: interstitial requested at " + location);
		}
	}
}
