using UnityEngine;

/// <summary>
/// 候选数消除算法：生成唯一解的数独，求解，并维护每个格子的候选数
/// </summary>
public class CandidatesEliminAlgo
{
    public int[,] mPuzzleNum;   //题面，0为空
    public int[,] mSaveArray;   //答案
    public bool[,] mInputNum;   //玩家输入的格子

    // 每个格子的候选数，第i位表示数字i+1
    private int[,] mCandidates;

    #region Interface
    public void Init()
    {
        mPuzzleNum = new int[9, 9];
        mSaveArray = new int[9, 9];
        mInputNum = new bool[9, 9];
        mCandidates = new int[9, 9];
    }

    /// <summary>
    /// 生成题目
    /// </summary>
    public void Gen()
    {
        // 随机填满一个终盘
        mSaveArray = new int[9, 9];
        Solve(mSaveArray, 1, true);
        mPuzzleNum = (int[,])mSaveArray.Clone();

        // 随机顺序挖空，只要仍然唯一解
        int[] iOrder = GetRandomOrder(81);
        for (int i = 0; i < iOrder.Length; i++)
        {
            int iRow = iOrder[i] / 9;
            int iCol = iOrder[i] % 9;
            int iOld = mPuzzleNum[iRow, iCol];
            mPuzzleNum[iRow, iCol] = 0;
            if (Solve((int[,])mPuzzleNum.Clone(), 2, false) != 1)
            {
                mPuzzleNum[iRow, iCol] = iOld;
            }
        }

        mInputNum = new bool[9, 9];
        for (int i = 0; i < 81; i++)
        {
            mCandidates[i / 9, i % 9] = mPuzzleNum[i / 9, i % 9] == 0 ? GetMask(mPuzzleNum, i / 9, i % 9) : 0;
        }
    }

    /// <summary>
    /// 填入iValue后更新候选数：本格清空，同行、同列、同宫去掉iValue
    /// </summary>
    public void AlterCandidates(int iValue, int iRow, int iCol)
    {
        int iBit = ~(1 << (iValue - 1));
        mCandidates[iRow, iCol] = 0;
        for (int i = 0; i < 9; i++)
        {
            mCandidates[iRow, i] &= iBit;
            mCandidates[i, iCol] &= iBit;
            mCandidates[iRow / 3 * 3 + i / 3, iCol / 3 * 3 + i % 3] &= iBit;
        }
    }

    /// <summary>
    /// 判断最终结果：每格1-9，且每行、每列、每宫各数字恰好一次
    /// </summary>
    public bool JudgeOnlyResult(int[,] grid)
    {
        for (int i = 0; i < 9; i++)
        {
            int iRowMask = 0, iColMask = 0, iBoxMask = 0;
            for (int j = 0; j < 9; j++)
            {
                iRowMask |= GetBit(grid[i, j]);
                iColMask |= GetBit(grid[j, i]);
                iBoxMask |= GetBit(grid[i / 3 * 3 + j / 3, i % 3 * 3 + j % 3]);
            }
            if (iRowMask != 0x1FF || iColMask != 0x1FF || iBoxMask != 0x1FF)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 提示：按行序找候选数最少的第一个空格，发出它的答案
    /// </summary>
    public void Suggest()
    {
        int iBest = -1;
        int iBestCount = 10;
        for (int i = 0; i < 81; i++)
        {
            int iCount = BitCount(mCandidates[i / 9, i % 9]);
            if (mPuzzleNum[i / 9, i % 9] == 0 && iCount < iBestCount)
            {
                iBest = i;
                iBestCount = iCount;
            }
        }
        if (iBest < 0)
        {
            return;
        }

        EventArgs_EventNoticeNumber args = new EventArgs_EventNoticeNumber();
        args.iRow = iBest / 9;
        args.iCol = iBest % 9;
        args.iValue = mSaveArray[args.iRow, args.iCol];
        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_NOTICE_NUMBER, args);
    }

    /// <summary>
    /// 0 空格，1 正确，-1 错误
    /// </summary>
    public int IsCorrectResult(int iRow, int iCol)
    {
        if (mPuzzleNum[iRow, iCol] == 0)
        {
            return 0;
        }
        return mPuzzleNum[iRow, iCol] == mSaveArray[iRow, iCol] ? 1 : -1;
    }

    /// <summary>
    /// 候选数字符串，如"020050000"
    /// </summary>
    public string GetCandidatesValue(int iRow, int iCol)
    {
        string strValue = string.Empty;
        for (int i = 0; i < 9; i++)
        {
            strValue += (mCandidates[iRow, iCol] & (1 << i)) != 0 ? i + 1 : 0;
        }
        return strValue;
    }
    #endregion

    #region Private Function
    /// <summary>
    /// 回溯求解，每次选候选数最少的空格。返回解的个数（数到iLimit为止）；
    /// bRandom时数字随机排列，且找到的解留在grid里
    /// </summary>
    private int Solve(int[,] grid, int iLimit, bool bRandom)
    {
        int iBest = -1;
        int iBestMask = 0;
        int iBestCount = 10;
        for (int i = 0; i < 81 && iBestCount > 1; i++)
        {
            if (grid[i / 9, i % 9] == 0)
            {
                int iMask = GetMask(grid, i / 9, i % 9);
                if (iMask == 0)
                {
                    return 0;
                }
                if (BitCount(iMask) < iBestCount)
                {
                    iBest = i;
                    iBestMask = iMask;
                    iBestCount = BitCount(iMask);
                }
            }
        }
        if (iBest < 0)
        {
            return 1;
        }

        int iTotal = 0;
        int[] iDigits = bRandom ? GetRandomOrder(9) : new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        for (int i = 0; i < 9; i++)
        {
            if ((iBestMask & (1 << iDigits[i])) == 0)
            {
                continue;
            }
            grid[iBest / 9, iBest % 9] = iDigits[i] + 1;
            iTotal += Solve(grid, iLimit - iTotal, bRandom);
            if (iTotal >= iLimit)
            {
                return iTotal;
            }
        }
        grid[iBest / 9, iBest % 9] = 0;
        return iTotal;
    }

    // 某空格可填的数字
    private int GetMask(int[,] grid, int iRow, int iCol)
    {
        int iUsed = 0;
        for (int i = 0; i < 9; i++)
        {
            iUsed |= GetBit(grid[iRow, i]) | GetBit(grid[i, iCol]) | GetBit(grid[iRow / 3 * 3 + i / 3, iCol / 3 * 3 + i % 3]);
        }
        return ~iUsed & 0x1FF;
    }

    private int GetBit(int iValue)
    {
        return iValue >= 1 && iValue <= 9 ? 1 << (iValue - 1) : 0;
    }

    private int BitCount(int iMask)
    {
        int iCount = 0;
        for (; iMask != 0; iMask &= iMask - 1)
        {
            iCount++;
        }
        return iCount;
    }

    // 0..iCount-1 的随机排列
    private int[] GetRandomOrder(int iCount)
    {
        int[] iOrder = new int[iCount];
        for (int i = 0; i < iCount; i++)
        {
            iOrder[i] = i;
        }
        for (int i = iCount - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int iTemp = iOrder[i];
            iOrder[i] = iOrder[j];
            iOrder[j] = iTemp;
        }
        return iOrder;
    }
    #endregion
}
