/*
 * Holds the turns of one battle, built from a parsed JSON list in which each element is one turn's
 * dictionary. The battle id and substage are set by callers after construction.
 */
using System.Collections;
using System.Collections.Generic;

public class BattleField {
	private BattleTurn[] turns;
	private Substage substage;
	private int battleId;
	
	public BattleField(IList jsonDic) {

		// A null or empty list leaves turns null, so Turns then returns null.
		if (jsonDic == null || jsonDic.Count == 0) {
			return;
		}

		turns = new BattleTurn[jsonDic.Count];
		for (int i = 0, m = jsonDic.Count; i < m; i++) {
			IDictionary dic = (IDictionary)jsonDic[i];
			turns[i] = new BattleTurn(dic);
		}
	}
	
	public BattleTurn[] Turns {
		get {
			return turns;
		}
	}

	/// <summary>
	/// Scans the turns in order, and each turn's monsters in order, and returns the first monster
	/// whose MonsterId matches, or null if none does.
	/// </summary>
	public BattleMonster GetBattleMonster(int monsterId) {
		for (int i = 0; i < turns.Length; i++) {
			BattleTurn turn = turns[i];
			for (int j = 0; j < turn.BattleMonsters.Length; j++) {
				BattleMonster battleMonster = turn.BattleMonsters[j];
				if (battleMonster.MonsterId == monsterId) {
					return battleMonster;
				}
			}
		}
		return null;
	}
	
	public int BattleId {
		get {
			return battleId;
		}
		set {
			battleId = value;
		}
	}

	
	public Substage Substage {
		get {
			return substage;
		}
		set {
			substage = value;
		}
	}
}
