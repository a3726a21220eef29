/*
 * Covers the shared services after a UGUI boot: table loading and merging, localisation by system
 * language, sound gated by a pref, the actor profile and rank estimate, global events, config, the
 * singleton base, ads, in-app purchase and asset bundle download. Out captures the console to
 * check what a service prints, and EngineLoop frames drive the downloads to completion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using LMGame;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class SharedTests
{
	/// <summary>
	/// Console.Out is restored in a finally block, so output after an exception is not left in the
	/// writer.
	/// </summary>
	static string Out(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	/// <summary>
	/// Keeps the controller from initialisation so a test can look up products by id and build
	/// purchase arguments.
	/// </summary>
	class StoreListener : IStoreListener
	{
		public IStoreController mController;
		public void OnInitializeFailed(InitializationFailureReason error) { }
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { mController = controller; }
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) { return PurchaseProcessingResult.Pending; }
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) { }
	}

	static List<string> Fetch(string strUrl)
	{
		List<string> steps = new List<string>();
		// Records each progress call as index/total and the finish as ok:error, in call order,
		// after half a second of frames.
		AssetBundleManager.InitlizeAssetBundle(strUrl, strUrl, (bOK, strErr) => steps.Add(bOK + ":" + strErr), p => steps.Add(p.iFileIndex + "/" + p.iTotalFileCount));
		EngineLoop.Run(0.5f);
		return steps;
	}

	[Fact]
	public void GameRes_MergesSameKeyTableAndKeepsDataOnMissingTable()
	{
		Harness.Start("UGUIBoot");
		GameRes res = GameRes.GetInstance();
		res.LoadData<Language, LanguageItem>("Export/Language_EN");
		List<LanguageItem> en = res.GetData<LanguageItem>();
		// Loading another table replaces the list instead of changing the earlier one.
		res.LoadData<Language, LanguageItem>("Export/Language_CN");
		List<LanguageItem> cn = res.GetData<LanguageItem>();
		Assert.NotSame(en, cn);
		int iCn = cn.Count;
		// With true, the loaded items are appended to the current list in place, so the first
		// English item lands at index iCn.
		res.LoadData<Language, LanguageItem>("Export/Language_EN", true);
		Assert.Same(cn, res.GetData<LanguageItem>());
		Assert.Equal(iCn + en.Count, cn.Count);
		Assert.Equal(en[0].mValue, cn[iCn].mValue);
		// A missing table prints a warning and leaves the current list as it was.
		string strOut = Out(() => res.LoadData<Language, LanguageItem>("Export/Missing"));
		Assert.Contains("Warning: LoadData Export/Missing Error", strOut);
		Assert.Same(cn, res.GetData<LanguageItem>());
		Assert.Equal(iCn + en.Count, cn.Count);
		// A type that was never loaded gives null.
		Assert.Null(res.GetData<string>());
	}

	[Fact]
	public void Loc_TextFollowsSystemLanguageAndMapping()
	{
		Harness.Start("UGUIBoot");
		LocManager loc = LocManager.GetInstance();
		CultureInfo old = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
			// A zh-CN culture gets the Chinese text, while the language name reports Unknown.
			Assert.Equal("确定", loc.GetText(enLanguage.KEY_OK));
			Assert.Equal("Unknown", LocManager.GetCurLangStr());
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			Assert.Equal("OK", loc.GetText(enLanguage.KEY_OK));
			Assert.Null(loc.GetText((enLanguage)0));
			Assert.Equal("English", LocManager.GetCurLangStr());
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			// fr-FR reports French but has no text for the OK key.
			Assert.Null(loc.GetText(enLanguage.KEY_OK));
			Assert.Equal("French", LocManager.GetCurLangStr());
		}
		finally { CultureInfo.CurrentUICulture = old; }
		// Chinese and ChineseSimplified map to CN. ChineseTraditional and the unmapped Portuguese
		// fall back to EN.
		Assert.Equal(enLocalization.KEY_CN, LocManager.GetLanguageAB(SystemLanguage.Chinese));
		Assert.Equal(enLocalization.KEY_CN, LocManager.GetLanguageAB(SystemLanguage.ChineseSimplified));
		Assert.Equal(enLocalization.KEY_EN, LocManager.GetLanguageAB(SystemLanguage.ChineseTraditional));
		Assert.Equal(enLocalization.KEY_EN, LocManager.GetLanguageAB(SystemLanguage.Portuguese));
		Assert.Equal(enLocalization.KEY_FR, LocManager.GetLanguageAB(SystemLanguage.French));
		Assert.Equal(enLocalization.KEY_SP, LocManager.GetLanguageAB(SystemLanguage.Spanish));
	}

	[Fact]
	public void Sound_PlaysOnlyWhileSoundPrefAllows()
	{
		Harness.Start("UGUIBoot");
		SoundManager sm = LMMonoSignleton<SoundManager>.GetInstance();
		Assert.Equal("wrong", sm.GetSoundItem(enSound.KEY_WRONG).mValue);
		Assert.Null(sm.GetSoundItem((enSound)0));
		// The printed path is Sound/ plus the item's mValue.
		Assert.Contains("PlaySound Sound/wrong", Out(() => sm.PlaySoud(enSound.KEY_WRONG)));
		// _SOUND_ = 0 silences playback, and 1 enables it again.
		PlayerPrefs.SetInt("_SOUND_", 0);
		Assert.DoesNotContain("PlaySound", Out(() => sm.PlaySoud(enSound.KEY_WRONG)));
		PlayerPrefs.SetInt("_SOUND_", 1);
		Assert.Contains("PlaySound Sound/input_number", Out(() => sm.PlaySoud(enSound.KEY_INPUT_NUMBER)));
	}

	[Fact]
	public void Actor_KeepsProfileInPrefsAcrossNewActor()
	{
		Harness.Start("UGUIBoot");
		// Prefs are cleared so the new Actor starts from its defaults.
		PlayerPrefs.DeleteAll();
		Actor a = new Actor();
		Assert.Equal(("Admin", 0, "CN", 1), (a.mNickName, a.mHeadIconID, a.mFlag, a.mScore));
		a.SetNickName("Ann");
		a.SetHeadIconID(7);
		a.SetFlag("US");
		a.SetScore(42);
		// Init builds a new actor, which reloads the saved profile from prefs.
		GameManager.Init();
		Actor b = GameManager.GetActor();
		Assert.NotSame(a, b);
		Assert.Equal(("Ann", 7, "US", 42), (b.mNickName, b.mHeadIconID, b.mFlag, b.mScore));
	}

	[Fact]
	public void Actor_RankEstimateFollowsScoreBandEdges()
	{
		Harness.Start("UGUIBoot");
		int[] edges = { 100, 250, 500, 1000, 3000, 5000, 7000, 9000, 11000, 12000 };
		int[] bands = { 170000, 200000, 150000, 170000, 100000, 150000, 40000, 100000, 32000, 40000, 24000, 32000, 16000, 24000, 12000, 16000, 11000, 12000, 1000, 11000, 200, 500 };
		for (int k = 0; k < edges.Length; k++)
			for (int d = -1; d <= 0; d++)
			{
				GameManager.GetActor().SetScore(edges[k] + d);
				Actor a = new Actor();
				// For edge k, score edge − 1 falls in band k and the edge itself in band k + 1,
				// and b indexes that band's low and high. Score 99 (k = 0, d = −1) uses bands 0
				// and 1, 170000 to 200000. Score 100 uses bands 2 and 3, 150000 to 170000.
				int b = (k + 1 + d) * 2;
				Assert.Equal(new Vector2(bands[b], bands[b + 1]), a.GetTestScore());
				// The rank drawn lies in [low, high − 1].
				Assert.InRange(a.mRank, bands[b], bands[b + 1] - 1);
			}
	}

	[Fact]
	public void Events_SubscribeRaiseUnsubscribe()
	{
		Harness.Start("UGUIBoot");
		GlobalEventManager gem = GlobalEventManager.GetInstance();
		List<string> got = new List<string>();
		EventNotify a = (id, args) => got.Add("a" + id + args), b = (id, args) => got.Add("b" + id + args);
		// SubscribeEvent returns the manager, so calls chain.
		Assert.Same(gem, gem.SubscribeEvent(5, a).SubscribeEvent(5, b).SubscribeEvent(6, a));
		gem.SetEvent(5, "x");
		gem.SetEvent(7, "y");
		gem.UnSubscribeEvent(5, a);
		gem.SetEvent(5, "z");
		gem.SetEvent(6, "w");
		// Handlers run in subscription order, id 7 had no handler, and after a is removed only b
		// sees z.
		Assert.Equal(new[] { "a5x", "b5x", "b5z", "a6w" }, got);
	}

	[Fact]
	public void Config_SavedEntryIsKeptInTheList()
	{
		Harness.Start("UGUIBoot");
		Config config = new Config();
		ConfigManager.GetInstance().SaveConfig(config);
		Assert.Same(config, Assert.Single(ConfigManager.GetInstance().mConfigList));
	}

	[Fact]
	public void Singleton_FindsOrMakesInstanceUnderRootWithoutCreateAndDestroy()
	{
		Harness.Start("UGUIBoot");
		// With no instance in the scene and no creation allowed, nothing is made.
		Assert.Null(PuzzleManager.GetInstanceWithoutCreate());
		Assert.Null(GameObject.Find("PuzzleManager"));
		PuzzleManager scene = new GameObject("Scene").AddComponent<PuzzleManager>();
		Assert.Same(scene, PuzzleManager.GetInstanceWithoutCreate());
		Assert.Same(scene, PuzzleManager.GetInstance());
		PuzzleManager.DestroyInstance();
		EngineLoop.Frame();
		// Destruction takes effect after a frame, and Unity's == null then reports true for the
		// destroyed object.
		Assert.True(scene == null);
		Assert.False(PuzzleManager.HasInstance());

		PuzzleManager made = PuzzleManager.GetInstance();
		// A made instance is named after its type and has no parent while no MonoSingletonRoot
		// exists.
		Assert.Equal("PuzzleManager", made.name);
		Assert.Null(made.transform.parent);
		SceneManager.LoadSceneAsync("UIRank");
		EngineLoop.Frame();
		// The made instance survives a scene load.
		Assert.Same(made, PuzzleManager.GetInstance());
		PuzzleManager.DestroyInstance();
		EngineLoop.Frame();
		Assert.True(made == null);

		GameObject root = new GameObject("MonoSingletonRoot");
		// Once a MonoSingletonRoot object exists, a newly made instance is parented under it.
		Assert.Same(root.transform, PuzzleManager.GetInstance().transform.parent);
	}

	[Fact]
	public void Ads_PlayUnlessPurchasedAndReportToListener()
	{
		Harness.Start("UGUIBoot");
		AdsManager ads = AdsManager.GetInstance();
		List<bool> results = new List<bool>();
		ads.onCompleteRewardedAdsEvent = results.Add;
		Action playAll = () => { ads.PlayNomalAds(); ads.PlayNomalAdsWithConfig(); ads.PlayRewardedAds(); ads.PlayRewardedAdsWithConfig(); };
		string strFree = Out(playAll);
		// Before a purchase all four calls play an ad, and three of them report to the listener.
		Assert.Equal(new[] { true, true, true }, results);
		Assert.Equal(4, Regex.Matches(strFree, "Advertisement plays").Count);
		PlayerPrefs.SetInt("_PURCHASE_SUCCESS_", 1);
		results.Clear();
		string strPaid = Out(playAll);
		// Once _PURCHASE_SUCCESS_ is 1, only the rewarded video still plays and reports.
		Assert.Equal(new[] { true }, results);
		Assert.Contains("plays rewardedVideo", Assert.Single(Regex.Matches(strPaid, "Advertisement plays.*")).Value);
	}

	[Fact]
	public void IAP_StoreDeclinesPurchaseAndRestoreReportsFalse()
	{
		Harness.Start("UGUIBoot");
		IAPManager iap = IAPManager.GetInstance();
		string strOut = Out(iap.BuyNonConsumable);
		// The store declines the purchase, so the purchase flag stays 0.
		Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + IAPManager.kProductIDNonConsumable + "'", strOut);
		Assert.Equal(0, PlayerPrefs.GetInt("_PURCHASE_SUCCESS_", 0));
		List<bool> restored = new List<bool>();
		IAPManager.onRestoreEvent = restored.Add;
		iap.RestorePurchases();
		// Restore reports false to the static listener.
		Assert.Equal(new[] { false }, restored);
	}

	[Fact]
	public void IAP_ProcessedPurchaseSetsFlagOnlyForRemoveAds()
	{
		Harness.Start("UGUIBoot");
		StoreListener listener = new StoreListener();
		UnityPurchasing.Initialize(listener, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance())
			.AddProduct(IAPManager.kProductIDNonConsumable, ProductType.NonConsumable).AddProduct("other", ProductType.Consumable));
		IAPManager iap = IAPManager.GetInstance();
		// Any product returns Complete, but only the non-consumable id sets _PURCHASE_SUCCESS_.
		Assert.Equal(PurchaseProcessingResult.Complete, iap.ProcessPurchase(new PurchaseEventArgs(listener.mController.products.WithID("other"))));
		Assert.Equal(0, PlayerPrefs.GetInt("_PURCHASE_SUCCESS_", 0));
		iap.ProcessPurchase(new PurchaseEventArgs(listener.mController.products.WithID(IAPManager.kProductIDNonConsumable)));
		Assert.Equal(1, PlayerPrefs.GetInt("_PURCHASE_SUCCESS_", 0));
	}

	[Fact]
	public void AssetBundle_DownloadsWithProgressAndKeepsFiles()
	{
		Harness.Start("UGUIBoot");
		// Five files report progress one by one, and then the finish is True with an empty error.
		Assert.Equal(new[] { "1/5", "2/5", "3/5", "4/5", "5/5", "True:" }, Fetch(Scenes.DownloadUrl));
		Assert.Contains("First Steps", ((TextAsset)AssetBundleManager.GetAssetObject(enResType.enResType_Bytes, "0")).text);
		Assert.Contains("lv_cnt", ((TextAsset)AssetBundleManager.GetAssetObject(enResType.enResType_Bytes, "LvInfo")).text);
		// Only byte assets are found by name; a texture lookup with the same name gives null.
		Assert.Null(AssetBundleManager.GetAssetObject(enResType.enResType_Texture, "0"));
		// The download object is gone once it has finished.
		Assert.Null(GameObject.Find("AssetBundleManager"));
	}

	[Fact]
	public void AssetBundle_FailedFetchOrExceptionEndsInFinishFalse()
	{
		Harness.Start("UGUIBoot");
		string strDir = Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strDir);
		// A missing location fails at once with an error text and no progress.
		Assert.Matches("^False:.+", Assert.Single(Fetch("file://" + strDir + "/none")));
		File.WriteAllText(Path.Combine(strDir, "LvInfo"), "{\"lv_cnt\": 2}");
		File.WriteAllText(Path.Combine(strDir, "0"), "{}");
		// LvInfo lists two files but only 0 exists, so one progress step comes before the failure.
		Assert.Collection(Fetch("file://" + strDir), s => Assert.Equal("1/2", s), s => Assert.Matches("^False:.+", s));
		File.WriteAllText(Path.Combine(strDir, "LvInfo"), "not json");
		// An unreadable LvInfo fails before any progress.
		Assert.Matches("^False:.+", Assert.Single(Fetch("file://" + strDir)));
		Assert.Null(GameObject.Find("AssetBundleManager"));
	}
}
