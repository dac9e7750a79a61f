using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base stage data. newer is declared in Item; Flag is settable so a catalog can pass its flag to
/// its substages.
/// </summary>
public class Stage : Item {

	protected int stageId;

	protected StageType type;

	protected StageBallType ballType;

	protected bool clear;

	protected string className;

	protected int bg;

	//Gets the background.
	public int Bg {
		get {
			return bg;
		}
	}

	protected StageFlag flag;
	public StageFlag Flag {
		get {
			return flag;
		}
		set {
			flag = value;
		}
	}

	public Stage () {
	}

	/// <summary>
	/// JSON integers are boxed longs; clear and newer are true for any positive value.
	/// </summary>
	public Stage (IDictionary stageDic) {
		this.stageId = (int) ((long) stageDic["stage_id"]);
		this.className = (string) stageDic["class_name"];
		int clearInt = (int) ((long) stageDic["clear"]);
		this.clear = clearInt > 0 ? true : false;
		int newerInt = (int) ((long) stageDic["newer"]);
		this.newer = newerInt > 0 ? true : false;

		int typeInt = (int) ((long) stageDic["type"]);
		this.type = (StageType) typeInt;
	}

	//Gets the stage identifier.
	public int StageId {
		get {
			return stageId;
		}
	}

	//Gets the stage type.
	public StageType Type {
		get {
			return type;
		}
	}

	//Gets the ball type.
	public StageBallType BallType {
		get {
			return ballType;
		}
	}

	//Gets the name of the class.
	public string ClassName {
		get {
			return className;
		}
	}

	//Gets a value indicating whether this <see cref="Stage"/> is clear.
	public bool Clear {
		get {
			return clear;
		}
		set {
			clear = value;
		}
	}
}
