/*
 * Checks the puzzle logic in PuzzleManager and CandidatesEliminAlgo against separate helpers: a
 * digit-fit test, a counter that branches on the most constrained cell, and an expected candidate
 * string. Each test boots and deals a fresh puzzle. The tests then check that the deal is unique
 * and minimal, that setting and clearing a cell update candidates, how the final check judges good
 * and broken grids, and which cell a suggestion picks.
 */
using System.Linq;
using Xunit;

public class PuzzleTests
{
	static CandidatesEliminAlgo Deal()
	{
		Harness.Start("Boot");
		PuzzleManager.GetInstance().GenPuzzle();
		return PuzzleManager.GetInstance().GetEliminAlgo();
	}

	static bool Fits(int[,] g, int r, int c, int v)
	{
		for (int k = 0; k < 9; k++)
			if (g[r, k] == v || g[k, c] == v || g[r / 3 * 3 + k / 3, c / 3 * 3 + k % 3] == v) return false;
		return true;
	}

	// Counts solutions up to iLimit, always branching on the empty cell with the fewest digits.
	static int Count(int[,] g, int iLimit)
	{
		// iBestN starts at 10, above any real count, so the first empty cell is always taken. A
		// cell where nothing fits has a count of 0 and gives no branches.
		int iBest = -1, iBestN = 10;
		for (int i = 0; i < 81; i++)
			if (g[i / 9, i % 9] == 0)
			{
				int n = Enumerable.Range(1, 9).Count(v => Fits(g, i / 9, i % 9, v));
				if (n < iBestN) { iBest = i; iBestN = n; }
			}
		// No empty cell is left, so the grid is complete and counts as one solution.
		if (iBest < 0) return 1;
		int r = iBest / 9, c = iBest % 9, iCount = 0;
		for (int v = 1; v <= 9 && iCount < iLimit; v++)
			if (Fits(g, r, c, v)) { g[r, c] = v; iCount += Count(g, iLimit - iCount); }
		g[r, c] = 0;
		return iCount;
	}

	static string Expected(int[,] g, int r, int c)
	{
		// Digit v appears at index v − 1 when it fits, otherwise 0; for example 102000000 when
		// only 1 and 3 fit.
		return string.Concat(Enumerable.Range(1, 9).Select(v => Fits(g, r, c, v) ? v : 0));
	}

	static bool Shares(int r, int c, int r2, int c2) { return r == r2 || c == c2 || (r / 3 == r2 / 3 && c / 3 == c2 / 3); }

	[Fact]
	public void Puzzle_GenDealsMinimalPuzzleWithOneSolutionFromSaveArray()
	{
		CandidatesEliminAlgo algo = Deal();
		int[,] g = PuzzleManager.GetInstance().GetPuzzle();
		Assert.True(algo.JudgeOnlyResult(algo.mSaveArray));
		Assert.Equal(1, Count((int[,])g.Clone(), 2));
		int iGivens = 0;
		for (int i = 0; i < 81; i++)
		{
			int r = i / 9, c = i % 9, v = g[r, c];
			Assert.False(algo.mInputNum[r, c]);
			if (v == 0) { Assert.Equal(Expected(g, r, c), algo.GetCandidatesValue(r, c)); continue; }
			iGivens++;
			Assert.Equal(algo.mSaveArray[r, c], v);
			// every given left is needed: without it the puzzle has more than one solution
			g[r, c] = 0;
			// With a limit of 2, a result of 2 means the puzzle is no longer unique.
			Assert.Equal(2, Count((int[,])g.Clone(), 2));
			g[r, c] = v;
		}
		// 17 is the well-known minimum number of givens for a puzzle with a unique solution.
		Assert.InRange(iGivens, 17, 40);
	}

