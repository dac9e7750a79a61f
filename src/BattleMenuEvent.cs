/*
 * Runs the assigned delegate, if any, when this object receives OnSafeClick.
 */
using UnityEngine;

public class BattleMenuEvent : MonoBehaviour {
	
	public VoidFuncPointer m_Event;
	
	void OnSafeClick(){
		if(m_Event != null){
			m_Event();
		}
	}
	
}
