/*
 * A single playable stage inside a catalog, adding a turn limit and a stamina cost to Stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Substage : Stage {

	private int totalTurn;

	private int staminaCost;

	/// <summary>
	/// The base constructor reads id, name, clear, newer and type; 'bg' and 'ball_type' are
	/// optional and keep their defaults when absent.
	/// </summary>
	public Substage(IDictionary substageDic) : base (substageDic) {
		this.totalTurn = (int) ((long) substageDic["total_turn"]);
		this.staminaCost = (int) ((long) substageDic["stamina_cost"]);
		if (substageDic.Contains("bg")) {

			this.bg = (int) ((long) substageDic["bg"]);
		}

		if (substageDic.Contains("ball_type")) {
			this.ballType = (StageBallType) ((int) ((long) substageDic["ball_type"]));
		}
	}

	/// <summary>
	/// Fields in order: id, class name, clear, newer, type, total turn, stamina cost, bg. The ball
	/// type is not in the string, and StageCatalog sets the flag afterwards.
	/// </summary>
	public Substage(string substageStr) {
		if (substageStr == null) return;
		string[] strs = substageStr.Split('|');
		this.stageId = int.Parse(strs[0]);
		this.className = strs[1];
		this.clear = int.Parse(strs[2]) > 0;
		this.newer = int.Parse(strs[3]) > 0;
		this.type = (StageType)(int.Parse(strs[4]));
		this.totalTurn = int.Parse(strs[5]);
		this.staminaCost = int.Parse(strs[6]);
		this.bg = int.Parse(strs[7]);
	}

	//Gets the total turn.
	public int TotalTurn {
		get {
			return totalTurn;
		}
	}

	//Gets the stamina cost.
	public int StaminaCost {
		get {
			return staminaCost;
		}
	}
}
