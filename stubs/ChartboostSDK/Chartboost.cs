// Stand-in for the ad SDK: shows no ad, records what it was asked.
namespace ChartboostSDK
{
	public static class Chartboost
	{
		/// <summary>How many full-screen ads were asked for.</summary>
		public static int interstitialsAsked;
		public static void ShowInterstitial () { interstitialsAsked++; }
	}
}
