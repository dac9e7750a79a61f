/*
 * Shows a long vertical list by creating rows only while they overlap a visible band, and scrolls
 * by moving this transform's local y. Rows come from the Delegate callback by index and are
 * stacked at ItemHeight spacing. Rows that leave the band are shifted far off and kept in a cache,
 * which the callback can draw from through FindItemWithIdentifier. Rows forward touches into
 * Press, InFingerDrag and Drag; LateUpdate then carries inertia after release, eases the list back
 * inside the kick-back bounds and fades the scroll bar. ItemHeight, ItemCount and Delegate need to
 * be set before Reload, RePosition or TableHeight builds the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class HWTableView : MonoBehaviour {

    /// <summary>
    /// Called with the table and a row index; it returns the row to show there, or null to leave
    /// that slot empty.
    /// </summary>
    public delegate HWTableItem HWTableViewLoadItemAtIndexFuncPointer(HWTableView tableView, int index);
	
	#region VAR

    /// <summary>
    /// When set, LateUpdate eases the list back toward its kick-back bounds each frame.
    /// </summary>
    private bool m_ShouldCheckBounds = false;
    private bool m_CanScroll = true;
    private bool m_CanScrollWhenItemNotEnough = true;
    /// <summary>
    /// Table y at which the first row's top edge is at rest; a table y below this counts as
    /// overshoot past the top.
    /// </summary>
    private float m_KickBackTopH = 0f; 
    private float m_KickBackBottomH = -480f; 
    private bool m_SmoothMove = false;
    private float m_PrevPositionY = 0f;
    private float m_PrevFrameMove = 0.0f;
    /// <summary>
    /// Largest per-frame speed, in UI units, that a release hands on to inertia.
    /// </summary>
    private float m_MaxFrameMove = 80f; 
    /// <summary>
    /// The band, in the parent's space, that a row must overlap to be created; it is separate from
    /// the kick-back bounds.
    /// </summary>
    private float m_VisibleTopH = 480.0f; 
    private float m_VisibleBottomH = -480.0f; 
    private int m_ItemCount = 0;
    private float m_ItemHeight = 0f; 

    /// <summary>
    /// Rows that scrolled out of view, moved far off and kept for reuse instead of being destroyed.
    /// </summary>
    private BetterList<HWTableItem> m_CatchItems = new BetterList<HWTableItem>();
    private BetterList<HWTableItem> m_VisableItems = new BetterList<HWTableItem>();

    private HWTableViewLoadItemAtIndexFuncPointer m_GetItemAtIndex;

    public UIScrollBar m_ScrollBar;
    private bool m_ScrollBarAlphaReduce = false;
    private bool m_ScrollBarAlphaLargen = false;

	#endregion

	#region PROPERTY
    
    public bool CanScroll {
        get { return m_CanScroll; }
        set { m_CanScroll = value; }
    }

    public bool CanScrollWhenItemNotEnough {
        get { return m_CanScrollWhenItemNotEnough; }
        set { m_CanScrollWhenItemNotEnough = value; }
    }

    public float KickBackTopH {
        get { return m_KickBackTopH; }
        set { m_KickBackTopH = value; }
    }

    public float KickBackBottomH {
        get 
        {
            // Never lower than where the last row ends: top 0, 3 rows of 100 and a stored -480
            // give max(-300, -480) = -300, so a short list cannot be pulled up.
            float tmp = m_KickBackTopH - m_ItemCount * m_ItemHeight;
            tmp = tmp > m_KickBackBottomH ? tmp : m_KickBackBottomH;
            return tmp;
        }
        set { m_KickBackBottomH = value; }
    }

    public float MaxFrameMove {
        get { return m_MaxFrameMove; }
        set { m_MaxFrameMove = value; }
    }

    public float VisibleTopH {
        get { return m_VisibleTopH; }
        set { m_VisibleTopH = value; }
    }

    public float VisibleBottomH {
        get { return m_VisibleBottomH; }
        set { m_VisibleBottomH = value; }
    }
    
    public int ItemCount {
        get { return m_ItemCount; }
        set { m_ItemCount = value; }
    }

    public float ItemHeight {
        get { return m_ItemHeight; }
        set { m_ItemHeight = value; }
    }

    public HWTableViewLoadItemAtIndexFuncPointer Delegate {
        get { return m_GetItemAtIndex; }
        set { m_GetItemAtIndex = value; }
    }

    public UIScrollBar ScrollBar {
        get { return m_ScrollBar; }
        set { m_ScrollBar = value; }
    }

    public float TableHeight 
	{
        get { return transform.localPosition.y; }
        // Clamps between KickBackTopH and the effective bottom plus the content height, then stops
        // inertia and rebuilds the rows. With top 0, stored bottom -480 and 20 rows of 100, the
        // range is 0 to -480 + 2000 = 1520; with 3 rows it collapses to 0.
        set 
		{
            float tmp = value;
            if( tmp < m_KickBackTopH )
			{
				tmp = m_KickBackTopH; 
			}
            else
            {
                float tmp2 = m_KickBackTopH - m_ItemCount * m_ItemHeight;
                tmp2 = tmp2 > m_KickBackBottomH ? tmp2 : m_KickBackBottomH;
                tmp2 +=  m_ItemCount * m_ItemHeight;

                if( tmp > tmp2 )
                {
                    tmp = tmp2;
                }
            }

			transform.localPosition = new Vector3(transform.localPosition.x, tmp, transform.localPosition.z);
            m_SmoothMove = false;
            m_ShouldCheckBounds = false;
            Reload();
	    }
	}

	#endregion

    //private
    private bool IsVisable(int itemIndex)
    {
        // The row's top in the parent's space is the table y minus index rows, and its bottom is
        // one row lower. With height 100, table y 0 and a band of ±480, rows 0 to 4 overlap, and
        // row 5 (top -500) does not.
        float offH = transform.localPosition.y - m_ItemHeight * itemIndex;
        if (offH < m_VisibleBottomH) return false;

        float toH = offH - m_ItemHeight;
        if (toH > m_VisibleTopH) return false;

        return true;
    }

    /// <summary>
    /// Unlike the index form, this needs the whole row, taken as centred on the given y, to sit
    /// inside the band.
    /// </summary>
    private bool IsVisable(Vector3 postion)
    {
        float currentH = postion.y;
        float halfH = m_ItemHeight * 0.5f;

        float itemTop = currentH + halfH;
        float itemBottom = currentH - halfH;

        if (itemTop > m_VisibleTopH || itemBottom < m_VisibleBottomH)
        {
            return false;
        }

        return true;
    }

	#region METHOD
	
	//public

    public HWTableItem FindItemWithIdentifier(string identifier)
    {
        // Hands out the first cached row with a matching Identifier and takes it out of the cache,
        // so the callback can reuse it; null means the caller must make a row.
        foreach (HWTableItem item in m_CatchItems)
        {
            if (item.Identifier.Equals(identifier))
            {
                m_CatchItems.Remove(item);
                return item;
            }
        }

        return null;
    }

    public void RePosition()
    {
        // Snaps the list to its rest position at KickBackTopH without clamping and rebuilds the
        // rows.
        Vector3 loacalPosition = transform.localPosition;
        transform.localPosition = new Vector3(loacalPosition.x, m_KickBackTopH, loacalPosition.z);
        Reload();
    }

    public void Reset()
    {
        // Destroys every row, visible or cached, then restores the scroll defaults, drops the
        // Delegate and hides the scroll bar. ItemHeight is kept, so a new ItemCount and Delegate
        // are needed before the next Reload.
        foreach (HWTableItem item in m_VisableItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_VisableItems.Clear();

        foreach (HWTableItem item in m_CatchItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_CatchItems.Clear();

        m_ShouldCheckBounds = false;

        m_KickBackTopH = 0f; 
        m_KickBackBottomH = -480; 
        m_SmoothMove = false;
        m_PrevPositionY = 0f;
        m_PrevFrameMove = 0.0f;
        m_MaxFrameMove = 35.0f; 

        m_VisibleTopH = 480.0f; 
        m_VisibleBottomH = -480.0f;
        m_ItemCount = 0;
        Delegate = null;

        if( m_ScrollBar != null )
        {
            m_ScrollBarAlphaLargen = false;
            m_ScrollBarAlphaReduce = false;
            m_ScrollBar.alpha = 0;
        }
    }

    //把所有可见item清除
    public void ClearAllVisableItems()
    {
        // Runs backwards because RemoveItem takes each row out of this list; the rows are cached,
        // not destroyed.
        for (int i = m_VisableItems.size - 1; i >= 0; i--)
        {
            RemoveItem(m_VisableItems[i]);
        }
    }

    //把所有item清除
    private void ClearAllItems()
    {
        // Unlike ClearAllVisableItems, this destroys the rows, cached ones included.
        foreach (HWTableItem item in m_VisableItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_VisableItems.Clear();

        foreach (HWTableItem item in m_CatchItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        m_CatchItems.Clear();
    }
	
    public void Reload()
    {
        Debug.Log("table View Reload");
        // The cache is emptied too, so the callback finds no row to reuse during a reload.
        ClearAllItems();

        bool visableHead = false;
        // Walks from index 0 and skips rows above the band until one shows, then stops at the
        // first hidden row after that visible run. The index equal to ItemCount is ignored by
        // LoadItemAtIndex.
        for (int i = 0; i <= m_ItemCount; i++)
        {
            if (IsVisable(i))
            {
                visableHead = true;
                LoadItemAtIndex(i);
            }
            else
            {
                if (visableHead)
                {
                    break;
                }
            }
        }

        // The bar gets its size and value but starts fully transparent; it fades in only when a
        // later drag updates it.
        if( m_ScrollBar != null )
        {
            UpdateScrollBar();
            ScrollBar.alpha = 0;
            m_ScrollBarAlphaLargen = false;
            m_ScrollBarAlphaReduce = false;
        }

        // Lets LateUpdate pull the list back if the new position is out of bounds.
        m_ShouldCheckBounds = true;
    }

    //public 

    public void Drag(float deltaY)
    {
        if( !m_CanScroll ) return;
        // Refuses drags when the content is shorter than the kick-back range and this option is
        // off: top 0, bottom -480 and 3 rows of 100 give 0 > -180.
        if( !m_CanScrollWhenItemNotEnough && m_KickBackTopH > m_KickBackBottomH + m_ItemCount * m_ItemHeight ) return;

        // Moves along the table's own y axis; row positions are relative to the table, so all rows
        // move with it.
        transform.Translate(0, deltaY, 0);   

        // min starts at ItemCount and max at 0 so that the first visible row sets both; rows no
        // longer in the band are moved to the cache in the same pass.
        int min = m_ItemCount;
        int max = 0;
        foreach (HWTableItem item in m_VisableItems)
        {
            if (IsVisable(item.Index))
            {
                int idx = item.Index;
                if (idx < min) min = idx;
                if (idx > max) max = idx;
            }
            else
            {
                RemoveItem(item);
            }
        }

        //add 
        for (int i = min - 1; i >= 0 ; i --)
        {
            if (IsVisable(i))
            {
                LoadItemAtIndex(i);
            }
            else
            {
                break;
            }
        }

        for (int i = max + 1; i < m_ItemCount; i++)
        {
            if (IsVisable(i))
            {
                LoadItemAtIndex(i);
            }
            else
            {
                break;
            }
        }

        // With nothing left visible, bounds checking is switched on for the next LateUpdate and
        // the scroll bar is not updated.
        if (m_VisableItems.size == 0)
        {
            m_ShouldCheckBounds = true;
            return;
        }

        UpdateScrollBar();

        Debug.Log(string.Format("纵向TableView，可见item个数 :{0}, 不可见缓冲个数:{1}", m_VisableItems.size, m_CatchItems.size));
    }

    //private
    
    private HWTableItem ItemAtIndex(int index)
    {
        foreach (HWTableItem item in m_VisableItems)
        {
            if (item.Index == index)
            {
                return item;
            }
        }
        return null;
    }

    private void RemoveItem(HWTableItem item)
    {
        // The row stays a child of the table but is shifted 10000 units up, so it is drawn outside
        // the view until it is reused.
        if (item == null) return;

        m_CatchItems.Add(item);
        m_VisableItems.Remove(item);
        item.transform.Translate(0, 10000f, 0);
    }

    private void RemoveItemAtIndex(int index)
    {
        HWTableItem item = ItemAtIndex(index);
        if (item != null)
        {
            m_CatchItems.Add(item);
            m_VisableItems.Remove(item);
            item.transform.Translate(0, 10000f, 0);
        }
    }

    private void LoadItemAtIndex(int index)
    {
        // Out-of-range indexes and rows already shown are ignored, and a null from the callback
        // leaves the slot empty.
        if (index < 0 || index >= m_ItemCount) return;
        if (m_GetItemAtIndex != null && ItemAtIndex(index) == null)
        {
            HWTableItem item = m_GetItemAtIndex(this, index);
            if( item != null )
            {
                LoadItemAtIndex(item, index);
            }
        }
        else
        {
            //item is Visable
        }
    }

    private void LoadItemAtIndex(HWTableItem item, int index)
    {
        // Rows are centred one ItemHeight apart going down: index 3 with height 100 sits at local
        // y -350. The x the row had before reparenting is kept.
        item.Index = index;
        m_VisableItems.Add(item);

        Transform tr = item.transform;
        Vector3 localPosition = tr.localPosition;
        tr.parent = transform;       
        tr.localPosition = new Vector3(localPosition.x, -index * m_ItemHeight - m_ItemHeight * 0.5f, localPosition.z);

        // Removes the row's own UIPanel, if it has one, so the row is no longer drawn as a
        // separate panel.
        GameObject.DestroyImmediate(item.GetComponent<UIPanel>());
    }
	
	#endregion METHOD 

    //以下处理手势及滚动条设值

    public void InFingerDrag()
    {
        // Stops inertia and bounds easing so that the finger alone moves the list.
        m_SmoothMove = false;
        m_ShouldCheckBounds = false;
    }

    public void Press(bool isPressed)
    {
        if (isPressed)
        {
            m_SmoothMove = false;
            m_ShouldCheckBounds = false;
        }
        else
        {
            m_SmoothMove = true;
            // The release speed is the last frame's movement measured in LateUpdate, clamped to
            // ±MaxFrameMove; with the default of 80, a 120-unit flick starts inertia at 80.
            if (m_PrevFrameMove > m_MaxFrameMove)
            {
                m_PrevFrameMove = m_MaxFrameMove;
            }
            if (m_PrevFrameMove < -m_MaxFrameMove)
            {
                m_PrevFrameMove = -m_MaxFrameMove;
            }
        }
    }

    private float BeyondBoundsSize
    {
        get
        {
            // Overshoot past the top is how far the table sits below KickBackTopH. Overshoot past
            // the bottom is how far the last row's bottom sits above the effective bottom bound.
            // Inside both bounds the result is zero.
            float posY = transform.localPosition.y;
            float offH =  m_KickBackTopH - posY;
            if (offH > 0) return offH;

            float tmp = m_KickBackTopH - m_ItemCount * m_ItemHeight;
            tmp = tmp > m_KickBackBottomH ? tmp : m_KickBackBottomH;
            offH = posY - m_ItemCount * m_ItemHeight - tmp;
            if (offH > 0) return offH;

            return 0f;
        }
    }

    private void CheckBounds()
    {
        float posY = transform.localPosition.y;

        float offsetTop =  m_KickBackTopH - posY;
        // Eases 10% of the overshoot per frame until it is within 1 unit, so 100 units over
        // becomes 90, then 81, and so on. Drag(0) refreshes the rows after each step.
        if (offsetTop > 1f)
        {
            transform.Translate(0, offsetTop * 0.1f, 0);
            m_ShouldCheckBounds = true;
            Drag(0f);
            return;
        }
        float tmp = m_KickBackTopH - m_ItemCount * m_ItemHeight;
        tmp = tmp > m_KickBackBottomH ? tmp : m_KickBackBottomH;

        float offsetBottom = posY - m_ItemCount * m_ItemHeight - tmp;
        if (offsetBottom > 1f)
        {
            transform.Translate(0, -offsetBottom * 0.1f, 0);
            m_ShouldCheckBounds = true;
            Drag(0f);
         }
        else
        {
            // Within 1 unit at both ends, easing ends.
            m_ShouldCheckBounds = false;
        }
    }

    private void LateUpdate()
    {
        if (m_SmoothMove)
        {
            // Inertia decays by 2% per frame and ends below 0.5, so a start of 80 runs for about
            // 250 frames.
            if (Mathf.Abs(m_PrevFrameMove) < 0.5f)
            {
                m_SmoothMove = false;
                m_ShouldCheckBounds = true;
            }
            else
            {
                m_PrevFrameMove *= 0.98f;
                Drag(m_PrevFrameMove); 

                // Inertia also stops once the overshoot exceeds 20 times the current speed, capped
                // at 50, and hands over to CheckBounds.
                if (BeyondBoundsSize > Mathf.Min(Mathf.Abs(m_PrevFrameMove) * 20, 50))
                {
                    m_SmoothMove = false;
                    m_ShouldCheckBounds = true;
                }
            }
        }

        if( m_ShouldCheckBounds )
        {
            m_ScrollBarAlphaReduce = true;
            m_ScrollBarAlphaLargen = false;
            CheckBounds();
        }

        // While the list is not coasting, the per-frame movement is recorded so that Press(false)
        // can start inertia from it.
        float posY = transform.localPosition.y;
        if (!m_SmoothMove)
        {
            m_PrevFrameMove = (posY - m_PrevPositionY);
        }
        m_PrevPositionY = posY;

        if( m_ScrollBar != null )
        {
            // Fades in at 2 alpha per second after drags and out at 3 per second once bounds
            // checking runs.
            if(  m_ScrollBarAlphaLargen )
            {
                m_ScrollBar.alpha +=  Time.deltaTime * 2.0f;
                if( m_ScrollBar.alpha > 1.0f )
                {
                    m_ScrollBar.alpha = 1.0f;
                    m_ScrollBarAlphaLargen = false;
                }
            }

            if (m_ScrollBarAlphaReduce)
            {
                m_ScrollBar.alpha -= Time.deltaTime * 3.0f;
                if (m_ScrollBar.alpha < 0.0f)
                {
                    m_ScrollBar.alpha = 0.0f;
                    m_ScrollBarAlphaReduce = false;
                }
            }       
        }
    }

    private void UpdateScrollBar()
    {
        if( m_ScrollBar == null )
        {
            return;
        }

        // No scroll bar update when all rows fit within the kick-back range.
        if( m_KickBackTopH - m_ItemCount * m_ItemHeight > m_KickBackBottomH )
        {
            return;
        }

        float posY = transform.localPosition.y;

        // Bar size is the share of content inside the kick-back range, and the value is how far
        // past the top the list has scrolled, out of the scrollable extent. Top 0, bottom -480, 20
        // rows of 100 and table y 500 give 480 / 2000 = 0.24 and 500 / 1520 ≈ 0.33.
        float viewBarH = m_ItemCount * m_ItemHeight;
        float top = Mathf.Min(m_KickBackTopH, posY);
        float bottom = Mathf.Max(m_KickBackBottomH, posY - viewBarH);
        m_ScrollBar.barSize = (top - bottom)/viewBarH;

        float offH = Mathf.Max(posY - m_KickBackTopH, 0f);
        float totalH = viewBarH - (m_KickBackTopH - m_KickBackBottomH);
        m_ScrollBar.scrollValue =  offH/ totalH;

        m_ScrollBarAlphaLargen = true;
        m_ScrollBarAlphaReduce = false;
    }
}
