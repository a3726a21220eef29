/*
 * Shows Unity Ads on request. PlayNomalAds, PlayNomalAdsWithConfig and PlayRewardedAdsWithConfig
 * first read the PlayerPrefs key _PURCHASE_SUCCESS_, which IAPManager.ProcessPurchase sets to 1
 * when the non-consumable product is bought, and they show nothing while it is nonzero. Every call
 * that passes ShowOptions sends the outcome to HandleRewardedResult, which reports it through
 * onCompleteRewardedAdsEvent. UGUIBoot.Start runs InitAds at launch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsManager : LMMonoSignleton<AdsManager>
{
	#region Public Menber
	/// <summary>
	/// Set to true for ShowResult.Finished and false for Failed or Skipped. If it is null, results
	/// are dropped.
	/// </summary>
	public OnCompleteRewardedAds onCompleteRewardedAdsEvent;
	public delegate void OnCompleteRewardedAds(bool bFinish);
	#endregion

	#region Private Menber
	private string mGameID = "YOUR_GAME_ID";
	#endregion

	#region Unity Function
	void Awake ()
	{
	}
	#endregion

	#region Public Function
	public void InitAds()
	{
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize (mGameID);
		}
	}

	public void PlayNomalAds()
	{
		int iVal = PlayerPrefs.GetInt ("_PURCHASE_SUCCESS_", 0);
		if (iVal == 0)
		{
			// If no ad is ready, the call returns without showing anything, firing no callback and
			// queuing nothing.
			if (Advertisement.IsReady())
			{
				Advertisement.Show();
			}
		}
	}

	public void PlayNomalAdsWithConfig()
	{
		int iVal = PlayerPrefs.GetInt ("_PURCHASE_SUCCESS_", 0);
		if (iVal == 0)
		{
			if (Advertisement.IsReady())
			{
				ShowOptions options = new ShowOptions();
				// This handler is also used for this non-rewarded ad, so
				// onCompleteRewardedAdsEvent fires for it as well.
				options.resultCallback = HandleRewardedResult;

				Advertisement.Show(options);
			}
		}
	}

	public void PlayRewardedAds()
	{
		// Unlike PlayRewardedAdsWithConfig, this ignores the purchase flag, so the rewarded
		// placement still shows after the ad-removal purchase.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleRewardedResult;

			Advertisement.Show("rewardedVideo", options);
		}
	}

	public void PlayRewardedAdsWithConfig()
	{
		int iVal = PlayerPrefs.GetInt ("_PURCHASE_SUCCESS_", 0);
		if (iVal == 0)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleRewardedResult;

				Advertisement.Show("rewardedVideo", options);
			}
		}
	}
	#endregion

	#region Private Function
	#endregion

	#region Event Function
	private void HandleRewardedResult(ShowResult result)
	{
		// A ShowResult outside the three listed cases fires nothing.
		switch (result)
		{
		case ShowResult.Finished:
			{
				if (onCompleteRewardedAdsEvent != null)
				{
					onCompleteRewardedAdsEvent (true);
				}
				break;
			}
		case ShowResult.Failed:
		case ShowResult.Skipped:
			{
				if (onCompleteRewardedAdsEvent != null)
				{
					onCompleteRewardedAdsEvent (false);
				}
				break;
			}
		}
	}
	#endregion
}
