/*
 * Runs the Sudoku board screen. SetDisplay shows the panel, has PuzzleManager generate a puzzle,
 * copies it into the grid labels and wires the number buttons to HandleSelectedBtnClick. A grid
 * click arrives as a global event and only records the selected cell. A number button then checks
 * that cell with PuzzleManager, writes a correct digit into both the puzzle and the label, and
 * opens the result tips once JudgeOnlyResult is true. Both event subscriptions are made in Awake
 * and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏面板
/// </summary>
public class UIGamePanel : MonoBehaviour
{
    #region Unity Interface
    public UIGridItem[] mGridItemArray;         //81个格子，下标 = 行*9+列
    public UISelectedBtn[] mSelectedBtnArray;   //数字按钮1-9
    public int mBtnSize = 64;                   //数字按钮大小

    private UIGridItem mSelectedItem = null;    //选中的格子

    void Awake()
    {
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_GRID_CLICK, HandleGridClickEvent);
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_NOTICE_NUMBER, HandleNoticeNumberEvent);
    }

    void OnDestroy()
    {
        //清空事件
        if (GlobalEventManager.GetInstanceWithoutCreate() != null)
        {
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_GRID_CLICK, HandleGridClickEvent);
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_NOTICE_NUMBER, HandleNoticeNumberEvent);
        }
        mGridItemArray = null;
        mSelectedBtnArray = null;
        mSelectedItem = null;
    }

    /// <summary>
    /// 显示，并生成新的题目
    /// </summary>
    public void SetDisplay()
    {
        gameObject.SetActive(true);

        PuzzleManager.GetInstance().GenPuzzle();
        int[,] iPuzzle = PuzzleManager.GetInstance().GetPuzzle();
        for (int i = 0; i < mGridItemArray.Length; i++)
        {
            // For example, i = 40 gives row 4, column 4, the centre cell. A 0 in the puzzle is an
            // empty cell and shows as a blank label.
            int iValue = iPuzzle[i / 9, i % 9];
            mGridItemArray[i].mRow = i / 9;
            mGridItemArray[i].mCol = i % 9;
            mGridItemArray[i].mValue.text = iValue > 0 ? iValue.ToString() : string.Empty;
        }
        // With no selection, a number press does nothing until a cell of the new puzzle is
        // clicked.
        mSelectedItem = null;

        for (int i = 0; i < mSelectedBtnArray.Length; i++)
        {
            // Button index 0 shows digit 1 and index 8 shows digit 9. The delegate is assigned,
            // not added, so calling SetDisplay again does not stack handlers.
            mSelectedBtnArray[i].SetDisplay(i + 1, mBtnSize, false, new List<int>());
            mSelectedBtnArray[i].OnClickDelegate = HandleSelectedBtnClick;
        }
    }

    public void Hidden()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 事件处理回调函数
    private void HandleGridClickEvent(int iEventID, object args)
    {
        // args must be an EventArgs_EventGridClick, or the cast throws.
        EventArgs_EventGridClick info = (EventArgs_EventGridClick)args;
        mSelectedItem = info.mUIGridItem;
    }

    private void HandleNoticeNumberEvent(int iEventID, object args)
    {
        EventArgs_EventNoticeNumber info = (EventArgs_EventNoticeNumber)args;
        for (int i = 0; i < mSelectedBtnArray.Length; i++)
        {
            mSelectedBtnArray[i].SetNotice(info.iValue);
        }
    }

    /// <summary>
    /// 数字按钮：选中的空格填对则放入，填错则拒绝
    /// </summary>
    private void HandleSelectedBtnClick(int iValue, bool bSelected)
    {
        // Only an empty cell, 0 in the puzzle, accepts input; given and already filled cells are
        // left unchanged.
        if (mSelectedItem == null || PuzzleManager.GetInstance().GetPuzzle()[mSelectedItem.mRow, mSelectedItem.mCol] != 0)
        {
            return;
        }

        if (PuzzleManager.GetInstance().JudgeOneResult(mSelectedItem.mRow, mSelectedItem.mCol, iValue))
        {
            PuzzleManager.GetInstance().SetPuzzle(mSelectedItem.mRow, mSelectedItem.mCol, iValue);
            mSelectedItem.mValue.text = iValue.ToString();
            LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_INPUT_NUMBER);

            // Checked after SetPuzzle, so the digit just placed counts.
            if (PuzzleManager.GetInstance().JudgeOnlyResult())
            {
                Boot.GetInstance().OpenResultTips();
            }
        }
        else
        {
            LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(enSound.KEY_WRONG);
        }
    }
    #endregion
}
