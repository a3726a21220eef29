/*
 * Drives the UGUI screens through Harness commands (send, click, wait, scroll) and reads back
 * texts, colours, scales and which objects are active. Active treats a null from Program.Find as
 * not shown, and every visibility check goes through it. Tests that use StartSudoku boot first and
 * then load the game scene, as the level list does. The cell tests start the game scene directly.
 * Waits are chosen to land before or after a tween ends, so they bound how long each one runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ControlsTests
{
	/// <summary>
	/// Colour expected for a digit the player entered and for an empty cell; a given digit is black
	/// instead.
	/// </summary>
	static readonly Color Grey = new Color(0.4f, 0.4f, 0.4f, 1f);

	/// <summary>The game scene as the level list loads it, after the boot.</summary>
	static void StartSudoku()
	{
		Harness.Start("UGUIBoot");
		SceneManager.LoadSceneAsync("Sudoku");
		// LoadSceneAsync only queues the scene, so this one frame is what switches to it.
		EngineLoop.Frame();
	}

	static bool Active(string strName) { return Program.Find(strName) != null; }

	static string Texts(string strParent)
	{
		Transform t = Program.Find(strParent).transform;
		// Joins the Text of each active child, in child order, so a list of recycled rows reads
		// like "0,1,2,3,4". Hidden children are skipped.
		return string.Join(",", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(c => c.gameObject.activeSelf).Select(c => c.Find("Text").GetComponent<Text>().text));
	}

	[Fact]
	public void Result_NextOnlyOnSuccessAndEachButtonActs()
	{
		StartSudoku();
		// The arguments are title, content and whether the level was won; with false the Next
		// button stays hidden. The 0.3 s wait lets the pop-in reach full scale, which is checked
		// below.
		Harness.Run("send Result SetDisplay Lost Again false", "wait 0.3");
		Assert.Equal("Lost", Harness.Text("mTitleText"));
		Assert.Equal("Again", Harness.Text("mContentText"));
		Assert.False(Active("mNextButton"));
		Assert.Equal(Vector3.one, Program.Find("Result/mImage").transform.localScale);
		Assert.Contains("plays rewardedVideo", Harness.Run("click mAdsButton"));
		Assert.Contains("startActivity: action android.intent.action.SEND", Harness.Run("click Result/mShareButton"));
		Harness.Run("click mRetryButton");
		Assert.False(Active("Result"));
		// With a default of 1, this holds whether Retry left the pref at 1 or never wrote it;
		// either way the level has not advanced.
		Assert.Equal(1, PlayerPrefs.GetInt("_CUR_SELECTED_LEVEL_", 1));
		PlayerPrefs.SetInt("_CUR_SELECTED_LEVEL_", 4);
		// From level 4, Next on a won result reloads the game scene and stores level 5.
		Harness.Run("send Result SetDisplay Won Well true", "click mNextButton");
		Assert.Equal("Sudoku", EngineLoop.SceneName);
		Assert.Equal(5, PlayerPrefs.GetInt("_CUR_SELECTED_LEVEL_", 1));
		// Back on a won result returns to the home scene instead.
		Harness.Run("send Result SetDisplay Won Well true", "click Result/mBackButton");
		Assert.Equal("UIHome", EngineLoop.SceneName);
	}

	[Fact]
	public void Tips_ShowsTextAndBackClosesAfterShrink()
	{
		StartSudoku();
		Harness.Run("send Tips SetDisplay hello", "wait 0.3");
		Assert.Equal("hello", Harness.Text("Tips/mText"));
		// Back starts the shrink first, so the panel is still active right after the click and is
		// gone only after the extra 0.2 s.
		Harness.Run("click Tips/mBackButton");
		Assert.True(Active("Tips"));
		Harness.Run("wait 0.2");
		Assert.False(Active("Tips"));
	}

	[Fact]
	public void ShowAnimation_PopsInThenShrinksAndHides()
	{
		Harness.Start("UGUIBoot");
		Harness.Run("click mSettingButton", "wait 0.1");
		Transform image = Program.Find("mSettingCanvas/mImage").transform;
		// At 0.1 s the pop-in is partway, with a scale strictly between 0 and 1. By 0.3 s it is at
		// one.
		Assert.True(image.localScale.x > 0f && image.localScale.x < 1f);
		Harness.Run("wait 0.2");
		Assert.Equal(Vector3.one, image.localScale);
		// Close runs the reverse: still active at 0.1 s and deactivated by 0.3 s.
		Harness.Run("click mSettingCanvasCloseButton", "wait 0.1");
		Assert.True(Active("mSettingCanvas"));
		Harness.Run("wait 0.2");
		Assert.False(Active("mSettingCanvas"));
	}

	[Fact]
	public void Cell_CheckerboardAndGivenVersusEnteredColours()
	{
		Harness.Start("Sudoku");
		UGUICellItem cell = Harness.Get<UGUICellItem>("Cell0");
		Image bkg = Harness.Get<Image>("Cell0/mCellItemBkgImage");
		for (int i = 0; i < 81; i++)
		{
			cell.SetDisplay(new UGUICellItemData { iRow = i / 9, iCol = i % 9 });
			// Boxes alternate by the parity of box row plus box column: i / 27 is the box row and
			// i % 9 / 3 the box column. For i = 3 (row 0, column 3) this gives 0 + 1 = 1, which is
			// odd, so the grey translucent colour. For i = 30 (row 3, column 3) it gives 1 + 1 =
			// 2, so white.
			Assert.Equal((i / 27 + i % 9 / 3) % 2 == 1 ? new Color(200 / 255f, 200 / 255f, 200 / 255f, 180 / 255f) : Color.white, bkg.color);
		}
		Text value = Harness.Get<Text>("Cell3/mCellItemValueText");
		foreach ((string strData, Color c) in new[] { ("\"iValue\":5", Color.black), ("\"iValue\":6,\"bInputValue\":true", Grey), ("\"iValue\":0", Grey) })
		{
			// Each case sets the data and then recolours. A given 5 is black, while an entered 6
			// and an empty 0 are grey. The outline follows the text colour.
			Harness.Run("send Cell3 SetDisplay {" + strData + "}", "send Cell3 SetCellItemColor {" + strData + "}");
			Assert.Equal(c, value.color);
			Assert.Equal(c, value.GetComponent<Outline>().effectColor);
		}
		// The last case has value 0, so an empty cell shows no text.
		Assert.Equal("", value.text);
	}

	[Fact]
	public void Cell_PencilMarksToggleCheckClearAndReadBack()
	{
		Harness.Start("Sudoku");
		UGUICellItem cell = Harness.Get<UGUICellItem>("Cell5");
		// Setting a mark a second time removes it, so 2, 5, 7, 7 leaves 2 and 5. The marks read
		// back as nine digits, with a mark at index digit minus one: 020050000.
		foreach (int i in new[] { 2, 5, 7, 7 }) cell.SetEditCandidate(i);
		Assert.Equal("020050000", cell.GetCandidateValue());
		cell.CheckCandidateValue(5);
		// Checking 9 changes nothing because it was never marked.
		cell.CheckCandidateValue(9);
		Assert.Equal("020000000", cell.GetCandidateValue());
		// Placing a value hides the marks and clears them. A mark set afterwards is still
		// recorded, as the last check shows.
		Harness.Run("send Cell5 SetDisplay {\"iRow\":1,\"iCol\":1,\"iValue\":4}");
		Assert.True(cell.HasValue());
		Assert.False(Active("Cell5/mCandidateValue"));
		Assert.Equal("000000000", cell.GetCandidateValue());
		cell.SetEditCandidate(2);
		Assert.Equal("020000000", cell.GetCandidateValue());
	}

	[Fact]
	public void Cell_SelectionNoticesAndOneClickAfterReenable()
	{
		Harness.Start("Sudoku");
		UGUICellItem cell = Harness.Get<UGUICellItem>("Cell2");
		cell.Selected(true);
		cell.SetSameNotice(true);
		cell.SetNotice(true);
		Assert.True(cell.IsSelected() && cell.IsSameNoticeShow() && Active("Cell2/mCellItemNoticeImage"));
		cell.Selected(false);
		cell.SetSameNotice(false);
		cell.SetNotice(false);
		Assert.False(cell.IsSelected() || cell.IsSameNoticeShow() || Active("Cell2/mCellItemNoticeImage"));
		cell.gameObject.SetActive(false);
		cell.gameObject.SetActive(true);
		// After the object is disabled and enabled again, one click must print onCellClick exactly
		// once, so re-enabling must not add a second listener.
		Assert.Single(Harness.Run("click Cell2").Split('\n'), l => l == "onCellClick Cell2");
	}

	[Fact]
	public void ErrorAnimation_IconsUpToThreeThenTheNumber()
	{
		StartSudoku();
		UGUIErrorAnimation error = Harness.Get<UGUIErrorAnimation>("ErrorAnimation");
		// Above three errors the icon row hides and the count is shown as a number.
		error.PlayAnimation(4);
		Assert.False(Active("mImageRoot"));
		Assert.Equal("4", Harness.Text("mRootText"));
		error.PlayAnimation(3);
		Harness.Run("wait 0.2");
		Assert.True(Active("mImageRoot") && !Active("ErrorAnimation/mRoot"));
		// 0.2 s after the third error, the newest icon (Error2) is still fading in while Error1 is
		// already opaque. After another second it is fully white.
		Assert.True(Harness.Get<Image>("Error2").color.a < 1f);
		Assert.Equal(1f, Harness.Get<Image>("Error1").color.a);
		Harness.Run("wait 1");
		Assert.Equal(Color.white, Harness.Get<Image>("Error2").color);
		// SetDefault sets the state without animating: with 2, the first two icons are white and
		// the third is black.
		error.SetDefault(2);
		Assert.Equal(new[] { Color.white, Color.white, Color.black }, new[] { "Error0", "Error1", "Error2" }.Select(s => Harness.Get<Image>(s).color));
		error.SetDefault(5);
		Assert.False(Active("mImageRoot"));
		Assert.Equal("5", Harness.Text("mRootText"));
		error.SetDefault(3);
		Assert.True(Active("mImageRoot") && !Active("ErrorAnimation/mRoot"));
	}

	[Fact]
	public void AnimationValue_MovesCallsBackThenPunchesOrShakesBack()
	{
		StartSudoku();
		UGUIAnimationValue anim = Harness.Get<UGUIAnimationValue>("AnimationValue");
		Transform text = Program.Find("mTextMoveAnimation").transform;
		AnimationContext context = new AnimationContext { iValue = 7 }, got = null;
		int iCalls = 0;
		// The second call starts while the first move is running. Its callback never runs, which
		// is why the count ends at 1 and not 11.
		anim.DoAnimation(new Vector3(8f, 0f, 0f), (a, c) => { got = c; iCalls++; }, context);
		anim.DoAnimation(new Vector3(-8f, 0f, 0f), (a, c) => iCalls += 10);
		Assert.True(anim.IsAnimationShow());
		Harness.Run("wait 0.5");
		Assert.Null(got);
		// The move ends between 0.5 and 1.1 s. The first callback then receives the same context
		// object, and the text sits at the target.
		Harness.Run("wait 0.6");
		Assert.Same(context, got);
		Assert.Equal(1, iCalls);
		Assert.Equal(new Vector3(8f, 0f, 0f), text.position);
		// DoSuccessAnimation ends the shown state at once and punches the scale, which is back to
		// one about a third of a second later.
		anim.DoSuccessAnimation();
		Assert.False(anim.IsAnimationShow());
		Harness.Run("wait 0.04");
		Assert.NotEqual(Vector3.one, text.localScale);
		Harness.Run("wait 0.3");
		Assert.Equal(Vector3.one, text.localScale);
		anim.DoInit();
		Assert.Equal(Vector3.zero, text.localPosition);
		// A callback that calls DoErrorAnimation keeps the animation shown for one more shake. By
		// 1.4 s the shake has ended and the text is back on the animator's position.
		anim.DoAnimation(new Vector3(0f, 4f, 0f), (a, c) => a.DoErrorAnimation());
		Harness.Run("wait 1");
		Assert.True(anim.IsAnimationShow());
		Harness.Run("wait 0.4");
		Assert.False(anim.IsAnimationShow());
		Assert.Equal(anim.transform.position, text.position);
	}

	[Fact]
	public void ScrollList_RecyclesChildrenAndAddsOneItem()
	{
		Harness.Start("ScrollList");
		Assert.Equal("0,1,2,3,4", Texts("Grid"));
		// Five children are reused as the view scrolls. Two scrolls of 150 move the visible window
		// from items 0–4 to items 2–6, and one scroll back returns it to 1–5.
		Harness.Run("scroll ScrollView 0 150", "scroll ScrollView 0 150");
		Assert.Equal("2,3,4,5,6", Texts("Grid"));
		Harness.Run("scroll ScrollView 0 -150");
		Assert.Equal("1,2,3,4,5", Texts("Grid"));
		Harness.Run("click \"Add one item\"", "wait 0.1");
		// After one item is added, twelve scrolls of 110 reach the end of the list, where the
		// window stops at 6–10.
		for (int i = 0; i < 12; i++) Harness.Run("scroll ScrollView 0 110");
		Assert.Equal("6,7,8,9,10", Texts("Grid"));
	}
}
