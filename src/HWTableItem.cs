/*
 * Forwards touch press and drag events from a list row to the HWTableView above it, with drag
 * distances converted from pixels to UI units. The table is looked up among parents in Awake, and
 * again on each event while it is still null, because the table reparents rows under itself.
 */
using UnityEngine;

public class HWTableItem : MonoBehaviour {

	public HWTableView m_TableView;
    private int m_ItemIndex = -1;
    private string m_ItemTypeIdentifier = string.Empty;

    void Awake()
    {
        if( m_TableView == null )
        {
            m_TableView = HWExtendMethos.GetComponentInParents<HWTableView>(this);
        }
    }

	#region PROPERTY

    public int Index {
        get { return m_ItemIndex; }
        set { m_ItemIndex = value; }
    }

    public string Identifier {
        get { return m_ItemTypeIdentifier; }
        set { m_ItemTypeIdentifier = value; }
    }

	#endregion

    public virtual void OnPress(bool isPressed)
    {
        if( m_TableView == null)
        {
            m_TableView = HWExtendMethos.GetComponentInParents<HWTableView>(this);   
        }

        if( m_TableView != null )
        {
            m_TableView.Press(isPressed);
        }
    }

    public virtual void OnDrag(Vector2 delta)
    {
        if( m_TableView == null)
        {
            m_TableView = HWExtendMethos.GetComponentInParents<HWTableView>(this); 
        }

        if( m_TableView != null )
        {
            m_TableView.InFingerDrag();
            delta = SelriRexCamera.GetUIRateDrag(delta);
            // Makes NGUI judge a click by how far this touch moved, so scrolling a row does not
            // also click it.
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
            m_TableView.Drag(delta.y);
        }
	}
}
