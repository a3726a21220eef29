/*
 * Recycles a fixed set of child objects under a GridLayoutGroup to show a longer list inside a
 * ScrollRect. SetAmount stores the item count; one frame later the children's positions and
 * sibling order are snapshotted, the grid is disabled and the ScrollRect is listened to. On each
 * scroll event UpdateChildren compares the content position with m_startPos and, when a child
 * leaves the viewport, moves it to the other end, hands it the next or previous data index and
 * resizes the content by one cell plus spacing. m_realIndex is the data index of the last child in
 * m_childrenRectTransList, which mirrors sibling order; FixedColumnCount means vertical, anything
 * else horizontal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class UGUIWrapContent : MonoBehaviour
{
	/// <summary>
	/// Set true only at the end of ReDrawChildren; while false, InitChildren runs FirstTimeInit,
	/// which must run once because it adds to dictionaries and registers the scroll listener.
	/// </summary>
	private bool m_hasInit = false;
	/// <summary>
	/// Number of children found at first init; it stays fixed and is the pool size compared with
	/// the data count.
	/// </summary>
	private int m_realChildObjCnt = 0;
	/// <summary>
	/// Set by SetAmount; indexes of shown items run from 0 to this minus 1.
	/// </summary>
	private int m_dataChildCnt = 0; //dataMgr dataCnt

	private RectTransform m_rectTrans = null;
	private Transform m_selfTrans = null;
	private GridLayoutGroup m_gridLayoutGroup = null;
	private List<RectTransform> m_childrenRectTransList = null;

	/// <summary>
	/// Content anchored position at the last processed scroll event; the sign of the difference
	/// from it picks the scroll direction.
	/// </summary>
	private Vector2 m_startPos;

	//当前item显示到最头部(top || left)
	public delegate void UpdateChildrenCallbackDelegate(int index, Transform trans); //update child display
	/// <summary>
	/// ReDrawChildren calls this for every child, including indexes at or past the data count whose
	/// children are then hidden, so the handler must accept those.
	/// </summary>
	public UpdateChildrenCallbackDelegate updateChildrenCallback = null;

	//默认指向配置 数据源中的最后索引
	private int m_realIndex = -1;
	private int m_realIndexUp = -1;
	private Vector2 m_gridLayoutSize;
	private Dictionary<Transform, Vector2> m_childsAnchoredPos;
	private Vector2 m_gridLayoutPos;
	private Dictionary<Transform, int> m_childsSiblingIndex;

	/// <summary>
	/// Must be assigned in the Inspector; without it an error is logged, no listener is added and
	/// children are never recycled.
	/// </summary>
	[SerializeField] private ScrollRect m_scrollRect;

	protected void Awake()
	{
		m_hasInit = false;
		m_realChildObjCnt = 0;

        m_realIndex = -1;
        m_realIndexUp = -1;

		m_selfTrans = transform;
		m_childsAnchoredPos = new Dictionary<Transform, Vector2>();
		m_childsSiblingIndex = new Dictionary<Transform, int> ();
		m_childrenRectTransList = new List<RectTransform> ();
	}

	IEnumerator InitChildren()
	{
        // Waits one frame before touching the children, so the still-enabled grid can lay them out
        // before their positions are captured.
        yield return 0;

		bool needReDraw = false;
		if (m_hasInit == false) {
			FirstTimeInit ();
			needReDraw = true;

		} else {
			bool needReset = false;
			// With more data than pooled children nothing is reset or redrawn; current positions
			// and indexes stay, and only m_dataChildCnt changes.
			if (m_realChildObjCnt >= m_dataChildCnt) {
                needReDraw = true;
                needReset = true;
			}

			if (needReset) {
				ResetChildrenPos ();
			}
		}

		//redraw
		if (needReDraw) {
			ReDrawChildren ();
		}


	}

	void FirstTimeInit()
	{
		m_rectTrans = GetComponent<RectTransform>();
		m_gridLayoutGroup = GetComponent<GridLayoutGroup>();
        // Disabled so the layout group no longer overrides the anchored positions this script
        // writes.
        m_gridLayoutGroup.enabled = false;

		m_gridLayoutPos = m_rectTrans.anchoredPosition;
		m_gridLayoutSize = m_rectTrans.sizeDelta;

        //scrollrect
		if(null != m_scrollRect)
        {
            m_scrollRect.onValueChanged.AddListener((data)=>
            {
                ScrollCallback(data);
            });
        }
        else
        {
            Debug.LogError("null == ScrollRect,请给脚本的ScrollRect赋值");
        }

		m_realChildObjCnt = m_selfTrans.childCount;
		for(int i = 0, count = m_selfTrans.childCount; i<count; ++i)
		{
			Transform childTrans = m_selfTrans.GetChild(i);
			RectTransform childRectTrans = childTrans.GetComponent<RectTransform>();
			m_childsAnchoredPos.Add(childTrans, childRectTrans.anchoredPosition);
			m_childsSiblingIndex.Add (childTrans, childTrans.GetSiblingIndex ());
		}
	}

	void ResetChildrenPos()
	{
		m_rectTrans.anchoredPosition = m_gridLayoutPos;
		m_rectTrans.sizeDelta = m_gridLayoutSize;

		m_childrenRectTransList.Clear ();
		m_realIndex = -1;
		m_realIndexUp = -1;

		foreach (var kv in m_childsSiblingIndex) {
			kv.Key.SetSiblingIndex (kv.Value);
		}

		//set posiiton
		for (int i = 0; i < m_selfTrans.childCount; i++) {
			Transform childTrans = m_selfTrans.GetChild (i);
			RectTransform childRectTrans = childTrans.GetComponent<RectTransform> ();

            if (m_childsAnchoredPos.ContainsKey(childTrans))
            {
                childRectTrans.anchoredPosition = m_childsAnchoredPos[childTrans];
            }
            else
            {
                Debug.LogError("childsAnchoredPosition no contain "+childTrans.name);
            }
		}
	}
    //只有在第一次 OR childCount多余dataMgr的数量的时候重绘
	void ReDrawChildren()
	{
		for(int i =0; i < m_selfTrans.childCount; ++i)
		{            
            Transform childTrans = m_selfTrans.GetChild(i);
            childTrans.gameObject.SetActive(true);            

            m_childrenRectTransList.Add(m_selfTrans.GetChild(i).GetComponent<RectTransform>());

			UpdateChildrenCallback(m_childrenRectTransList.Count - 1, m_selfTrans.GetChild(i));
		}

		m_startPos = m_rectTrans.anchoredPosition;

		m_realIndex = m_childrenRectTransList.Count - 1;

		m_hasInit = true;

		for (int i = 0; i < m_realChildObjCnt; ++i) {
			// With 6 children and 4 items, m_realIndex becomes 5 and children 4 and 5 are hidden
			// after their callback.
			m_childrenRectTransList [i].gameObject.SetActive (i < m_dataChildCnt);
		}

        //自动计算展示上下限
        //以Vertical为例展示上限
		if (m_gridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount) {

			int reduceChildCnt = m_realChildObjCnt - m_dataChildCnt;
			if (reduceChildCnt > 0) {
				// Shrinks the content height by one cell plus spacing per unused child: cell
				// height 100, spacing 10 and 2 unused children remove 220.
				m_rectTrans.sizeDelta = m_rectTrans.sizeDelta - new Vector2 (0.0f, (m_gridLayoutGroup.cellSize.y + m_gridLayoutGroup.spacing.y) * reduceChildCnt);
			}

		} else {
			int reduceChildCnt = m_realChildObjCnt - m_dataChildCnt;
			if (reduceChildCnt > 0) {
				m_rectTrans.sizeDelta -= new Vector2 ((m_gridLayoutGroup.cellSize.x + m_gridLayoutGroup.spacing.x) * reduceChildCnt, 0.0f);
			}
		}
	}

	void ScrollCallback(Vector2 data)
	{
		UpdateChildren ();
	}

	void UpdateChildren()
	{
		// Stops if children were removed after init, since RetTagChildren reads as many children
		// as the pool list holds.
		if (m_selfTrans.childCount < m_realChildObjCnt) {
			return;
		}

		Vector2 currentPos = m_rectTrans.anchoredPosition;
		if (m_gridLayoutGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount) {
			float deltaY = currentPos.y - m_startPos.y;
			if (deltaY > 0.0f) {
				if (!OnMoveUp (currentPos)) {                    
					return;
				}
			} else {
				if (!OnMoveDown (currentPos)) {                    
					return;
				}
			}						
		} else {
			float deltaX = currentPos.x - m_startPos.x;
			if (deltaX < 0.0f) {
				if (!OnMoveLeft (currentPos)) {                    
					return;
				}
			} else {
				if (!OnMoveRight (currentPos)) {                    
					return;
				}
			}
		}

		m_startPos = currentPos;
	}

	bool OnMoveUp(Vector2 currentPos)
	{
		// The last child already shows the final data item, so nothing more is recycled forward.
		if (m_realIndex >= m_dataChildCnt - 1) {
			//实时更新m_startPos 不然数据不能正确刷新
			m_startPos = currentPos;
			return false;
		}

        //get ScrollRect world pos y
        float topY = m_scrollRect.transform.TransformPoint(Vector3.zero).y;        

		RectTransform childTrans = m_childrenRectTransList [0];
		RectTransform tagChildTrans = m_childrenRectTransList [m_childrenRectTransList.Count - 1];

        //childTrans world y 
        Vector3 tagPos = new Vector3 (childTrans.anchoredPosition.x, childTrans.anchoredPosition.y - m_gridLayoutGroup.cellSize.y, 0.0f);
        float childTransWorldPosY = m_selfTrans.TransformPoint(tagPos).y;
        if (childTransWorldPosY >= topY)
        {            
			childTrans.SetAsLastSibling ();
			// Places the recycled child one cell plus spacing below the current last child.
			float posY = tagChildTrans.anchoredPosition.y - m_gridLayoutGroup.cellSize.y - m_gridLayoutGroup.spacing.y;
			childTrans.anchoredPosition = new Vector2 (childTrans.anchoredPosition.x, posY);                                    			

			m_realIndex++;

            if (m_realIndex > m_dataChildCnt - 1) {
				// Past the data end the child is hidden but still moved, so m_realIndex keeps
				// tracking the last child.
				childTrans.gameObject.SetActive (false);
			} else {
				UpdateChildrenCallback (m_realIndex, childTrans);
			}

			// Content grows by one row so the ScrollRect range still covers the moved child.
			m_rectTrans.sizeDelta = m_rectTrans.sizeDelta + new Vector2 (0.0f, m_gridLayoutGroup.cellSize.y + m_gridLayoutGroup.spacing.y);

			RetTagChildren ();				
		}

		return true;
	}

	bool OnMoveDown(Vector2 currentPos)
	{
        // True when the first child already shows index 0: with 5 children and m_realIndex 4, 4 +
        // 1 <= 5 stops here.
        if (m_realIndex + 1 <= m_childrenRectTransList.Count)
        {
			//实时更新m_startPos 不然数据不能正确刷新
			m_startPos = currentPos;
			return false;
		}

		RectTransform selfRectTrans = m_scrollRect.GetComponent<RectTransform>();

        //scrollview world pos y
		Vector3 tmpPos = new Vector3 (0.0f, -selfRectTrans.rect.height - m_gridLayoutGroup.spacing.y, 0.0f);
		// World y one viewport height plus spacing below the ScrollRect origin; the last child is
		// recycled once it falls below this.
		float endY = m_scrollRect.transform.TransformPoint(tmpPos).y;
        //trace tag pos
	    RectTransform lastChildTrans = m_childrenRectTransList[m_childrenRectTransList.Count - 1];
        Vector2 lastChildPos = lastChildTrans.anchoredPosition + new Vector2(0.0f, m_gridLayoutGroup.cellSize.y);
        float lastChildWorldPosY = m_selfTrans.TransformPoint(lastChildPos).y;
        if (lastChildWorldPosY < endY)
        {                        
			int cnt = m_childrenRectTransList.Count;
			RectTransform childTrans = m_childrenRectTransList [cnt - 1];
			RectTransform tagChildTrans = m_childrenRectTransList [0];

			childTrans.SetAsFirstSibling ();
			float posY = tagChildTrans.anchoredPosition.y + m_gridLayoutGroup.cellSize.y + m_gridLayoutGroup.spacing.y;
			childTrans.anchoredPosition = new Vector2 (childTrans.anchoredPosition.x, posY);
			childTrans.gameObject.SetActive (true);                        
			// m_realIndex - cnt is the item just before the first child: with m_realIndex 5 and 5
			// children, the child moved to the top shows index 0.
			UpdateChildrenCallback (m_realIndex - cnt, childTrans);			                        

			m_realIndex--;

			m_rectTrans.sizeDelta = m_rectTrans.sizeDelta - new Vector2 (0.0f, m_gridLayoutGroup.cellSize.y + m_gridLayoutGroup.spacing.y);

			RetTagChildren ();
		}

		return true;
	}

	bool OnMoveLeft(Vector2 currentPos)
	{
		if (m_realIndex >= m_dataChildCnt - 1) {
			//实时更新m_startPos 不然数据不能正确刷新
			m_startPos = currentPos;
			return false;
		}

		// World x of the ScrollRect origin; the first child is recycled once its x plus one cell
		// width reaches it.
		float endX = m_scrollRect.transform.TransformPoint (Vector3.zero).x;
		RectTransform childTrans = m_childrenRectTransList [0];
		Vector2 childAnchoredPos = childTrans.anchoredPosition;
		RectTransform tagChildTrans = m_childrenRectTransList [m_childrenRectTransList.Count - 1];
		Vector3 tmpPos = new Vector3 (childAnchoredPos.x + m_gridLayoutGroup.cellSize.x, childAnchoredPos.y, 0.0f);
		float childTransWorldPosX = m_selfTrans.TransformPoint (tmpPos).x;

		if (childTransWorldPosX <= endX) {            
			childTrans.SetAsLastSibling ();
			float posX = tagChildTrans.anchoredPosition.x + m_gridLayoutGroup.cellSize.x + m_gridLayoutGroup.spacing.x;
			childTrans.anchoredPosition = new Vector2 (posX, childAnchoredPos.y);

			m_realIndex++;
			if (m_realIndex > m_dataChildCnt - 1) {
				childTrans.gameObject.SetActive (false);
			} else {
				// m_childrenRectTransList[0] is still childTrans here, because the list is only
				// rebuilt by RetTagChildren below.
				UpdateChildrenCallback (m_realIndex, m_childrenRectTransList [0]);
			}

			m_rectTrans.sizeDelta += new Vector2 (m_gridLayoutGroup.cellSize.x + m_gridLayoutGroup.spacing.x, 0.0f);

			RetTagChildren ();
		}

		return true;
	}

	bool OnMoveRight(Vector2 currentPos)
	{
		if (m_realIndex + 1 <= m_childrenRectTransList.Count) {
			//实时更新m_startPos 不然数据不能正确刷新
			m_startPos = currentPos;
			return false;
		}
			
		RectTransform tagChildTrans = m_childrenRectTransList[m_childrenRectTransList.Count - 1];
		Vector2 tagChildAnchoredPos = tagChildTrans.anchoredPosition;

		RectTransform childTrans = m_childrenRectTransList [0];
		RectTransform selfRectTrans = m_scrollRect.GetComponent<RectTransform>();
		Vector3 tmpPos = new Vector3 (selfRectTrans.rect.width + m_gridLayoutGroup.spacing.x, 0.0f, 0.0f);
		float endX = m_scrollRect.transform.TransformPoint (tmpPos).x;
		Vector2 disPos = tagChildAnchoredPos - new Vector2 (m_gridLayoutGroup.cellSize.x, 0.0f);
		float disChildTransWorldPosX = m_selfTrans.TransformPoint (disPos).x;
		if (disChildTransWorldPosX >= endX) {                        
			tagChildTrans.SetAsFirstSibling ();
			float posX = childTrans.anchoredPosition.x - m_gridLayoutGroup.cellSize.x - m_gridLayoutGroup.spacing.x;
			tagChildTrans.anchoredPosition = new Vector2 (posX, tagChildAnchoredPos.y);

			tagChildTrans.gameObject.SetActive (true);                        
			UpdateChildrenCallback (m_realIndex - m_childrenRectTransList.Count, tagChildTrans);

			m_realIndex--;

			m_rectTrans.sizeDelta -= new Vector2 (m_gridLayoutGroup.cellSize.x + m_gridLayoutGroup.spacing.x, 0.0f);

			RetTagChildren ();
		}

		return true;
	}

	//set m_childsRectTransList Sort
	void RetTagChildren()
	{                        
        // Copies the first Count children in sibling order, so after SetAsFirstSibling or
        // SetAsLastSibling the list again matches screen order.
        for (int i = 0, cnt = m_childrenRectTransList.Count; i < cnt; ++i) {
            Transform childTrans = m_selfTrans.GetChild (i);
            m_childrenRectTransList [i] = childTrans.GetComponent<RectTransform> ();
		}
	}

	void UpdateChildrenCallback(int index, Transform trans)
	{
		if (null != updateChildrenCallback) {
            updateChildrenCallback(index, trans);
		}
	}

    /// <summary>
    /// Set updateChildrenCallback before the next frame, or the initial ReDrawChildren calls find
    /// no handler; each call starts a new InitChildren coroutine.
    /// </summary>
    public void SetAmount(int count)
    {
        m_dataChildCnt = count;
        StartCoroutine(InitChildren());
    }
}
