/*
 * Shows a horizontal strip of ItemCount items, each ItemWidth wide, by moving this transform's
 * local x and creating only the items whose slots overlap the visible band. Items come from the
 * Delegate callback and are parented and placed by index. Items that scroll out are moved to a
 * cache list, and FindItemWithIdentifier can hand them back to the callback for reuse. Drag moves
 * the strip and refreshes the loaded set, while Update drives inertial scrolling, springing back
 * past the kick-back limits, timed moves and scroll bar fading. Page mode snaps to whole items on
 * release and reports the page index; set ItemCount, ItemWidth and Delegate before Reload or
 * TableW.
 */
using UnityEngine;
using System.Collections.Generic;

public class HWHorizontalTableView : MonoBehaviour
{	
	//for page mode
	private float m_page_mode_move_distance = 30f;
	/// <summary>
	/// Page mode: releasing the finger snaps the strip to a whole item instead of coasting with
	/// inertia.
	/// </summary>
	private bool m_enable_page_mode = false;
	public bool EnablePageMode
	{
		get
		{
			return m_enable_page_mode;
		}
		// Page mode turns on only while ItemWidth is exactly 640, so ItemWidth must be set first;
		// any other width, or false, leaves it off.
		set
		{
			if ( m_ItemWidth == 640 && value )
			{ m_enable_page_mode = true; }
			else
			{ m_enable_page_mode = false; }
		}
	}
	//page change event
	public delegate void TableViewDidChangeToPage( int index);
	/// <summary>
	/// Page the strip was on at the last press or page move; NextPage, PrevPage and StayPage work
	/// relative to it, and CheckBounds sets it to the first or last index when it springs back with
	/// a listener attached.
	/// </summary>
	private int m_page_prev_index = 0;
	/// <summary>
	/// Touch x saved on press in page mode and compared with the touch x on release to choose the
	/// page direction.
	/// </summary>
	private float m_page_mode_prev_X = 0;
	private TableViewDidChangeToPage m_delegate_page_did_change = null;
	public TableViewDidChangeToPage DidChangeToPageDelegate
	{
		get
		{
			return m_delegate_page_did_change;
		}
		set
		{
			m_delegate_page_did_change = value;
		}
	}
	//check bounds
	private bool m_CheckLeftItemBounds = false;
	/// <summary>
	/// When true, settling inside the limits also snaps the strip so an item's left edge lines up
	/// with the left kick-back limit; see CheckBounds.
	/// </summary>
	public bool CheckLeftItemBounds
	{
		get
		{
			return m_CheckLeftItemBounds;
		}
		set
		{
			m_CheckLeftItemBounds = value;
		}
	}

	//move to 
	private bool m_ShouldMoveTo = false;
	/// <summary>
	/// Target x, constant acceleration and end time of the timed move that MoveToX plans and MoveTo
	/// plays each frame.
	/// </summary>
	private float m_ShouldMoveToX = 0;
	private float m_ShouldMoveToA = 0;
	private float m_ShouldMoveToAtTime = 0;
	private float m_ShouldMoveToDuration = 0.3f;

	//check bounds
	private bool m_ShouldCheckBounds = false;

	/// <summary>
	/// Inertia flag, set on release outside page mode; Update then keeps calling Drag with the
	/// decaying m_PrevFrameMove.
	/// </summary>
	private bool m_SmoothMove = false;
	/// <summary>
	/// m_PrevPositionX is the strip x at the end of the last Update, and m_PrevFrameMove is the x
	/// change since then, which becomes the release speed.
	/// </summary>
	private float m_PrevPositionX = 0;
	private float m_PrevFrameMove = 0;

	private bool m_CanScroll = true;
	
	/// <summary>
	/// When false, Drag ignores input while all items fit inside the limits, i.e. KickBackLeftW +
	/// count*width &lt; KickBackRightW.
	/// </summary>
	private bool m_CanScrollWhenItemNotEnough = true;

	public bool CanScroll
	{
		get{
			return m_CanScroll;
		}
		set{
			m_CanScroll = value;
		}
	}