	[Fact]
	public void Puzzle_SetJudgeAndClearCellUpdatesCandidates()
	{
		CandidatesEliminAlgo algo = Deal();
		PuzzleManager pm = PuzzleManager.GetInstance();
		int[,] g = pm.GetPuzzle();
		int i0 = Enumerable.Range(0, 81).First(i => g[i / 9, i % 9] == 0), r = i0 / 9, c = i0 % 9;
		// d % 9 + 1 always differs from d: 9 gives 1, and 3 gives 4.
		int d = algo.mSaveArray[r, c], iWrong = d % 9 + 1;
		string[] before = Enumerable.Range(0, 81).Select(i => algo.GetCandidatesValue(i / 9, i % 9)).ToArray();
		// 0 means empty, 1 right and −1 wrong, as the later checks show.
		Assert.Equal(0, pm.IsCorrectResult(r, c));
		Assert.True(pm.JudgeOneResult(r, c, d));
		Assert.False(pm.JudgeOneResult(r, c, iWrong));

		pm.SetPuzzle(r, c, d);
		Assert.Equal(d, g[r, c]);
		Assert.True(algo.mInputNum[r, c]);
		Assert.Equal(1, pm.IsCorrectResult(r, c));
		Assert.Equal("000000000", pm.GetCandidatesValue(r, c));
		bool bOutsideKept = false;
		for (int i = 0; i < 81; i++)
		{
			if (i == i0) continue;
			string str = pm.GetCandidatesValue(i / 9, i % 9);
			char cWas = before[i][d - 1];
			// Cells sharing a row, column or box with the placed cell lose d as a candidate. Other
			// cells keep whatever mark they had.
			if (Shares(r, c, i / 9, i % 9)) Assert.Equal('0', str[d - 1]);
			else { Assert.Equal(cWas, str[d - 1]); bOutsideKept |= cWas != '0'; }
			// other digits stay
			Assert.Equal(before[i].Remove(d - 1, 1), str.Remove(d - 1, 1));
		}
		// At least one unaffected cell had d as a candidate, so keeping a mark is actually
		// observed.
		Assert.True(bOutsideKept);

		pm.SetPuzzle(r, c, iWrong);
		Assert.Equal(-1, pm.IsCorrectResult(r, c));
		pm.SetPuzzle(r, c, 0);
		Assert.Equal(0, g[r, c]);
		Assert.False(algo.mInputNum[r, c]);
		Assert.Equal(0, pm.IsCorrectResult(r, c));
	}

	[Fact]
	public void Puzzle_FinalJudgementRejectsUnfinishedAndWrongGrids()
	{
		CandidatesEliminAlgo algo = Deal();
		PuzzleManager pm = PuzzleManager.GetInstance();
		int[,] g = pm.GetPuzzle();
		Assert.False(pm.JudgeOnlyResult());
		for (int i = 0; i < 81; i++)
			if (g[i / 9, i % 9] == 0) pm.SetPuzzle(i / 9, i % 9, algo.mSaveArray[i / 9, i % 9]);
		Assert.True(pm.JudgeOnlyResult());

		int[,] w = (int[,])g.Clone();
		w[0, 0] = w[0, 1];
		// A repeated digit in row 0 must fail.
		Assert.False(algo.JudgeOnlyResult(w));
		int[,] latin = new int[9, 9], rows = new int[9, 9], tens = new int[9, 9];
		for (int i = 0; i < 81; i++)
		{
			latin[i / 9, i % 9] = (i / 9 + i % 9) % 9 + 1; // rows and columns right, boxes wrong
			rows[i / 9, i % 9] = i % 9 + 1;                 // rows right, columns wrong
			tens[i / 9, i % 9] = 10;
		}
		// Each grid breaks one rule: the shifted Latin square has bad boxes, rows has equal
		// columns, and tens is out of range.
		Assert.False(algo.JudgeOnlyResult(latin));
		Assert.False(algo.JudgeOnlyResult(rows));
		Assert.False(algo.JudgeOnlyResult(tens));
	}

	[Fact]
	public void Puzzle_SuggestNoticesFirstFewestCandidatesCellWithSolutionDigit()
	{
		CandidatesEliminAlgo algo = Deal();
		PuzzleManager pm = PuzzleManager.GetInstance();
		int[,] g = pm.GetPuzzle();
		object notice = null;
		GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_NOTICE_NUMBER, (id, args) => notice = args);
		int Field(string strName) => (int)notice.GetType().GetField(strName).GetValue(notice);
		for (int iStep = 0; iStep < 3; iStep++)
		{
			// Filled cells count 10 so they never win, and IndexOf gives the first cell with the
			// fewest candidates.
			int[] counts = Enumerable.Range(0, 81).Select(i => g[i / 9, i % 9] != 0 ? 10 : pm.GetCandidatesValue(i / 9, i % 9).Count(ch => ch != '0')).ToArray();
			int iBest = System.Array.IndexOf(counts, counts.Min());
			notice = null;
			pm.SuggestResult();
			Assert.Equal(iBest / 9, Field("iRow"));
			Assert.Equal(iBest % 9, Field("iCol"));
			Assert.Equal(algo.mSaveArray[iBest / 9, iBest % 9], Field("iValue"));
			// Placing the suggested digit changes the candidates for the next step.
			pm.SetPuzzle(Field("iRow"), Field("iCol"), Field("iValue"));
		}
		for (int i = 0; i < 81; i++) pm.SetPuzzle(i / 9, i % 9, algo.mSaveArray[i / 9, i % 9]);
		notice = null;
		pm.SuggestResult();
		// On a full grid, SuggestResult raises no notice.
		Assert.Null(notice);
	}
}
