/*
 * A stage entry that also carries a reward type, reward title, time-difference value and its
 * substages. Both constructors read the same '|' layout, with an optional eleventh flag field. The
 * dictionary form takes that string from 'str', builds a Substage from each string in 'substages'
 * and gives each one the catalog's flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageCatalog : Stage {
	
	/// <summary>
	/// Initialized here so Substages is never null, even when none arrive.
	/// </summary>
	private IList<Substage> substages = new List<Substage>();
	
	//Gets the substages.
	public IList<Substage> Substages {
		get {
			return substages;
		}
	}
	
	private StageRewardType rewardType;
	//Gets the type of the reward.
	public StageRewardType RewardType {
		get {
			return rewardType;
		}
	}
	
	//Gets the reward title.
	public string RewardTitle {
		get {
			return rewardTitle;
		}
	}
	
	private string rewardTitle;
	private int timeDiff;

	public int TimeDiff {
		get {
			return timeDiff;
		}
	}
	
	/// <summary>
	/// Fields in order: id, class name, type, reward type, ball type, timeDiff, clear, newer, bg,
	/// reward title, then an optional flag that stays 0 when absent. Null input leaves every field
	/// at its default.
	/// </summary>
	public StageCatalog(string stageStr) {
		if (stageStr == null) return;
		string[] strs = stageStr.Split('|');
		this.stageId = int.Parse(strs[0]);
		this.className = strs[1];
		this.type = (StageType)(int.Parse(strs[2]));
		this.rewardType = (StageRewardType)(int.Parse(strs[3]));
		this.ballType = (StageBallType)(int.Parse(strs[4]));
		this.timeDiff = int.Parse(strs[5]);
		this.clear = int.Parse(strs[6]) > 0;
		this.newer = int.Parse(strs[7]) > 0;
		this.bg = int.Parse(strs[8]);
		this.rewardTitle = strs[9];
		if (strs.Length > 10) {
			this.flag = (StageFlag)(int.Parse(strs[10]));
		}
		Debug.Log("flag=" + this.flag + "," + stageStr);
	}
	
	public StageCatalog(IDictionary stageDic) {
		string str = (string) stageDic["str"];
		// A null 'str' returns before 'substages' is read, so the list stays empty.
		if (str == null) return;
		string[] strs = str.Split('|');
		this.stageId = int.Parse(strs[0]);
		this.className = strs[1];
		this.type = (StageType)(int.Parse(strs[2]));
		this.rewardType = (StageRewardType)(int.Parse(strs[3]));
		this.ballType = (StageBallType)(int.Parse(strs[4]));
		this.timeDiff = int.Parse(strs[5]);
		this.clear = int.Parse(strs[6]) > 0;
		this.newer = int.Parse(strs[7]) > 0;
		this.bg = int.Parse(strs[8]);
		this.rewardTitle = strs[9];
		if (strs.Length > 10) {
			this.flag = (StageFlag)(int.Parse(strs[10]));
		}
		
		IList substageList = (IList) stageDic["substages"];
		if (substageList != null && substageList.Count > 0) {
			for (int i = 0; i < substageList.Count; i ++) {
				string substageStr = (string) substageList[i];
				Substage substage = new Substage(substageStr);
				// Copied after the catalog's own flag has been parsed, so each substage takes the
				// catalog's value.
				substage.Flag = Flag;
				this.substages.Add(substage);
			}
		}
	}
}
