/*
 * Boots the UGUI start scene and checks that it has moved on to the home scene with its sounds,
 * rank list, a ready rewarded ad and an actor in place.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void UGUIBoot_LoadsTablesStartsStoreAndAdsAndOpensHome()
	{
		Harness.Start("UGUIBoot");
		Assert.Equal("UIHome", EngineLoop.SceneName);
		Assert.Equal("Download", Harness.Text("mDownLoadButton/Label"));
		Assert.NotNull(LMMonoSignleton<SoundManager>.GetInstance().GetSoundItem(enSound.KEY_BTN_TAP));
		Assert.NotEmpty(RankManager.GetInstance().GetRankList());
		Assert.True(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"));
		Assert.NotNull(GameManager.GetActor());
	}
}
