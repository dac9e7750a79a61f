/*
 * Builds one turn's enemies from the JSON list under position_holder.position_instances, making
 * one BattleMonster per entry and filling it through UpdateWIthStageMonsterDic.
 */
using System.Collections;
using UnityEngine;
public class BattleTurn {
	private BattleMonster[] _battleMonsters;
	
	public BattleTurn(IDictionary jsonDic) {
		
		IDictionary dic = (IDictionary)jsonDic["position_holder"];
		IList positionInstances = (IList)dic["position_instances"];
		int count = positionInstances.Count;
		 _battleMonsters = new BattleMonster[count];
		int dropMonsterNum = 0;
		for (int i = 0; i < count; i++) {
			IDictionary dicMonster = (IDictionary)positionInstances[i];
			_battleMonsters[i] = new BattleMonster();
			_battleMonsters[i].UpdateWIthStageMonsterDic(dicMonster);
			_battleMonsters[i].MonsterClass.See();
			// Index records the entry's position in position_instances.
			_battleMonsters[i].Index = i;
			if (_battleMonsters[i].DropClassId > 0) {
				dropMonsterNum++;
			}
		}
	}

	public BattleMonster[] BattleMonsters {
		get {
			return _battleMonsters;
		}
	}

}
