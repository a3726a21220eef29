/*
 * Drives the app's UGUI screens through a scripted harness and checks scenes, labels, player prefs
 * and the popup stack after each step. Each test boots through Home, which can seed PlayerPrefs
 * before UIHome loads. It then feeds text commands such as click, wait and type to Harness.Run and
 * inspects what changed. The static helpers wrap the lookups the asserts repeat, including a
 * reflection read of the private UGUITools stack. Waits between commands let transitions and scene
 * loads finish before the next click or assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UGUIAppTests
{
	/// <summary>
	/// Returns the harness output for the commands; tests search it for logged events such as
	/// purchase results, ad plays or opened URLs.
	/// </summary>
	static string R(params string[] commands) { return Harness.Run(commands); }
	static bool On(string strName) { return Program.Find(strName) != null; }
	/// <summary>
	/// Falls back to -1, so an assert on -1 means the key was never written.
	/// </summary>
	static int P(string strKey) { return PlayerPrefs.GetInt(strKey, -1); }
	/// <summary>
	/// Throws when nothing of that name exists, because the null result is dereferenced.
	/// </summary>
	static Transform T(string strName) { return Program.Find(strName).transform; }
	/// <summary>
	/// The path is relative to t, so a nested path such as mPassLevelObj/mPassLevelNumText reaches
	/// a grandchild.
	/// </summary>
	static Text Tx(Transform t, string strPath) { return t.Find(strPath).GetComponent<Text>(); }
	/// <summary>
	/// activeSelf reads only the object's own flag, not whether a parent is hidden.
	/// </summary>
	static bool Active(Transform t, string strPath) { return t.Find(strPath).gameObject.activeSelf; }
	static string Sprite(string strName) { return Harness.Get<Image>(strName).sprite.name; }
	/// <summary>
	/// Scales 0–255 channels to Unity's 0–1 floats with full alpha; for example, 200 becomes about
	/// 0.784.
	/// </summary>
	static Color Rgb(int r, int g, int b) { return new Color(r / 255f, g / 255f, b / 255f, 1f); }
	/// <summary>
	/// Reads the private static mUIStack by reflection to count pushed popups; the cast fails if
	/// that field is not a List&lt;GameObject&gt;.
	/// </summary>
	static int Stack() { return ((List<GameObject>)typeof(UGUITools).GetField("mUIStack", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count; }

	static void Load(string strScene)
	{
		SceneManager.LoadSceneAsync(strScene);
		// The load is asynchronous, so the engine loop runs for 0.1 s to let the scene finish
		// loading and start its objects.
		EngineLoop.Run(0.1f);
	}

	static void Home(string strPrefs = null)
	{
		Harness.Start("UGUIBoot");
		// With no prefs the boot scene is left as it is; otherwise UIHome is reloaded after the
		// writes so it reads the new values.
		if (strPrefs == null) return;
		// Pairs look like "_CUR_LEVEL_=10,_LEVEL_PASS_TIME_3=01:02": 10 parses and is stored as an
		// int, while "01:02" does not parse and is stored as a string.
		foreach (string strPair in strPrefs.Split(','))
		{
			string[] kv = strPair.Split('=');
			// A pair without '=' has no kv[1] and throws.
			if (int.TryParse(kv[1], out int iValue)) PlayerPrefs.SetInt(kv[0], iValue);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		Load("UIHome");
	}

	[Fact]
	public void Home_LabelsAndBackgroundFollowSavedPrefs()
	{
		// With no saved prefs, the labels offer to turn sound off and music on, and the background
		// is index 0.
		Home();
		R("click mSettingButton");
		Assert.Equal("Turn Sound Off", Harness.Text("mSettingCanvasSoundText"));
		Assert.Equal("Turn Music On", Harness.Text("mSettingCanvasMusicText"));
		Assert.Equal("bkg/0", Sprite("mBkgImage"));
		// Each label offers the opposite of the saved state, and the saved background's cell
		// carries the selected mark.
		Home("_SOUND_=0,_MUSIC_=1,_BKG_INDEX_=3");
		R("click mSettingButton");
		Assert.Equal("Turn Sound On", Harness.Text("mSettingCanvasSoundText"));
		Assert.Equal("Turn Music Off", Harness.Text("mSettingCanvasMusicText"));
		Assert.Equal("bkg/3", Sprite("mBkgImage"));
		Assert.True(On("3/Selected") && !On("0/Selected"));
	}

	[Fact]
	public void Settings_SwitchesFlipPrefLabelAndMuteAboutOpensSite()
	{
		Home();
		// The 0.5 s wait lets the settings canvas open before its switches are clicked; each click
		// flips one pref away from its default.
		R("click mSettingButton", "wait 0.5", "click mSettingCanvasSoundButton", "click mSettingCanvasMusicButton");
		AudioSource music = LMMonoSignleton<SoundManager>.GetInstance().GetComponent<AudioSource>();
		Assert.Equal(0, P("_SOUND_"));
		Assert.Equal("Turn Sound On", Harness.Text("mSettingCanvasSoundText"));
		Assert.Equal(1, P("_MUSIC_"));
		Assert.Equal("Turn Music Off", Harness.Text("mSettingCanvasMusicText"));
		// Music set to 1 unmutes the AudioSource on the SoundManager singleton.
		Assert.False(music.mute);
		string strAbout = R("click mSettingCanvasAboutButton");
		Assert.Contains("OpenURL https://www.sudoku-app.example", strAbout);
		// The about button logs an OpenURL and no PlaySound.
		Assert.DoesNotContain("PlaySound", strAbout);
		// A second click of each switch flips both prefs back, and music mutes again.
		R("click mSettingCanvasSoundButton", "click mSettingCanvasMusicButton");
		Assert.Equal(1, P("_SOUND_"));
		Assert.Equal("Turn Sound Off", Harness.Text("mSettingCanvasSoundText"));
		Assert.Equal(0, P("_MUSIC_"));
		Assert.Equal("Turn Music On", Harness.Text("mSettingCanvasMusicText"));
		Assert.True(music.mute);
		R("click mSettingCanvasCloseButton", "wait 0.5");
		Assert.False(On("mSettingCanvas"));
	}

	[Fact]
	public void Background_LockedOffersAdGiveUnlocksThenAppliesDirectly()
	{
		Home();
		// Background cell 2 is locked by default, so clicking it replaces the settings canvas with
		// the ad offer and leaves the pref unset.
		R("click mSettingButton", "wait 0.5", "click mSettingCanvas/2", "wait 0.5");
		Assert.True(On("mShowAdsCanvas") && !On("mSettingCanvas"));
		Assert.Equal(-1, P("_BKG_INDEX_"));
		// Close and Drop both return to settings without unlocking anything.
		R("click mShowAdsCanvasClose", "wait 0.5");
		Assert.True(On("mSettingCanvas") && !On("mShowAdsCanvas"));
		R("click mSettingCanvas/3", "wait 0.5", "click mShowAdsCanvasDrop", "wait 0.5");
		Assert.True(On("mSettingCanvas") && !On("mShowAdsCanvas"));
		// Give plays a rewarded video, sets the unlock flag and applies the background that was
		// clicked.
		Assert.Contains("rewardedVideo", R("click mSettingCanvas/2", "wait 0.5", "click mShowAdsCanvasGive", "wait 0.5"));
		Assert.Equal(1, P("_GIVE_ADS_SETTING_BKG_"));
		Assert.Equal(2, P("_BKG_INDEX_"));
		Assert.Equal("bkg/2", Sprite("mBkgImage"));
		Assert.True(On("mSettingCanvas") && On("2/Selected") && !On("0/Selected"));
		// Once the flag is set, another cell applies directly and no ad canvas opens.
		R("click mSettingCanvas/4", "wait 0.5");
		Assert.Equal(4, P("_BKG_INDEX_"));
		Assert.Equal("bkg/4", Sprite("mBkgImage"));
		Assert.False(On("mShowAdsCanvas"));
	}

	[Fact]
	public void RemoveAds_BuyDeclinedRestoreFailsAndReturnsGivePlaysAd()
	{
		Home();
		R("click mRemoveAdsButton", "wait 0.5");
		Assert.True(On("mAdsCanvas"));
		// Buying fails in this environment, and the purchase pref reads 0.
		Assert.Contains("OnPurchaseFailed", R("click mBuyButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("_PURCHASE_SUCCESS_"));
		Assert.Contains("Advertisement plays rewardedVideo", R("click mGiveButton"));
		// The failed restore swaps the ads canvas for a tips canvas, which gives way to the ads
		// canvas again 0.2 s later.
		Assert.Contains("HandleRestoreEvent : False", R("click mRestoreButton", "wait 0.9"));
		Assert.True(On("mTipsCanvas") && !On("mAdsCanvas"));
		R("wait 0.2");
		Assert.True(On("mAdsCanvas") && !On("mTipsCanvas"));
		R("click mAdsCanvasCloseButton", "wait 0.5");
		Assert.False(On("mAdsCanvas"));
	}

	[Fact]
	public void Download_ShowsProgressFileByFileThenOpensList()
	{
		Home();
		// No wait follows the click, so the loop below can step frames one at a time.
		R("click mDownLoadButton");
		Text progress = Harness.Get<Text>("mDownlodProgressCanvasText");
		List<string> texts = new List<string>();
		// The loop stops once the scene leaves UIHome, or after 20 frames if it never does.
		for (int i = 0; i < 20 && EngineLoop.SceneName == "UIHome"; i++)
		{
			EngineLoop.Frame();
			// Only distinct non-empty texts are kept, so five files give exactly five steps, from
			// 1kb / 5kb up to 5kb / 5kb.
			if (progress.text != "" && !texts.Contains(progress.text)) texts.Add(progress.text);
		}
		Assert.Equal(new[] { "Downloading(1kb / 5kb)", "Downloading(2kb / 5kb)", "Downloading(3kb / 5kb)", "Downloading(4kb / 5kb)", "Downloading(5kb / 5kb)" }, texts);
		EngineLoop.Run(0.1f);
		Assert.Equal("UIDownload", EngineLoop.SceneName);
		// The downloaded list shows one row per file.
		Assert.Equal(5, T("mRootObj").childCount);
	}

	[Fact]
	public void Download_FailedFetchShowsFailureText()
	{
		Home();
		// Points the private URL directory at a missing local folder so the fetch fails and the
		// scene never leaves UIHome.
		Scenes.Set(Harness.Get<UGUIHome>("Home"), "mStrPreUrlDirectory", "file:///no-such-folder");
		R("click mDownLoadButton", "wait 0.2");
		Assert.Equal("文件下载失败！！！", Harness.Text("mDownlodProgressCanvasText"));
		Assert.Equal("UIHome", EngineLoop.SceneName);
	}

	[Fact]
	public void Download_OfflineOpensAndClosesTheOfflineDialog()
	{
		Home();
		// The variable makes the app act offline; the finally clears it so later tests run online.
		Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
		try
		{
			R("click mDownLoadButton", "wait 0.5");
			// Offline, the dialog opens in place of the progress canvas; both its OK and Close
			// buttons dismiss it.
			Assert.True(On("mDownlodCanvas") && !On("mDownlodProgressCanvas"));
			R("click mDownlodCanvasOkButton", "wait 0.5");
			Assert.False(On("mDownlodCanvas"));
			R("click mDownLoadButton", "wait 0.5", "click mDownlodCanvasCloseButton", "wait 0.5");
			Assert.False(On("mDownlodCanvas"));
			Assert.Equal("UIHome", EngineLoop.SceneName);
		}
		finally { Environment.SetEnvironmentVariable("UNITY_OFFLINE", null); }
	}

	[Fact]
	public void Share_IntentCarriesLocalizedTextWithRankAndLink()
	{
		Home();
		// Cleared first so the assert reads only the intent started by this click.
		AndroidJavaObject.lastStartedIntent = null;
		R("click mShareButton");
		AndroidJavaObject intent = AndroidJavaObject.lastStartedIntent;
		Assert.Equal("android.intent.action.SEND", intent.action);
		Assert.Equal("text/plain", intent.type);
		// The shared text joins a fixed title, the actor's rank and a link.
		Assert.Equal("数独专家 - I am ranked #" + GameManager.GetActor().mRank + " in Sudoku! https://www.taptap.com/app/65020", intent.extras["android.intent.extra.TEXT"]);
	}

	[Fact]
	public void SignIn_UserNameReplacesAdminButNotASetNickname()
	{
		Home();
		// Without a saved nickname, sign-in puts the OS user name in place of the default.
		Assert.Equal(Environment.UserName, GameManager.GetActor().mNickName);
		GameManager.GetActor().SetNickName("Bob");
		// A nickname set explicitly survives the reload and is not replaced.
		Load("UIHome");
		Assert.Equal("Bob", GameManager.GetActor().mNickName);
	}

	[Fact]
	public void LevelList_PassedCurrentAndLockedItemsAndScrollToCurrent()
	{
		// Levels below 10 count as passed, 10 is current and later ones are locked; only level 3
		// has a saved pass time.
		Home("_CUR_LEVEL_=10,_LEVEL_PASS_TIME_3=01:02");
		// The default level file fills two cells of the list.
		Assert.Equal(2, T("LevelSelect/mRoot").childCount);
		Transform pass = T("3"), cur = T("10"), locked = T("11");
		Assert.Equal(Rgb(200, 200, 200), Tx(pass, "mPassLevelObj/mPassLevelNumText").color);
		Assert.Equal("01:02", Tx(pass, "mPassLevelObj/mPassLevelTimeText").text);
		Assert.Equal(Rgb(200, 200, 200), Tx(pass, "mPassLevelObj/mPassLevelTimeText").color);
		Assert.False(Active(pass, "mCoreLevelNumText") || Active(pass, "mPosImage"));
		Assert.Equal(Color.white, Tx(cur, "mCoreLevelNumText").color);
		Assert.Equal(GameManager.GetActor().mNickName, Tx(cur, "mPosImage/NickName").text);
		Assert.True(Active(cur, "mPosImage") && !Active(cur, "mPassLevelObj"));
		Assert.Equal(Rgb(150, 150, 150), Tx(locked, "mCoreLevelNumText").color);
		Assert.False(Active(locked, "mPosImage") || Active(locked, "mPassLevelObj"));
		// The list scrolls to the cell holding the current level; -700 is the offset of the second
		// cell.
		Assert.Equal(-700f, T("LevelSelect/mRoot").localPosition.y);
	}

	[Fact]
	public void LevelList_LastLevelOfACellScrollsToThatCell()
	{
		Home("_CUR_LEVEL_=8");
		// Level 8 still lies in the first cell, so the list stays at offset 0.
		Assert.Equal(0f, T("LevelSelect/mRoot").localPosition.y);
	}

	[Fact]
	public void LevelList_CountNotAMultipleOfEightKeepsEveryLevel()
	{
		Harness.Start("UGUIBoot");
		// Registers a level file before UIHome loads; 20 levels fill cells of 8, 8 and 4, so the
		// third cell shows only its first four slots.
		Resources.Register("lv/lv", new TextAsset("{\"lv_cnt\": 20}"));
		PlayerPrefs.SetInt("_CUR_LEVEL_", 10);
		Load("UIHome");
		Transform top = T("LevelSelect/mRoot").GetChild(0);
		Assert.Equal(3, T("LevelSelect/mRoot").childCount);
		Assert.True(On("1") && On("20") && top.GetChild(3).gameObject.activeSelf && !top.GetChild(4).gameObject.activeSelf);
		Assert.Equal(-700f, T("LevelSelect/mRoot").localPosition.y);
	}

	[Fact]
	public void ChooseLevel_UnlockedLoadsSudokuLockedDoesNothing()
	{
		Home();
		// Level 2 is locked by default, so its click changes neither the scene nor the
		// selected-level pref.
		R("click 2", "wait 0.1");
		Assert.Equal("UIHome", EngineLoop.SceneName);
		Assert.Equal(-1, P("_CUR_SELECTED_LEVEL_"));
		R("click 1", "wait 0.1");
		Assert.Equal("Sudoku", EngineLoop.SceneName);
		Assert.Equal(1, P("_CUR_SELECTED_LEVEL_"));
		Assert.Equal(0, P("_DEL_SAVE_"));
	}

	[Theory]
	[InlineData("mOkButton", 1)]
	[InlineData("mCancelButton", 0)]
	public void ChooseLevel_SaveAsksOkDropsCancelKeeps(string strButton, int iDel)
	{
		Home();
		// An empty level-1 file in persistentDataPath counts as a saved game, so choosing level 1
		// asks first.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "1_orign.txt"), "");
		GameManager.mLevelFlag = 0;
		R("click 1", "wait 0.5");
		Assert.Equal("UIHome", EngineLoop.SceneName);
		Assert.Equal("A saved game exists. Start over?", Harness.Text("mContentText"));
		// The question is a message box pushed onto the popup stack.
		Assert.Equal(1, Stack());
		// OK stores del-save 1 and Cancel stores 0; both load Sudoku, set mLevelFlag to 1 and pop
		// the box.
		R("click " + strButton, "wait 0.1");
		Assert.Equal("Sudoku", EngineLoop.SceneName);
		Assert.Equal(iDel, P("_DEL_SAVE_"));
		Assert.Equal(1, P("_CUR_SELECTED_LEVEL_"));
		Assert.Equal(1, GameManager.mLevelFlag);
		Assert.Equal(0, Stack());
	}

	[Fact]
	public void Rank_ShowsPlayerAndTableBackAndEdit()
	{
		Home();
		// From home, the editor button opens the rank screen.
		R("click mEditorButton", "wait 0.1");
		Actor actor = GameManager.GetActor();
		LMGame.RKItem first = RankManager.GetInstance().GetRankList()[0];
		Assert.Equal("Head/0", Sprite("Rank/mHeadImage"));
		Assert.Equal("Flag/CN@3x", Sprite("Rank/mFlagImage"));
		Assert.Equal(actor.mNickName, Harness.Text("mNickNameText"));
		Assert.Equal("1", Harness.Text("mScoreText"));
		Assert.Equal("#" + actor.mRank, Harness.Text("mRankText"));
		// One row per rank-list entry; the first row must match entry 0.
		Assert.Equal(RankManager.GetInstance().GetRankList().Count, T("mRootObj").childCount);
		Assert.Equal("1.", Harness.Text("mIndexText"));
		Assert.Equal(first.mName, Harness.Text("mNameText"));
		Assert.Equal(first.mScore.ToString(), Harness.Text("mPassCountText"));
		Assert.Equal("Head/" + first.mHeadIcon, Sprite("RankItem(Clone)/mHeadImage"));
		// On the rank screen the same button name opens the profile, so two Back clicks are needed
		// to reach home.
		R("click mEditorButton", "wait 0.1");
		Assert.Equal("UIProfile", EngineLoop.SceneName);
		R("click mBackButton", "wait 0.1", "click mBackButton", "wait 0.1");
		Assert.Equal("UIHome", EngineLoop.SceneName);
	}

	[Fact]
	public void Profile_SaveKeepsHeadFlagAndNameBackDropsThem()
	{
		Home();
		R("click mEditorButton", "wait 0.1", "click mEditorButton", "wait 0.1");
		Assert.Equal(GameManager.GetActor().mNickName, Harness.Get<InputField>("mNickNameInputField").text);
		// The profile offers 15 heads and one entry per flag-list item, and the current flag and
		// head start out marked.
		Assert.Equal(15, T("mHeadSelect/mRootObj").childCount);
		Assert.Equal(RankManager.GetInstance().GetFlagList().Count, T("Profile/mRootObj").childCount);
		Assert.Equal("China", Harness.Text("Flag(Clone)/mNameText"));
		Assert.True(Active(T("Flag(Clone)"), "mSelectMark") && Active(T("Head(Clone)"), "mSelectMark"));
		// Per the asserts after saving, Head(Clone)#4 maps to head ID 3 and Flag(Clone)#2 to flag
		// US.
		R("click Head(Clone)#4", "click Flag(Clone)#2", "type mNickNameInputField Bob");
		Assert.True(Active(T("Head(Clone)#4"), "mSelectMark") && !Active(T("Head(Clone)"), "mSelectMark"));
		Assert.True(Active(T("Flag(Clone)#2"), "mSelectMark") && !Active(T("Flag(Clone)"), "mSelectMark"));
		// Save writes the actor and the head-ID pref, then returns to the rank screen.
		R("click mSaveButton", "wait 0.1");
		Actor actor = GameManager.GetActor();
		Assert.Equal("UIRank", EngineLoop.SceneName);
		Assert.Equal(new object[] { 3, "US", "Bob" }, new object[] { actor.mHeadIconID, actor.mFlag, actor.mNickName });
		Assert.Equal(3, P("_HEAD_ICON_ID_"));
		// Back discards these edits, leaving the actor exactly as it was saved.
		R("click mEditorButton", "wait 0.1", "click Head(Clone)", "click Flag(Clone)", "type mNickNameInputField Zed", "click mBackButton", "wait 0.1");
		Assert.Equal("UIRank", EngineLoop.SceneName);
		Assert.Equal(new object[] { 3, "US", "Bob" }, new object[] { actor.mHeadIconID, actor.mFlag, actor.mNickName });
	}

	[Fact]
	public void DownloadList_ItemsColouredByProgressAndOnlyPlayableOpen()
	{
		// User level 2 is current, so items 0 and 1 count as passed and later ones are locked;
		// only item 0 has a saved time.
		Home("_CUR_USER_LEVEL_=2,_USER_LEVEL_PASS_TIME_0=01:02");
		R("click mDownLoadButton", "wait 0.5");
		Transform root = T("mRootObj");
		Transform pass = root.GetChild(0), cur = root.GetChild(2), locked = root.GetChild(3);
		Assert.Equal(Rgb(119, 120, 242), pass.GetComponent<Image>().color);
		Assert.Equal("01:02", Tx(pass, "mPassTimeText").text);
		Assert.True(Active(pass, "mPassTimeText"));
		Assert.Equal(Rgb(125, 244, 175), cur.GetComponent<Image>().color);
		Assert.Equal(Rgb(64, 64, 92), locked.GetComponent<Image>().color);
		Assert.False(Active(cur, "mPassTimeText") || Active(locked, "mPassTimeText"));
		Assert.Equal("作者：Alice", Tx(pass, "mNameText").text);
		Assert.Equal("Flag/CN@3x", pass.Find("mFlagImage").GetComponent<Image>().sprite.name);
		// A locked item gives no harness output and stays on the list.
		Assert.Equal("", R("click Level(Clone)#4", "wait 0.1"));
		Assert.Equal("UIDownload", EngineLoop.SceneName);
		R("click mEditorButton", "wait 0.1");
		Assert.Equal("SudokuEditer", EngineLoop.SceneName);
		// The editor scene is empty here: come back to the list as its contents would.
		SceneManager.LoadSceneAsync("UIDownload");
		// The current item opens the Level scene and records its index as the selected user level.
		R("wait 0.1", "click Level(Clone)#3", "wait 0.1");
		Assert.Equal("Level", EngineLoop.SceneName);
		Assert.Equal(2, P("_CUR_SELECTED_USER_LEVEL_"));
		SceneManager.LoadSceneAsync("UIDownload");
		R("wait 0.1", "click mBackButton", "wait 0.1");
		Assert.Equal("UIHome", EngineLoop.SceneName);
	}

	[Fact]
	public void MessageBox_LayoutsCallbackAndCloseAfterShrink()
	{
		Home();
		GameObject box = UGUITools.Push(UGUITools.S_MESSAGEBOX);
		List<string> calls = new List<string>();
		// Each callback records the button type and whether the object it received is the box
		// itself.
		box.GetComponent<UGUIMessageBox>().SetDisplay(enMessageBoxType.OK, "Hi", (type, go) => calls.Add(type + " " + (go == box)));
		Assert.Equal("Hi", Harness.Text("mContentText"));
		Assert.False(On("mCancelButton"));
		// With OK only, the OK button sits centred at x 0; adding Cancel moves it to -160.
		Assert.Equal(new Vector3(0f, -114f, 0f), T("mOkButton").localPosition);
		box.GetComponent<UGUIMessageBox>().SetDisplay(enMessageBoxType.OK_CANCEL, "Hi", (type, go) => calls.Add(type + " " + (go == box)));
		Assert.True(On("mCancelButton"));
		Assert.Equal(new Vector3(-160f, -114f, 0f), T("mOkButton").localPosition);
		R("click mOkButton", "click mCancelButton", "click mCloseButton", "wait 0.2");
		// Close runs no callback, so only the OK and CANCEL clicks are recorded.
		Assert.Equal(new[] { "OK True", "CANCEL True" }, calls);
		// The box is still alive 0.2 s after closing and is destroyed after another 0.1 s, which
		// also empties the stack.
		Assert.True(box != null);
		R("wait 0.1");
		Assert.True(box == null);
		Assert.Equal(0, Stack());
	}
}
