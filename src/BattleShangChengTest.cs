/*
 * Outside debug config the object destroys itself on wake; otherwise a click calls
 * ShangCheng.LoadInBattle(null).
 */
using UnityEngine;

public class BattleShangChengTest : MonoBehaviour
{
		// Use this for initialization
		void Awake ()
		{
				if (!Config.GlobalConfig.Debug) {
						Destroy (gameObject);
				}
		}
	
		void OnClick ()
		{
				ShangCheng.LoadInBattle(null);
		}
}
