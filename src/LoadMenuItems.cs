/*
 * At start, fills a grid with five copies of menuItem, each placed 120 units below the last (y 0
 * down to -480). Each copy is named from a fixed prefix plus its index, labelled with that name,
 * and tied to the draggable panel when it has drag contents.
 */
using UnityEngine;

public class LoadMenuItems : MonoBehaviour {
	public GameObject menuItem;
	public GameObject parent;
	public UIDraggablePanel draggablePanel;
	
	// Use this for initialization
	void Start () {		
		UIGrid grid = parent.GetComponent<UIGrid>();
		
    	for (int i = 0; i < 5; ++i) 
    	{
      		GameObject go = (GameObject)Instantiate(menuItem);
     		go.transform.parent = parent.transform;
      		Transform t = go.transform;
     		t.localPosition = new Vector3(0, -120 * i , 0);
      		t.localScale = new Vector3(1, 1, 1);
			string prefix = "龟仙人板板";
      		t.name = prefix + i;
		
	  		UILabel label = t.GetComponentInChildren<UILabel>();
	  		label.text = t.name;
		
			UIDragPanelContents dragPanelContents = go.GetComponent<UIDragPanelContents>();
			if(null!=dragPanelContents){
				dragPanelContents.draggablePanel = draggablePanel;
			}
	  		grid.repositionNow = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