	public bool CanScrollWhenItemNotEnough
	{
		get{ return m_CanScrollWhenItemNotEnough; }
		set{ m_CanScrollWhenItemNotEnough = value; }
	}

	/// <summary>
	/// Largest strip x at rest, where item 0's left edge sits on this limit; pulling further right
	/// makes the strip spring back.
	/// </summary>
	private float m_KickBackLeftW = -320;
	public float KickBackLeftW
	{
		get
		{
			return m_KickBackLeftW;
		}
		set
		{
			m_KickBackLeftW = value;
		}
	}
	
	private float m_KickBackRightW = 320;
	public float KickBackRightW
	{
		get
		{
			// Returns the smaller of the stored right limit and the content's end when aligned at
			// the left limit. With left -320, 3 items of 100 this gives -20, so short content
			// stays pinned to the left.
			float kickbackright = m_KickBackLeftW + m_ItemCount * m_ItemWidth;
			kickbackright = kickbackright < m_KickBackRightW ? kickbackright : m_KickBackRightW;
			return kickbackright;
		}
		set
		{
			m_KickBackRightW = value;
		}
	}
	
	/// <summary>
	/// Cap, in units per frame, on the release speed that Press passes to inertial scrolling.
	/// </summary>
	private float m_MaxFrameMove = 35;
	public float MaxFrameMove
	{
		get
		{
			return m_MaxFrameMove;
		}
		set
		{
			m_MaxFrameMove = value;
		}
	}
	
	
	/// <summary>
	/// Band in parent space that decides which items are loaded: a slot counts as visible while any
	/// part of it overlaps VisableLeftW..VisableRightW.
	/// </summary>
	private float m_VisableLeftW = -320;
	public float VisableLeftW
	{
		get
		{
			return m_VisableLeftW;
		}
		set
		{
			m_VisableLeftW = value;
		}
	}
	
	private float m_VisableRightW = 320;
	public float VisableRightW
	{
		get
		{
			return m_VisableRightW;
		}
		set
		{
			m_VisableRightW = value;
		}
	}
	
	
	private int m_ItemCount;
	public int ItemCount
	{
		get
		{ return m_ItemCount; }
		set
		{ m_ItemCount = value; }
	}
	
	private float m_ItemWidth;
	public float ItemWidth
	{
		get
		{ return m_ItemWidth; }
		set
		{ m_ItemWidth = value; }
	}
	
	/// <summary>
	/// Returns the item object for an index, either taken from FindItemWithIdentifier or newly
	/// made; returning null leaves that slot empty.
	/// </summary>
	public delegate HWHorizontalTableItem HWHorizontalTableViewLoadItemAtIndexFuncPointer(HWHorizontalTableView tableView, int index);
	private HWHorizontalTableViewLoadItemAtIndexFuncPointer m_GetItemAtIndex;
	public HWHorizontalTableViewLoadItemAtIndexFuncPointer Delegate
	{
		get
		{
			return m_GetItemAtIndex;
		}
		set
		{
			m_GetItemAtIndex = value;
		}
	}
	
	/// <summary>
	/// Items scrolled out of view, parked off-screen and kept for reuse rather than destroyed.
	/// </summary>
	private BetterList<HWHorizontalTableItem> m_CatchItems = new BetterList<HWHorizontalTableItem> ();

	/// <summary>
	/// Items currently placed in the strip, each with its Index set; the order is load order, not
	/// index order.
	/// </summary>
	private BetterList<HWHorizontalTableItem> m_VisableItems = new BetterList<HWHorizontalTableItem>();
	
	public HWHorizontalTableItem LeftItem
	{
		get
		{
			UnityEngine.Vector3 position= transform.localPosition;
			
			float tableX = position.x;
			// Index of the slot covering the left limit. For example, a limit of -320, x of -570
			// and width 100 gives (-320+570)/100 = 2. Only a loaded item with that index is
			// returned.
			int itemIndex = (int)((m_KickBackLeftW - tableX)/m_ItemWidth);
			if (m_VisableItems.size <= 0) {
				return null;
			}
			
			foreach (HWHorizontalTableItem item in m_VisableItems) {
				if (item.Index == itemIndex) {
					return item;
				}
			}
			return null;
		}
	}
	
