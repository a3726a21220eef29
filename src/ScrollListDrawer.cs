/*
 * Feeds a UGUIWrapContent an item count and a per-child draw callback, so that each child it hands
 * back shows its index as text. The count starts at 10, and an on-screen button raises it by one.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollListDrawer : MonoBehaviour {
    UGUIWrapContent mWrapContent;
    private int amount = 10;
	
    void Start () {
        mWrapContent = transform.GetComponent<UGUIWrapContent>();

        mWrapContent.SetAmount(amount);
        mWrapContent.updateChildrenCallback = UpdateChildrenCallback;
    }

    //debug
    void OnGUI()
    {
        if (GUILayout.Button("Add one item"))
        {
            // The += runs before the call, so the field and the wrap content both get the new
            // count; for example, 10 becomes 11.
            mWrapContent.SetAmount(amount += 1);
        }
    }

    /// <summary>
    /// 每次更新子物体时的回调函数
    /// </summary>
    /// <param name="index"></param>
    /// <param name="trans"></param>
    void UpdateChildrenCallback(int index, Transform trans)
    {
        OnDraw(index, trans);
    }

    void OnDraw(int index, Transform trans)
    {
        // Each child must have a descendant path named "Text" carrying a Text component.
        Text text = trans.Find("Text").GetComponent<Text>();
        text.text = index.ToString();
    }
}
