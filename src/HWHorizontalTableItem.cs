/*
 * A cell of a horizontal table that carries its index (default -1) and type identifier (default
 * empty), and forwards press and drag input to the HWHorizontalTableView found among its
 * ancestors.
 */
using UnityEngine;

public class HWHorizontalTableItem : MonoBehaviour {

	public HWHorizontalTableView m_TableView;

	private int m_ItemIndex = -1;

	private string m_ItemTypeIdentifier = string.Empty;

	void Awake()
	{
		// A view set in the inspector is kept. Otherwise it is looked up here, and again lazily on
		// input in case the item was parented later.
		if (m_TableView == null) {

			m_TableView = gameObject.GetComponentInParents<HWHorizontalTableView>();

		}
	}

	public int Index
	{
		get
		{
			return m_ItemIndex;
		}
		
		set
		{
			m_ItemIndex = value;
		}
	}

	public string Identifier
	{

		get
		{
			return m_ItemTypeIdentifier;
		}
		
		set
		{
			m_ItemTypeIdentifier = value;
		}

	}

	public virtual void OnPress (bool isPressed)
	{
		if (m_TableView == null) {
			
			m_TableView = gameObject.GetComponentInParents<HWHorizontalTableView>();
			
		}

		if (m_TableView != null) {

			m_TableView.Press(isPressed);
		}
	}

	public virtual void OnDrag (Vector2 delta)
	{
		if (m_TableView == null) {
			
			m_TableView = gameObject.GetComponentInParents<HWHorizontalTableView>();
			
		}
		
		if (m_TableView != null) {
			
			// The drag is flagged before the delta is rescaled by SelriRexCamera.GetUIRateDrag,
			// and only its x part is passed on.
			m_TableView.InFingerDrag();

			delta = SelriRexCamera.GetUIRateDrag(delta);
			// BasedOnDelta has NGUI drop the click when the touch moved too far, so a drag does
			// not also count as a tap.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			m_TableView.Drag(delta.x);
		}
	}
}