	public HWHorizontalTableItem CenterItem
	{
		get
		{
			if (m_VisableItems.size <= 0) {
				return null;
			}
			
			foreach (HWHorizontalTableItem item in m_VisableItems) {
				// Returns the first loaded item, in list order, whose centre lies strictly between
				// the left limit and the stored right limit. With the default ±320 limits and
				// width 640, at most one centre can fit.
				float itemX = transform.localPosition.x + m_ItemWidth * (item.Index + 0.5f);
				if ( itemX > m_KickBackLeftW && itemX < m_KickBackRightW )
				{ return item; }
			}
			return null;
		}
	}
		
	
	public UIScrollBar m_ScrollBar;
	public UIScrollBar ScrollBar
	{
		get
		{
			return m_ScrollBar;
		}
		set
		{ m_ScrollBar = value; }
	}

	public float TableW
	{
		get
		{
			return transform.localPosition.x;
		}
		// Clamps the requested x between the left limit and the lowest allowed x, then sets it,
		// stops inertia and rebuilds through Reload, which re-arms the bounds check. For example,
		// with ±320 limits and 10 items of 100, the right limit stays 320 and the lowest x is
		// 320-1000 = -680.
		set
		{
			float v = value;
			if ( v > m_KickBackLeftW )
			{
				v = m_KickBackLeftW;
			}
			else
			{
				float kickbackright = m_KickBackLeftW + m_ItemCount * m_ItemWidth;
				kickbackright = kickbackright < m_KickBackRightW ? kickbackright : m_KickBackRightW;
				float kickbackleftw = kickbackright - m_ItemCount * m_ItemWidth;
				
				if ( v < kickbackleftw )
				{
					v = kickbackleftw;
				}
			}
			UnityEngine.Vector3 position = transform.localPosition;
			transform.localPosition = new UnityEngine.Vector3(v, position.y, position.z);

			m_SmoothMove = false;
			m_ShouldCheckBounds = false;

			Reload();
		}
	}

