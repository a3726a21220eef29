/*
 * Wraps one CandidatesEliminAlgo and forwards puzzle generation, cell edits, checks and hints to
 * it. Init must run first, since every other method dereferences mEliminAlgo.
 */
using UnityEngine;

public class PuzzleManager : LMMonoSignleton<PuzzleManager>
{
    
    private CandidatesEliminAlgo mEliminAlgo;
    /// <summary>
    /// Each call discards the previous algorithm object and starts a fresh one.
    /// </summary>
    public void Init()
    {
        if (mEliminAlgo != null)
        {
            mEliminAlgo = null;
        }

        mEliminAlgo = new CandidatesEliminAlgo();
        mEliminAlgo.Init();
    }

    
    public void GenPuzzle()
    {
        mEliminAlgo.Gen();
    }
    public CandidatesEliminAlgo GetEliminAlgo()
    {
        return mEliminAlgo;
    }

    public int[,] GetPuzzle()
    {
        return mEliminAlgo.mPuzzleNum;
    }

    /// <summary>
    /// A positive value is stored, marked as entered and passed to AlterCandidates; 0 or a negative
    /// value clears the cell and its entered mark without that call.
    /// </summary>
    public void SetPuzzle(int iRow, int iCol, int iValue)
    {
        if (iValue > 0)
        {
            mEliminAlgo.mPuzzleNum[iRow, iCol] = iValue;
            mEliminAlgo.mInputNum[iRow, iCol] = true;
            mEliminAlgo.AlterCandidates(iValue,iRow,iCol);
        }
        else
        {
            mEliminAlgo.mPuzzleNum[iRow, iCol] = 0;
            mEliminAlgo.mInputNum[iRow, iCol] = false;
        }
    }


    //单个提示
    public bool JudgeOneResult(int iRow,int iCol, int iValue)
    {
        // Compares against mSaveArray rather than the grid the player is editing.
        return (mEliminAlgo.mSaveArray[iRow, iCol] == iValue);
    }
    //判断最终结果
    public bool JudgeOnlyResult()
    {
        return mEliminAlgo.JudgeOnlyResult(mEliminAlgo.mPuzzleNum);
    }

    public void SuggestResult()
    {
        mEliminAlgo.Suggest();
    }
  
    public int IsCorrectResult(int iRow, int iCol)
    {
        return mEliminAlgo.IsCorrectResult(iRow,iCol);
    }

    public string GetCandidatesValue(int iRow, int iCol)
    {
        return mEliminAlgo.GetCandidatesValue(iRow, iCol);
    }
}
