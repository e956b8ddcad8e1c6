// A plain stand-in for the Chartboost ad service, not the service: each call is printed, and an
// ad that is shown stays on screen until the back key closes it.
using System;

namespace Chartboost
{
	public static class CBBinding
	{
		static bool adOnScreen;

		static void Say (string call) => Console.WriteLine ("Chartboost: " + call);

		public static void init () => Say ("init");

		public static void cacheInterstitial () => Say ("cacheInterstitial");

		public static void showInterstitial ()
		{
			Say ("showInterstitial");
			adOnScreen = true;
		}

		public static void showMoreApps ()
		{
			Say ("showMoreApps");
			adOnScreen = true;
		}

		/// <summary>Closes an ad on screen and returns true; with none, returns false.</summary>
		public static bool onBackPressed ()
		{
			bool closed = adOnScreen;
			adOnScreen = false;
			return closed;
		}
	}
}