	/// <summary>
	/// Works from slot edges computed from the strip x rather than an item object, so it also
	/// answers for indices that aren't loaded yet.
	/// </summary>
	private bool IsVisable(int itemIndex)
	{
		float itemLeft = transform.localPosition.x + m_ItemWidth * itemIndex;
		float itemRight = itemLeft + m_ItemWidth;
	
		if( itemRight< m_VisableLeftW || itemLeft > m_VisableRightW ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Stricter test: the whole item, centred at the given x, must lie inside the band.
	/// </summary>
	private bool IsVisable(UnityEngine.Vector3 postion)
	{
		float itemX =postion.x;
		float itemHalfW = m_ItemWidth*0.5f;
		
		float itemLeft = itemX-itemHalfW;
		float itemRight = itemX+itemHalfW;
		
		if( itemLeft< m_VisableLeftW || itemRight > m_VisableRightW ){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Takes the first cached item whose Identifier matches out of the cache, or returns null;
	/// returning straight after Remove keeps the loop off the changed list.
	/// </summary>
	public HWHorizontalTableItem FindItemWithIdentifier(string identifier)
	{
		foreach (HWHorizontalTableItem item in m_CatchItems) {
			if (item.Identifier.Equals(identifier)) {
				m_CatchItems.Remove(item);
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts the strip back at the left limit and rebuilds it, so item 0 starts at the left.
	/// </summary>
	public void RePosition()
	{
		UnityEngine.Vector3 position = transform.localPosition;
		transform.localPosition = new UnityEngine.Vector3(m_KickBackLeftW, position.y, position.z);
		Reload();
	}
	
	/// <summary>
	/// Destroys every loaded and cached item and restores the default limits, band and speed cap.
	/// It also clears ItemCount and Delegate, so both must be set again before Reload; ItemWidth,
	/// page mode and CanScroll keep their values.
	/// </summary>
	public void Reset()
	{
		foreach (HWHorizontalTableItem item in m_VisableItems) {
			GameObject.Destroy(item.gameObject);
		}
		m_VisableItems.Clear();
		
		foreach (HWHorizontalTableItem item in m_CatchItems) {
			GameObject.Destroy(item.gameObject);
		}
		m_CatchItems.Clear();
		
		m_ShouldCheckBounds = false;
		
		m_KickBackLeftW = -320;
		m_KickBackRightW = 320;
		
		m_SmoothMove = false;
		m_PrevPositionX = 0;
		m_PrevFrameMove = 0;
		
		m_MaxFrameMove = 35;
		
		m_VisableLeftW = -320;
		m_VisableRightW = 320;
		
		m_ItemCount = 0;
		
		Delegate = null;

		if ( m_ScrollBar != null )
		{
			m_ScrollBarAlphaLargen = false;
			m_ScrollBarAlphaReduce = false;
			m_ScrollBar.alpha = 0;
		}

	}
	
	public void ClearAllVisableItems()
	{
		// Walks backwards because each RemoveItem shrinks the visible list; the items go to the
		// cache and are not destroyed.
		for (int i = m_VisableItems.size - 1; i >= 0; --i) {
			RemoveItem(m_VisableItems[i]);
		}
	}
	
	private void ClearAllItems()
	{
		foreach (HWHorizontalTableItem item in m_VisableItems) {
			GameObject.Destroy(item.gameObject);
		}
		m_VisableItems.Clear();
		
		foreach (HWHorizontalTableItem item in m_CatchItems) {
			GameObject.Destroy(item.gameObject);
		}
		m_CatchItems.Clear();
	}

	/// <summary>
	/// Rebuilds from scratch, and because the cache is destroyed too, FindItemWithIdentifier
	/// returns null during this pass and the Delegate must create new items.
	/// </summary>
	public void Reload()
	{
		Debug.Log("Horizontal Table View Reload");
		
		ClearAllItems();
		
		//load visable items
		bool hasVisableItem = false;
		// Scans from index 0 and stops at the first hidden slot after a visible one, since visible
		// slots are contiguous; the index equal to ItemCount is rejected inside LoadItemAtIndex.
		for (int i = 0; i <= m_ItemCount; ++i) {
			if (IsVisable(i)) {
				hasVisableItem = true;
				LoadItemAtIndex(i);
			} else if (hasVisableItem) {
				break;
			}
		}

		// The bar is sized for the new position but hidden at once; it fades in again on the next
		// Drag.
		if ( m_ScrollBar != null )
		{
			UpdateScrollBar();
			ScrollBar.alpha = 0;
			m_ScrollBarAlphaLargen = false;
			m_ScrollBarAlphaReduce = false;
		}
		
		// Arms spring-back so Update pulls the strip inside the limits if the current x lies
		// outside them.
		m_ShouldCheckBounds = true;
	}

	/// <summary>
	/// Moves the strip by deltaX, parks items that left the band, then loads neighbours on both
	/// sides of the remaining range. MoveTo and CheckBounds call it with 0 only to refresh the
	/// items, and nothing happens when CanScroll is false.
	/// </summary>
	public void Drag(float deltaX)
	{
		if ( !m_CanScroll )
		{ return ; }

		if ( !CanScrollWhenItemNotEnough && m_KickBackLeftW < m_KickBackRightW - m_ItemCount * m_ItemWidth )
		{ return ; }

		transform.Translate(deltaX, 0, 0);
		
		// Starting min at ItemCount and max at 0 lets any remaining item replace them. If none
		// remains, the scans start from ItemCount-1 downward and from 1 upward.
		int minIndex = m_ItemCount;
		int maxIndex = 0;
		
		foreach (HWHorizontalTableItem item in m_VisableItems) {
			if (IsVisable (item.Index)) {
				int itemIndex = item.Index;
				if (itemIndex < minIndex) {
					minIndex = itemIndex;
				}
				
				if (itemIndex > maxIndex) {
					maxIndex = itemIndex;
				}
			} else {
				// Items leaving the band are moved to the cache and out of view.
				RemoveItem(item);
			}
		}
		
		// Stops at the first hidden slot, since visible slots form one run.
		for (int i = minIndex - 1; i >=0; --i) {
			if (IsVisable (i)) {
				LoadItemAtIndex (i);
			} else {
				break;
			}
		}
		
		for (int i = maxIndex + 1; i < m_ItemCount; ++i) {
			if (IsVisable (i)) {
				LoadItemAtIndex (i);
			} else {
				break;
			}
		}

		// With no item in view, the strip has left the content, so spring-back is armed and the
		// scroll bar update is skipped.
		if ( m_VisableItems.size == 0 )
		{
			m_ShouldCheckBounds = true;
			return;
		}
		
		UpdateScrollBar();	
	}
	
	private void RemoveAllInvisableItem()
	{
		foreach (HWHorizontalTableItem item in m_VisableItems ) {
			if ( !IsVisable ( item.transform.position ))
			{
				m_CatchItems.Add(item);
				m_VisableItems.Remove(item);
			}
		}
	}
	
	private HWHorizontalTableItem ItemAtIndex(int index)
	{
		
		foreach (HWHorizontalTableItem item in m_VisableItems) {
			if (item.Index == index) {
				return item;
			}
		}
		return null;
	}
	
	private void RemoveItem(HWHorizontalTableItem item)
	{
		if (item == null) {
			return;
		}
		
		m_CatchItems.Add(item);
		m_VisableItems.Remove(item);
		//When stay outside of camera's view, Camera don't render it.It means removing from Horizontaltable;
		item.transform.Translate(-10000, 0, 0);
	}

	private void RemoveItemAtIndex(int index)
	{
		HWHorizontalTableItem item = ItemAtIndex (index);
		if (item != null) {
			m_CatchItems.Add(item);
			m_VisableItems.Remove(item);
			//When stay outside of camera's view, Camera don't render it.It means removing from Horizontaltable;
			item.transform.Translate(-10000, 0, 0);
		}
	}
	
	/// <summary>
	/// Ignores out-of-range indices, a missing Delegate and indices already loaded, so repeated
	/// scans never place two items in one slot.
	/// </summary>
	private void LoadItemAtIndex(int index)
	{
		if (index < 0  || index >= m_ItemCount) {
			return;
		}
		if (m_GetItemAtIndex != null) {
			if (ItemAtIndex(index) == null) {
				HWHorizontalTableItem item = m_GetItemAtIndex (this, index);
				if (item != null) {
					LoadItemAtIndex(item, index);
				}
			} else {
				Debug.Log ("HorizontalTableView Has Old Item At Index:" + index);
			}
		}
	}
	
	/// <summary>
	/// Centres the item at index*width + width/2 in the strip's local space; for example, index 2
	/// and width 100 gives 250. Its y and z are read before reparenting and reapplied as local
	/// values, and any UIPanel on it is destroyed immediately.
	/// </summary>
	private void LoadItemAtIndex(HWHorizontalTableItem item, int index)
	{
		item.Index = index;
		m_VisableItems.Add(item);
		
		Transform trans = item.transform;
		UnityEngine.Vector3 position = trans.localPosition;
		trans.parent = this.transform;
		
		trans.localPosition = new UnityEngine.Vector3(index * m_ItemWidth + 0.5f * m_ItemWidth, position.y, position.z);	

		GameObject.DestroyImmediate (item.GetComponent<UIPanel>());
	}

	void CheckPage()
	{
		// More than 30 units of travel to the right goes to the previous page and more than 30 to
		// the left goes to the next; anything smaller returns to the current page.
		float move_distance = SelriRexCamera.GetUITouchPosition().x - m_page_mode_prev_X;
		Debug.Log("CheckPage delta_move:" + move_distance);
		if ( move_distance > m_page_mode_move_distance )
		{ PrevPage(); }
		else if ( move_distance < -m_page_mode_move_distance )
		{ NextPage(); }
		else
		{ StayPage(); }
	}

	public void StayPage()
	{
		MoveToPage(m_page_prev_index);
	}

	public void NextPage()
	{
		MoveToPage(m_page_prev_index +1);
	}

	public void PrevPage()
	{
		MoveToPage(m_page_prev_index -1);
	}

	/// <summary>
	/// Unlike MoveToPage, the index is used as given, the listener is told first, and the strip
	/// jumps there at once and rebuilds.
	/// </summary>
	public void MoveToPageAtOnce(int index)
	{
		if ( m_delegate_page_did_change != null )
		{ m_delegate_page_did_change(index); }
		m_page_prev_index = index;
		UnityEngine.Vector3 position = transform.localPosition;
		transform.localPosition = new UnityEngine.Vector3 (m_KickBackLeftW - m_ItemWidth * index, position.y, position.z);
		Reload();
	}

	/// <summary>
	/// Clamps the index into 0..ItemCount-1, tells the listener, then animates so that page's left
	/// edge lands on the left limit. For example, a limit of -320, width 640 and index 2 target
	/// -1600.
	/// </summary>
	public void MoveToPage(int index)
	{
		if ( index < 0 )
		{ index = 0; }
		else if ( index > m_ItemCount-1 )
		{ index = m_ItemCount - 1; }
		if ( m_delegate_page_did_change != null )
		{ m_delegate_page_did_change(index); }
		m_page_prev_index = index;
		MoveToX(m_KickBackLeftW - m_ItemWidth * index);
	}

	/// <summary>
	/// Cancels inertia, spring-back and any timed move so the finger alone moves the strip; call
	/// this while dragging.
	/// </summary>
	public void InFingerDrag()
	{
		m_SmoothMove = false;
		m_ShouldCheckBounds = false;	
		m_ShouldMoveTo = false;
	}
	
	public void Press(bool isPressed)
	{
		if (isPressed) {

			// On press in page mode, records the touch x and takes the centre item as the starting
			// page. Every press also stops inertia, spring-back and timed moves.
			if ( m_enable_page_mode )
			{
				m_page_mode_prev_X = SelriRexCamera.GetUITouchPosition().x;
				HWHorizontalTableItem now_center_item = CenterItem;
				if ( now_center_item != null )
				{ m_page_prev_index = now_center_item.Index; }

				Debug.Log("m_page_prev_index:" + m_page_prev_index);
			}
			m_SmoothMove = false;
			m_ShouldCheckBounds = false;	
			m_ShouldMoveTo = false;
		} else {
			// On release in page mode, an over-pulled strip springs back instead of turning a
			// page. Outside page mode, the last frame's movement, capped to ±MaxFrameMove, becomes
			// the inertia speed.
			if ( m_enable_page_mode )
			{
				if ( BeyondBoundsSize > 0 )
				{
					m_ShouldCheckBounds = true;
				}
				else
				{
					CheckPage();
				}
			}
			else
			{
				m_SmoothMove = true;
				m_PrevFrameMove = m_PrevFrameMove;
				
				if (m_PrevFrameMove > m_MaxFrameMove) {
					m_PrevFrameMove = m_MaxFrameMove;
				}
				if (m_PrevFrameMove < -m_MaxFrameMove) {
					m_PrevFrameMove = -m_MaxFrameMove;
				}
			}
		}
	}
	
	/// <summary>
	/// Distance the strip is past a limit, or 0 when inside it. It first checks how far x exceeds
	/// the left limit, then how far the content's end falls short of the right limit. For example,
	/// with ±320 limits and 10 items of 100 at x -700, the end is at 300, giving 20.
	/// </summary>
	private float BeyondBoundsSize
	{	
		get
		{
			float tableX = transform.localPosition.x;
			float beyondX = tableX - m_KickBackLeftW;
			if (beyondX > 0) {
				return beyondX;
			}
			
			float kickbackright = m_KickBackLeftW + m_ItemCount * m_ItemWidth;
			kickbackright = kickbackright < m_KickBackRightW ? kickbackright : m_KickBackRightW;
			beyondX = kickbackright - (tableX + m_ItemCount * m_ItemWidth);
			if ( beyondX > 0 )
			{
				return beyondX;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Plans a move over m_ShouldMoveToDuration with acceleration a = 2*d/T², so the remaining gap
	/// 0.5*a*t² equals d at the start and 0 at the end. For example, moving from 0 to -640 in 0.3 s
	/// gives a ≈ -14222.
	/// </summary>
	private void MoveToX(float to)
	{
		m_ShouldMoveToX = to;
		m_ShouldMoveToA = (to - transform.localPosition.x) * 2 /(m_ShouldMoveToDuration*m_ShouldMoveToDuration);
		m_ShouldMoveToAtTime = Time.realtimeSinceStartup + m_ShouldMoveToDuration;
		
		m_ShouldMoveTo = true;

	}
	
	/// <summary>
	/// Sets x to the target minus 0.5*a*(time left)², which eases out toward the target, and lands
	/// exactly on it once the time is up. It uses real time, so time scale does not slow it.
	/// </summary>
	private void MoveTo()
	{
		float current = Time.realtimeSinceStartup;
		
		
		UnityEngine.Vector3 position = transform.localPosition;
		
		if ( current >= m_ShouldMoveToAtTime )
		{
			m_ShouldMoveTo = false ;
			
			transform.localPosition = new UnityEngine.Vector3(m_ShouldMoveToX, position.y, position.z);
		}
		else
		{
			float dt = m_ShouldMoveToAtTime - current;
			float dSize = 0.5f * m_ShouldMoveToA * dt *dt;
			transform.localPosition = new UnityEngine.Vector3(m_ShouldMoveToX - dSize, position.y, position.z);
		}
		
		Drag (0);
		
	}
	
	/// <summary>
	/// Runs every frame while m_ShouldCheckBounds is set, closing 10% of any overshoot per frame
	/// (100 becomes 90, then 81, and so on) until it is at most 0.5. Springing back from the left
	/// reports page 0 to a listener, and from the right the last page.
	/// </summary>
	private void CheckBounds()
	{
		float tableX = transform.localPosition.x;
		float beyondX = tableX - m_KickBackLeftW;
		if (beyondX > 0.5f) {
			if ( m_delegate_page_did_change != null )
			{ m_page_prev_index = 0; m_delegate_page_did_change(m_page_prev_index); }
			transform.Translate(-beyondX*0.1f, 0, 0);
			m_ShouldCheckBounds = true;
			Drag (0);
		} else {
			float kickbackright = m_KickBackLeftW + m_ItemCount * m_ItemWidth;
			kickbackright = kickbackright < m_KickBackRightW ? kickbackright : m_KickBackRightW;
			beyondX = kickbackright - (tableX + m_ItemCount * m_ItemWidth);
			if ( beyondX  > 0.5f)
			{
				if ( m_delegate_page_did_change != null )
				{ m_page_prev_index = m_ItemCount - 1; m_delegate_page_did_change(m_page_prev_index); }
				transform.Translate(beyondX*0.1f, 0, 0);
				m_ShouldCheckBounds = true;

				Drag (0);
			} else {
				m_ShouldCheckBounds = false;
				
				// Left-item snapping: if the item is less than 0.5 off, it stays. Under half a
				// width off, the strip snaps back to that item; otherwise it moves forward to the
				// next item, unless no next index exists.
				if ( m_CheckLeftItemBounds )
				{
					HWHorizontalTableItem leftItem = LeftItem;
					if ( leftItem != null )
					{
						float itemLeft = transform.localPosition.x + m_ItemWidth * leftItem.Index;
						float dif = m_KickBackLeftW - itemLeft;
						
						if ( dif < 0.5f )
						{
							m_ShouldMoveTo = false;
						}
						else if ( dif < 0.5f * m_ItemWidth )
						{
							MoveToX(m_KickBackLeftW - m_ItemWidth * leftItem.Index);
						}
						else
						{
							if ( leftItem.Index + 2 > m_ItemCount )
							{ m_ShouldMoveTo = false; }
							else
							{ MoveToX(m_KickBackLeftW - m_ItemWidth * (leftItem.Index + 1)); }
						}
					}
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Scroll bar fade flags, played in Update: UpdateScrollBar starts a fade-in and the bounds
	/// check starts a fade-out.
	/// </summary>
	bool m_ScrollBarAlphaReduce = false;
	bool m_ScrollBarAlphaLargen = false;
	// Update is called once per frame
	void Update()
	{
		// Each frame the inertia speed is multiplied by 1 - 1.2*deltaTime, floored at 0; for
		// example, 20 at 60 fps becomes 19.6. It ends below 0.5, or once the overshoot exceeds 20
		// times the speed (capped at 50), handing over to spring-back.
		if(m_SmoothMove)
		{
			if(Mathf.Abs(m_PrevFrameMove)< 0.5f )
			{
				m_SmoothMove = false;
				m_ShouldCheckBounds = true;
			}
			else
			{
				float delta = Mathf.Min(Time.deltaTime*1.2f, 1);
				m_PrevFrameMove = m_PrevFrameMove*(1-delta);
				Drag (m_PrevFrameMove );
				
				if (BeyondBoundsSize > Mathf.Min(Mathf.Abs(m_PrevFrameMove)*20, 50))
				{
					m_SmoothMove = false;
					m_ShouldCheckBounds = true;
				}
			}
		}
		
		// Inertia, spring-back and timed moves all run before the frame's movement is measured, so
		// the measured change includes all of them.
		if ( m_ShouldCheckBounds )
		{
			m_ScrollBarAlphaReduce = true;
			m_ScrollBarAlphaLargen = false;
			CheckBounds();
		}
		
		if ( m_ShouldMoveTo )
		{
			MoveTo();
		}
		
		float tablePositionX = transform.localPosition.x;
		// While inertia runs outside page mode, m_PrevFrameMove holds the decaying speed and must
		// not be overwritten by the measured change.
		if (!m_SmoothMove || m_enable_page_mode)
		{
			m_PrevFrameMove = tablePositionX - m_PrevPositionX;
		}
		
		m_PrevPositionX = tablePositionX;

		if ( m_ScrollBar != null )
		{
			// Alpha rises at 2 per second and falls at 3 per second, clamped to 0..1.
			if ( m_ScrollBarAlphaLargen )
			{
				m_ScrollBar.alpha += Time.deltaTime * 2;
				if ( m_ScrollBar.alpha > 1 )
				{ ScrollBar.alpha = 1;
					m_ScrollBarAlphaLargen = false;
				}
			}
			
			if ( m_ScrollBarAlphaReduce )
			{
				m_ScrollBar.alpha -= Time.deltaTime * 3;
				if ( m_ScrollBar.alpha < 0 )
				{ ScrollBar.alpha = 0;
					m_ScrollBarAlphaReduce = false;
				}
			}
		}
	}

	/// <summary>
	/// Content shorter than the band can't scroll, so the bar is left unchanged. For example, with
	/// ±320 limits and 10 items of 100 at x -500, the shown span is -320..320, so barSize is
	/// 640/1000 = 0.64 and scrollValue is 180/360 = 0.5.
	/// </summary>
	private void UpdateScrollBar()
	{
		if ( m_ScrollBar == null )
		{ return; }

		// no scrollBar 
		if ( m_KickBackLeftW + m_ItemCount * m_ItemWidth < m_KickBackRightW )
		{ return; }

		float tableX = transform.localPosition.x;
		float allItemsWidth = (float)m_ItemCount*m_ItemWidth;
		
		float visableItemsLeft = Mathf.Max(m_KickBackLeftW, tableX);
		float visableItemsRight = Mathf.Min(m_KickBackRightW, tableX + allItemsWidth);
		
		m_ScrollBar.barSize = (visableItemsRight - visableItemsLeft)/(allItemsWidth);
		
		float visableItemsLength =  Mathf.Max(m_KickBackLeftW - tableX, 0);
		float maxMovePossible = allItemsWidth - (m_KickBackRightW - m_KickBackLeftW);
		
		m_ScrollBar.scrollValue = visableItemsLength / (maxMovePossible) ;
		
		m_ScrollBarAlphaLargen=true;
		m_ScrollBarAlphaReduce=false;
	}
}
