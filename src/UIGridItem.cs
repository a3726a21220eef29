/*
 * A Sudoku cell: a click sends the global grid-click event carrying this cell, which UIGamePanel
 * records as the selection.
 */
using UnityEngine;

/// <summary>
/// 数独格子
/// </summary>
public class UIGridItem : MonoBehaviour
{
    #region Unity Interface
    public UILabel mValue;
    public int mRow;
    public int mCol;

    // NGUI的点击消息
    void OnClick()
    {
        EventArgs_EventGridClick info = new EventArgs_EventGridClick();
        info.mUIGridItem = this;

        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_GRID_CLICK, info);
    }
    #endregion
}
