/*
 * Drives the menu's navigation bar and a sliding activity anchor. The bar panel moves between x
 * -320 when shown and x -760 when hidden, with a matching fade; NavChange hides it and the
 * finished move shows it again. ShowAct slides the activity anchor in from the right, after which
 * StartJump keeps it bobbing by chaining tweens.
 */
using System;
using UnityEngine;

public class UIMenuNav : MonoBehaviour
{
    public enum MenuNavType {
        Short,
        Long,
    }

    public UILabel navLabel;
	public UILabel tipLabel;
    public string title = string.Empty;
    public string tip = string.Empty;
    public GameObject navPanel;

    public UISortType sortTypePanel;

    public UISelectButton backBtn;

    public HWMenuActivityAnchor menuActiveity;

    private bool activeityIsShow;
	
	private bool showBackBtn;
	
    private float duration = 0.15f;

	/// <summary>
	/// Showing returns early once already shown, cancels any running tween, places the anchor one
	/// width right of x 320 and eases it back to 320, ending in StartJump; hiding stops the tween
	/// and snaps it off to the right at y 325.
	/// </summary>
	public void ShowAct(bool show) {
		Vector3 size = menuActiveity.background.transform.localScale;
		if (show) {
			if (activeityIsShow)
				return;
				
			float duration_act = 0.3f;
			TweenPosition tp = menuActiveity.GetComponent<TweenPosition>();
			if (tp != null)
				tp.enabled = false;
			Vector3 offset = new Vector3(size.x, 0f, 0f);
			menuActiveity.transform.localPosition = new Vector3(320f + size.x, menuActiveity.transform.localPosition.y, menuActiveity.transform.localPosition.z);
			TweenPosition tpos = TweenPosition.Begin(menuActiveity.gameObject, duration_act, menuActiveity.transform.localPosition - offset);
			tpos.method = UITweener.Method.EaseBackOut;
            tpos.delay = 0;
            tpos.style = UITweener.Style.Once;
            tpos.eventReceiver = gameObject;
			tpos.callWhenFinished = "StartJump";
		} else {
			TweenPosition tp = menuActiveity.GetComponent<TweenPosition>();
			if (tp != null) {
				tp.delay = 0f;
				tp.enabled = false;
			}
			menuActiveity.transform.localPosition = new Vector3(320f + size.x, 325f, 0f);
			activeityIsShow = false;
		}
	}

    /// <summary>
    /// Each call starts the next tween and names itself as the finish callback, an endless loop: at
    /// y 325 it dips 4 units over 0.2 s, otherwise it waits 2 s and rises 4 units. It also marks
    /// the anchor shown, so ShowAct ignores repeats only after the slide-in ends.
    /// </summary>
    void StartJump() {
		activeityIsShow = true;
		Vector3 restPosition = new Vector3( 320, 325, 0f);
		TweenPosition tp = menuActiveity.GetComponent<TweenPosition>();
		if (tp != null)
			tp.enabled = false;
		if (menuActiveity.transform.localPosition.y == restPosition.y) {
			tp = TweenPosition.Begin(menuActiveity.gameObject, 0.2f, menuActiveity.transform.localPosition - new Vector3(0f, 4f, 0f));
			tp.delay = 0;
		} else {
			tp = TweenPosition.Begin(menuActiveity.gameObject, 0.1f, menuActiveity.transform.localPosition + new Vector3(0f, 4f, 0f));
			tp.delay = 2.0f;
		}
        tp.method = UITweener.Method.EaseIn;
        tp.style = UITweener.Style.Once;
        tp.eventReceiver = gameObject;
		tp.callWhenFinished = "StartJump";
    }

    public string Title {
        get {
            return title;
        }
        set {
            // The main menu tips update for the new title before it is stored; the nav label picks
            // it up only on the next ShowNav.
            MainMenuTips.ShowContent(MainMenuTips.GetShowContent(value));
            title = value;
        }
    }
    
    /// <summary>
    /// showBackBtn is stored after the hide starts, which works because the ShowNav callback runs
    /// only when the animated move finishes; with animate false the bar is just hidden.
    /// </summary>
    public void NavChange(bool animate, bool showBackBtn) {
    	HideNav(animate, "ShowNav");
    	this.showBackBtn = showBackBtn;
	}
	
	/// <summary>
	/// Snaps the panel to the shown x -320 first so every hide starts from there, then moves or
	/// snaps it to x -760; the animated path fades 1 to 0 and ends by calling ShowNav.
	/// </summary>
	public void HideNav(bool animate, string callWhenFinished)
	{
		navPanel.transform.localPosition = new Vector3(-320, navPanel.transform.localPosition.y, navPanel.transform.localPosition.z);
		Vector3 offset = new Vector3(-760, navPanel.transform.localPosition.y, navPanel.transform.localPosition.z);
        if (animate) {
			HWAnimationTools.MoveSpeedUp(navPanel, offset,MainMenu.AnimationPopOutDuration, ShowNav);
               	
			HWAnimationTools.UIPanelAlphaChange(gameObject, 1, 0, MainMenu.AnimationPopOutDuration, null);
        }
        else {
           	navPanel.transform.localPosition = offset;
        }		
	}
	
    public void ShowNav(UnityEngine.Object obj)
    {
    	ShowNav(true, showBackBtn);
    }
    
    public void ShowNav()
    {
    	ShowNav(true, showBackBtn);
    }
    
    /// <summary>
    /// Mirror of HideNav: starts at x -760, shows the back button with the label at x 114 or hides
    /// it with the label at x 36, fills the label from Title, then moves or snaps to x -320.
    /// </summary>
    public void ShowNav(bool animate, bool showBackBtn)
    {
    	
        navPanel.transform.localPosition = new Vector3 (-760, navPanel.transform.localPosition.y, navPanel.transform.localPosition.z);
        Vector3 offset = new Vector3 (-320, navPanel.transform.localPosition.y, navPanel.transform.localPosition.z);
        if (showBackBtn) {
        	backBtn.Enable = true;
            backBtn.Alpha = 1.0f;
            navLabel.transform.localPosition = new Vector3(114,4,-10);
        }
        else {
            backBtn.Enable = false;
            backBtn.Alpha = 0.0f;
            navLabel.transform.localPosition = new Vector3(36,4,-10);
        }
        if (Title == null || Title == string.Empty) {
            navLabel.text = string.Empty; 
        }
        else {
            navLabel.text = Title;
        }
        
        if (animate) {
			HWAnimationTools.MoveSpeedDown(navPanel, offset, MainMenu.AnimationPushInDuration, null);
			HWAnimationTools.UIPanelAlphaChange(gameObject, 0, 1, MainMenu.AnimationPushInDuration, null);
        }
        else {
            navPanel.transform.localPosition = offset;
        }
    }

    /// <summary>
    /// Shows the bar at once with no back button, so the panel starts in its shown position.
    /// </summary>
    void Start() {
    	backBtn.Enable = false;
        backBtn.Alpha = 0.0f;
        ShowNav(false, false);
    }

    /// <summary>
    /// Unlike ShowNav, toggles only the button's BoxCollider, not its Enable flag, along with the
    /// same alpha and label shift.
    /// </summary>
    public void EnableBackBtn(bool enable)
    {
        if (enable) {
            backBtn.GetComponent<BoxCollider>().enabled = true;
            backBtn.Alpha = 1.0f;
            navLabel.transform.localPosition = new Vector3(114,4,-10);
        }
        else {
            backBtn.GetComponent<BoxCollider>().enabled = false;
            backBtn.Alpha = 0.0f;
            navLabel.transform.localPosition = new Vector3(36,4,-10);
        }
    }
}
