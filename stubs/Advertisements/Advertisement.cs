// Stand-in for Unity Ads (UnityEngine.Advertisements): ready after Initialize; Show plays the ad through (logged,
// there is no screen for a video) and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// The only state: set by Initialize (which may be called again to re-init); EngineLoop.Reset may clear it.
		internal static bool mInitialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId)
		{
			Debug.Log("Advertisement.Initialize " + gameId);
			mInitialized = true;
		}

		public static bool IsReady() { return mInitialized; }

		public static bool IsReady(string placementId) { return mInitialized; }

		public static void Show() { Show(null, null); }

		public static void Show(ShowOptions options) { Show(null, options); }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement plays " + (placementId ?? "the default ad") + " to its end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
