/*
 * Handles one bottom-menu tab. A click selects the tab's section on the main menu, unless the
 * navigation title shows that section already. The Enable and Alpha properties fade the tab's
 * child widgets. The MainMenu is found once from the parents and cached. HideBottomPanel and
 * ShowBottomPanel move the main bottom panel by offsets from its current position.
 */
using UnityEngine;

public class LoadItems : MonoBehaviour {
	public GameObject menuItem;
	public UIDraggablePanel draggablePanel;
	public MenuType menuType = MenuType.Default;

	public UIBadge badge;
	private MainMenu mainmenu;

	public MainMenu Mainmenu {
		get {
			if (null == mainmenu) {
				mainmenu = NGUITools.FindInParents<MainMenu>(gameObject);
			}
			return mainmenu;
		}
	}
	
	public void HideBottomPanel() {
		
		if (null != Mainmenu.bottomPanel) {			
			// The offsets are relative, so hides and shows must pair up. From y -200, a hide goes
			// to -355 and a show goes back to -200, while two hides end at -510.
			Vector3 target = Mainmenu.bottomPanel.transform.localPosition + new Vector3(0, -155, 0);
			HWTransform.transformPosition(Mainmenu.bottomPanel.gameObject, 0.5f, target, UITweener.Style.Once, UITweener.Method.Linear, null, null);
	 	}		
	}
	
	public void ShowBottomPanel() {
		
		if (null != Mainmenu.bottomPanel) {
			Vector3 target = Mainmenu.bottomPanel.transform.localPosition + new Vector3(0, 155, 0);
		 	HWTransform.transformPosition(Mainmenu.bottomPanel.gameObject, 0.5f, target, UITweener.Style.Once, UITweener.Method.Linear, null, null);
		
	 	}		
		
	}
	// Use this for initialization
	void Start () {		
		badge.BadgeNum = 0;
	}
	
	void OnSafeClick(){
		if (!enable) return;
		
			switch (menuType) {
			case MenuType.Zhanchang:
				// This tab counts any title ending in the section name as already open; the other
				// tabs need an exact match.
				if (Mainmenu.menuNav.Title.EndsWith("战场")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectZhanchang();
				break;
			case MenuType.Shenxian:
				if (Mainmenu.menuNav.Title.Equals("神仙")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectShenxian();
				break;
			case MenuType.Qiuxian:
				if (Mainmenu.menuNav.Title.Equals("求仙")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectQiuxian();
				break;
			case MenuType.Shangcheng:
				if (Mainmenu.menuNav.Title.Equals("商城")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectShangcheng();
				break;
			case MenuType.Haoyou:
				if (Mainmenu.menuNav.Title.Equals("好友")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectHaoyou();
				break;
			case MenuType.Qita:
				if (Mainmenu.menuNav.Title.Equals("其他")) return;
				Mainmenu.menuNav.ShowAct(false);
				Mainmenu.SelectQita();
				break;
			}
		
	}
	
	private bool enable = true;
	public bool Enable {
		get {
			return enable;
		}
		set {
			enable = value;
			UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0, imax = widgets.Length; i < imax; ++i) {
				UIWidget w = widgets[i];
				// A badge with a count of zero or less keeps its own alpha, so dimming or
				// restoring the tab does not reveal it. This needs badge assigned.
				if ((w == badge.backgroundSprite || w == badge.numLabel) && badge.BadgeNum <= 0) {
					continue;
				}
				if (enable) {
					w.alpha = 1;
				}
				else {
					w.alpha = 0.7f;
				}
			}
		}
	}
	
	private float alpha = 1;
	public float Alpha {
		get {
			return alpha;
		}
		set {
			alpha = value;
			// Unlike Enable, this also sets the badge widgets.
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
			for (int i = 0, imax = widgets.Length; i < imax; ++i) {
				UIWidget w = widgets[i];
				w.alpha = alpha;
			}
		}
	}
	
	public enum MenuType {
		Default, Zhanchang, Shenxian, Qiuxian, Shangcheng, Haoyou, Qita
	}
}
