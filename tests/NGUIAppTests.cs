/*
 * Exercises the NGUI screens: the menu flying in on boot, each item opening its screen once the
 * hide ends, Home and Back bringing the menu back, a full game through to the result tips and a
 * fresh deal, hints, border fades, the digit buttons and screen scaling. Objects are found by name
 * and checked after timed waits, so the asserted times bound each tween. Two helpers stand apart
 * from the game code: one counts solutions and one compares shown labels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class NGUIAppTests
{
	static bool Active(string strName) { return Program.Find(strName) != null; }

	static float X(string strName) { return Program.Find(strName).transform.localPosition.x; }

	/// <summary>The menu has flown in: StartGame in the middle, Shop at its place, the logo full size.</summary>
	static void AssertMenuIn()
	{
		// Once the menu is in, StartGame sits at x 0 and Shop at 30.
		Assert.Equal(0f, X("StartGame"));
		Assert.Equal(30f, X("Shop"));
		Assert.Equal(Vector3.one, Program.Find("mLogo").transform.localScale);
	}

	static void StartGame()
	{
		Harness.Start("Boot");
		// Boots, lets the menu settle, picks StartGame and waits for the game panel.
		Harness.Run("wait 1", "send StartGame OnGameMenuItemEvent", "wait 1");
	}

	/// <summary>Solutions of a grid, counted up to two.</summary>
	static int Solutions(int[,] g, int i = 0)
	{
		// Past the last cell the grid is full, which counts as one solution.
		if (i == 81) return 1;
		int r = i / 9, c = i % 9, n = 0;
		// Given or already placed cells are skipped; only empty cells branch.
		if (g[r, c] != 0) return Solutions(g, i + 1);
		// Stops trying digits once two or more solutions are counted, so the result only tells one
		// solution from several. Each tried digit is reset to 0, so the grid is restored on
		// return.
		for (int v = 1; v <= 9 && n < 2; v++)
		{
			bool bFits = true;
			// k walks the row, the column and the nine box cells. For r = 4, c = 7, k = 5, the box
			// cell is (3 + 1, 6 + 2) = (4, 8).
			for (int k = 0; k < 9; k++) bFits &= g[r, k] != v && g[k, c] != v && g[r / 3 * 3 + k / 3, c / 3 * 3 + k % 3] != v;
			if (!bFits) continue;
			g[r, c] = v;
			n += Solutions(g, i + 1);
			g[r, c] = 0;
		}
		return n;
	}

	static void AssertShown(int[,] puzzle)
	{
		// Labels are named Grid plus the row digit plus the column digit, so Grid38 is row 3,
		// column 8. Empty cells show an empty label.
		for (int i = 0; i < 81; i++) Assert.Equal(puzzle[i / 9, i % 9] == 0 ? "" : puzzle[i / 9, i % 9].ToString(), Harness.Get<UILabel>("Grid" + i / 9 + i % 9).text);
	}

	[Theory]
	[InlineData("StartGame", "GamePanel")]
	[InlineData("Info", "StudyBase")]
	[InlineData("Setting", "LevelFactory")]
	[InlineData("Evaluate", "SolvingTool")]
	[InlineData("Rank", "WorldGame")]
	[InlineData("Achievement", "SettingTips")]
	[InlineData("Shop", "InfoTips")]
	public void Menu_AppearsAndItemOpensItsScreenWhenTheHideEnds(string strItem, string strScreen)
	{
		Harness.Start("Boot");
		// Before the first wait the items sit off screen at −1136.
		Assert.Equal(-1136f, X("StartGame"));
		Harness.Run("wait 1.1");
		AssertMenuIn();
		Harness.Run("send " + strItem + " OnGameMenuItemEvent", "wait 0.5");
		// The screen appears only after the hide ends, between 0.5 and 0.8 s after the choice. By
		// then Shop is back off screen and the logo is scaled to zero.
		Assert.False(Active(strScreen));
		Harness.Run("wait 0.3");
		Assert.True(Active(strScreen));
		Assert.Equal(-1136f, X("Shop"));
		Assert.Equal(Vector3.zero, Program.Find("mLogo").transform.localScale);
	}

	[Theory]
	[InlineData("StartGame", "ResultTips", "OnHomeEvent")]
	[InlineData("Shop", "InfoTips", "OnHomeEvent")]
	[InlineData("Achievement", "SettingTips", "OnHomeEvent")]
	[InlineData("Info", "StudyBase", "OnBackEvent")]
	[InlineData("Setting", "LevelFactory", "OnBackEvent")]
	[InlineData("Evaluate", "SolvingTool", "OnBackEvent")]
	[InlineData("Rank", "WorldGame", "OnBackEvent")]
	public void HomeAndBack_BringTheMenuBackAndHideTheGamePanel(string strItem, string strScreen, string strMethod)
	{
		Harness.Start("Boot");
		Harness.Run("wait 1", "send " + strItem + " OnGameMenuItemEvent", "wait 1");
		// For the StartGame case the result tips are opened through Boot first, so that Home is
		// sent to them.
		if (strScreen == "ResultTips") Harness.Run("send Boot OpenResultTips", "wait 1");
		// Either method must hide the screen and the game panel and fly the menu back within 1.5
		// s.
		Harness.Run("send " + strScreen + " " + strMethod, "wait 1.5");
		Assert.False(Active(strScreen) || Active("GamePanel"));
		AssertMenuIn();
	}

	[Fact]
	public void GamePanel_RightPlacedWrongRefusedSolvedOpensResultWhoseNextDealsNew()
	{
		StartGame();
		CandidatesEliminAlgo algo = PuzzleManager.GetInstance().GetEliminAlgo();
		int[,] puzzle = algo.mPuzzleNum, solution = algo.mSaveArray;
		// Solutions writes digits while it searches, so it gets a copy of the live puzzle.
		Assert.Equal(1, Solutions((int[,])puzzle.Clone()));
		List<int> empties = new List<int>();
		for (int i = 0; i < 81; i++)
		{
			if (puzzle[i / 9, i % 9] == 0) empties.Add(i);
			else Assert.Equal(solution[i / 9, i % 9], puzzle[i / 9, i % 9]);
		}
		AssertShown(puzzle);
		int iFirst = empties[0], iRight = solution[iFirst / 9, iFirst % 9];
		string strCell = "Grid" + iFirst / 9 + iFirst % 9;
		// With no cell selected, a digit button does nothing and prints nothing.
		Assert.Equal("", Harness.Run("send Btn" + iRight + " OnClickEvent"));
		Harness.Run("click " + strCell);
		// iRight % 9 + 1 is always another digit from 1 to 9: 9 gives 1, 4 gives 5. A wrong digit
		// plays the wrong sound and leaves both the array and the label empty.
		Assert.Contains("Sound/wrong", Harness.Run("send Btn" + (iRight % 9 + 1) + " OnClickEvent"));
		Assert.Equal(0, puzzle[iFirst / 9, iFirst % 9]);
		Assert.Equal("", Harness.Get<UILabel>(strCell).text);
		Assert.Contains("Sound/input_number", Harness.Run("send Btn" + iRight + " OnClickEvent"));
		Assert.Equal(iRight.ToString(), Harness.Get<UILabel>(strCell).text);
		// A cell that already holds its right digit ignores any further digit.
		Assert.Equal("", Harness.Run("send Btn" + (iRight % 9 + 1) + " OnClickEvent"));
		for (int k = 1; k < empties.Count; k++)
		{
			Assert.False(Active("ResultTips"));
			// Fills every remaining empty cell with its solution digit. The result tips must not
			// show before the last one.
			Harness.Run("click Grid" + empties[k] / 9 + empties[k] % 9, "send Btn" + solution[empties[k] / 9, empties[k] % 9] + " OnClickEvent");
		}
		Assert.True(Active("ResultTips"));
		// Next closes the tips and deals a new puzzle into the same algorithm object. mPuzzleNum
		// is read again below, so the check also holds if the deal replaces the array.
		Harness.Run("wait 1", "send ResultTips OnNextEvent", "wait 1");
		Assert.False(Active("ResultTips"));
		Assert.Contains(algo.mPuzzleNum.Cast<int>(), v => v == 0);
		AssertShown(algo.mPuzzleNum);
	}

	[Fact]
	public void Hint_MatchingDigitShowsItsNoticeForThreeSeconds()
	{
		StartGame();
		CandidatesEliminAlgo algo = PuzzleManager.GetInstance().GetEliminAlgo();
		// The expected hint is the first empty cell with the fewest candidates. OrderBy is stable,
		// so ties go to the lowest row-major index.
		int iCell = Enumerable.Range(0, 81).Where(i => algo.mPuzzleNum[i / 9, i % 9] == 0).OrderBy(i => algo.GetCandidatesValue(i / 9, i % 9).Count(ch => ch != '0')).First();
		int iHint = algo.mSaveArray[iCell / 9, iCell % 9];
		Assert.Contains("Sound/notice", Harness.Run("send PuzzleManager SuggestResult"));
		// Only the hinted digit's button shows its tag.
		for (int i = 1; i <= 9; i++) Assert.Equal(i == iHint, Active("Btn" + i + "/mTag"));
		// The tag lasts between 2.9 and 3.1 s.
		Harness.Run("wait 2.9");
		Assert.True(Active("Btn" + iHint + "/mTag"));
		Harness.Run("wait 0.2");
		Assert.False(Active("Btn" + iHint + "/mTag"));
	}

	[Fact]
	public void MenuBorders_FadeOutThenBackIn()
	{
		Harness.Start("Boot");
		Harness.Run("send Menu BorderDisappear", "wait 0.5");
		// Both borders fade to zero alpha within 0.5 s.
		Assert.Equal(new[] { 0f, 0f }, new[] { Harness.Get<UISprite>("Border0").alpha, Harness.Get<UISprite>("Border1").alpha });
		Harness.Run("send Menu BorderAppear", "wait 0.1");
		// At 0.1 s into the fade-in the alpha is partway, and it is back to one by 0.5 s.
		Assert.InRange(Harness.Get<UISprite>("Border0").alpha, 0.01f, 0.99f);
		Harness.Run("wait 0.4");
		Assert.Equal(new[] { 1f, 1f }, new[] { Harness.Get<UISprite>("Border0").alpha, Harness.Get<UISprite>("Border1").alpha });
	}

	[Fact]
	public void OperTips_OpenAndBackHides()
	{
		Harness.Start("Boot");
		Harness.Run("send Boot OpenOperTips", "wait 0.3");
		Assert.Equal(Vector3.one, Program.Find("OperTips/mBkg").transform.localScale);
		// Back starts the shrink, so the tips stay active at 0.1 s and are hidden by 0.3 s.
		Harness.Run("send OperTips OnBackEvent", "wait 0.1");
		Assert.True(Active("OperTips"));
		Harness.Run("wait 0.2");
		Assert.False(Active("OperTips"));
	}

	[Fact]
	public void SelectedBtn_PlainAndEditDisplaysEditClickTogglesAndReports()
	{
		StartGame();
		UISelectedBtn btn = Harness.Get<UISelectedBtn>("Btn3");
		List<string> clicks = new List<string>();
		// In edit mode, with the digit in the list, the marker shows, the icon has alpha 0.1 and
		// the value 0.5, and the icon, widget and tag sizes take the given 50.
		btn.SetDisplay(3, 50, true, new List<int> { 3 });
		btn.OnClickDelegate = (v, b) => clicks.Add(v + ":" + b);
		Assert.True(btn.mSelectedObj.activeSelf);
		Assert.Equal(new[] { 0.1f, 0.5f }, new[] { btn.mIcon.alpha, btn.mValue.alpha });
		Assert.Equal(new[] { 50, 50, 50 }, new[] { btn.mIcon.width, btn.mWidget.height, btn.mTag.width });
		// In edit mode each click toggles the marker and reports the new state: first False, then
		// True.
		Harness.Run("send Btn3 OnClickEvent");
		Assert.False(btn.mSelectedObj.activeSelf);
		Harness.Run("send Btn3 OnClickEvent");
		Assert.True(btn.mSelectedObj.activeSelf);
		// Plain mode hides the marker even with the digit in the list, sets the icon to 0.35 and
		// the value to full alpha, and a click reports False.
		btn.SetDisplay(3, 64, false, new List<int> { 3 });
		Assert.False(btn.mSelectedObj.activeSelf);
		Assert.Equal(new[] { 0.35f, 1f }, new[] { btn.mIcon.alpha, btn.mValue.alpha });
		Harness.Run("send Btn3 OnClickEvent");
		Assert.False(btn.mSelectedObj.activeSelf);
		Assert.Equal(new[] { "3:False", "3:True", "3:False" }, clicks);
	}

	[Fact]
	public void ScreenScaling_FollowsResizeAndPositionHelpersKeepPointsOnScreen()
	{
		Harness.Start("Boot");
		UIRoot root = Harness.Get<UIRoot>("UIRoot");
		UISprite bkg = Harness.Get<UISprite>("Background");
		LMUITools tools = LMUITools.Instance;
		// At the default 1136×640 the root keeps a manual height of 640, and the background
		// matches the screen.
		Assert.Equal(new[] { 640, 1136, 640, 1136, 640 }, new[] { root.manualHeight, tools.m_realWidth, tools.m_realHeight, bkg.width, bkg.height });
		try
		{
			// 2000×640 is wider than the reference, so the height stays 640 and the width grows to
			// 2000.
			Harness.Run("resize 2000 640");
			Assert.Equal(new[] { 640, 2000, 640, 2000, 640 }, new[] { root.manualHeight, tools.m_realWidth, tools.m_realHeight, bkg.width, bkg.height });
			string strShow = Harness.Run("show");
			Assert.Contains("UIRoot manualHeight=640", strShow);
			Assert.Contains("Background sprite=bkg size=2000x640", strShow);
			// 1024×768 is narrower, so the width is held at 1136 and the height becomes 1136 × 768
			// / 1024 = 852.
			Harness.Run("resize 1024 768");
			Assert.Equal(new[] { 852, 1136, 852, 1136, 852 }, new[] { root.manualHeight, tools.m_realWidth, tools.m_realHeight, bkg.width, bkg.height });
			Camera cam = Harness.Get<LMUIRootScale>("UIRoot").mNGUICamera;
			// Takes a world point to screen pixels, passes it through GetScreenPosition and rounds
			// x and y.
			Vector3 Real(Vector3 p) { Vector3 v = tools.GetScreenPosition(cam.WorldToScreenPoint(p)); return new Vector3(System.MathF.Round(v.x), System.MathF.Round(v.y), 0f); }
			// A point far to the right is pulled in so a 100×100 item stays on screen: x lands at
			// 1136 − 50 = 1086 and y at 852 / 2 = 426.
			Assert.Equal(new Vector3(1086f, 426f, 0f), Real(tools.GetDealScreenPositon(new Vector3(9f, 0f, 0f), 100, 100, cam)));
			// A point far left and down is clamped to (50, 100).
			Assert.Equal(new Vector3(50f, 100f, 0f), Real(tools.GetDealScreenPositon(new Vector3(-9f, -0.9f, 0f), 100, 100, cam)));
			// The origin comes back unchanged.
			Assert.Equal(Vector3.zero, tools.GetDealScreenPositon(Vector3.zero, 100, 100, cam));
			// For a touch, the centre point (568, 426) is moved up to y 566, 140 above the middle.
			Assert.Equal(new Vector3(568f, 566f, 0f), Real(tools.GetTouchScreenPositon(Vector3.zero, 100, 100, cam)));
			Assert.Equal(new Vector3(1086f, 769f, 0f), Real(tools.GetTouchScreenPositon(new Vector3(9f, 0.9f, 0f), 100, 100, cam)));
			// Portrait: the root swaps to 640x1136 and the background follows the root's aspect.
			Harness.Run("resize 768 1024");
			// 1024 / 768 × 640 rounds to 852, which is the width the background takes.
			Assert.Equal(new[] { 1136, 852, 1136 }, new[] { root.manualHeight, bkg.width, bkg.height });
		}
		finally { Screen.SetResolution(1136, 640, false); }
	}

	[Fact]
	public void LocalizedLabelsAndClickSounds()
	{
		Harness.Start("UGUIBoot");
		// The title must equal the localised table text and must not be empty.
		Assert.Equal(LocManager.GetInstance().GetText(enLanguage.KEY_GUIDE_TITLE), Harness.Text("Home/Title"));
		Assert.NotEmpty(Harness.Text("Home/Title"));
		Harness.Start("Boot");
		Harness.Run("send Boot OpenOperTips");
		Assert.Equal(LocManager.GetInstance().GetText(enLanguage.KEY_TIPS_1_TEXT), Harness.Get<UILabel>("OperTips/mTitle").text);
		Assert.NotEmpty(Harness.Get<UILabel>("OperTips/mTitle").text);
		// Clicking a menu item plays the tap sound.
		Assert.Contains("PlaySound Sound/btn_tap", Harness.Run("click StartGame"));
	}
}
