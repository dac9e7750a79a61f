/*
 * Accumulates the results of clearing groups of blocks, keyed by element. Each EraseData added is
 * stored and folded into a 7-by-3 table holding, per element, a damage-rate sum, a count of erased
 * groups, and a flag set by any group of five or more. ResetForStartErace clears both before the
 * next round.
 */
using System.Collections;
using System.Collections.Generic;

public class EraseMatrix {
	private IList<EraseData> eraseDataList = new List<EraseData>();
	private int[,] eraseComboNum = new int[7,3];
	

	public EraseMatrix() {
	}

	public void Add(EraseData eraseData) {
		eraseDataList.Add(eraseData);
		AddEraseNum(eraseData.Ep, eraseData.Num, eraseData.EnhanceNum);
	}

	public void ResetForStartErace() {
		eraseDataList.Clear();
		for (int i = 0; i < eraseComboNum.GetLongLength(0); i++) {
			eraseComboNum[i, 0] = 0;
			eraseComboNum[i, 1] = 0;
			eraseComboNum[i, 2] = 0;
		}
	}

	/// <summary>
	/// Groups under three are logged and ignored, though Add has already stored them in
	/// eraseDataList. The rate is 100 plus 25 for each block beyond three, scaled by 6% per
	/// enhanced block and rounded; five blocks with two enhanced give 150 * 1.12 = 168.
	/// </summary>
	private void AddEraseNum(ElementProperty ep, int num, int enhancenum) {
		if (num < 3) {
			UnityEngine.Debug.LogError(ep + " erase " + num + ", but minum is 3.");
			return;
		}
		int index = GetIndexByEp(ep);
		float damageRate = 100+(num-3)*25;
		int enLevelVal = 6;
		if(enhancenum>0){
			damageRate *= (100f+enhancenum*enLevelVal)/100f;
		}
		eraseComboNum[index, 0] += (int)(damageRate+0.5);
		eraseComboNum[index, 1] += 1;
		if (num >= 5)
		{
			//判定为AOE的条件
			eraseComboNum[index, 2] = 1;
		}
	}

	public bool IsAOE(ElementProperty ep)
	{
		int index = GetIndexByEp(ep);
		return eraseComboNum[index, 2] >0 ;
	}


	
	public int GetEraseNum(ElementProperty ep) {
		int index = GetIndexByEp(ep);
		return eraseComboNum[index, 0];
	}

	private int GetComboNum(ElementProperty ep) {
		int index = GetIndexByEp(ep);
		return eraseComboNum[index, 1];
	}

	/// <summary>
	/// Total erased groups across all seven elements.
	/// </summary>
	public int GetComboNum() {
		int count = 0;

		for (int i = 0; i < eraseComboNum.GetLongLength(0); i++) {
			count += eraseComboNum[i, 1];
		}
		return count;
	}

	/// <summary>
	/// Any other element returns -1, and indexing the table with -1 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private int GetIndexByEp(ElementProperty ep) {
		if (ep == ElementProperty.Fire) {
			return 0;
		} else if (ep == ElementProperty.Wood) {
			return 1;
		} else if (ep == ElementProperty.Water) {
			return 2;
		} else if (ep == ElementProperty.Lighting) {
			return 3;
		} else if (ep == ElementProperty.Darkness) {
			return 4;
		} else if (ep == ElementProperty.Peach) {
			return 5;
		} else if (ep == ElementProperty.InvalidBlock) {
			return 6;
		}
		return -1;
	}

}

public class EraseData {
	private ElementProperty ep;
	private int num;
	private int enhancenum;

	public EraseData(ElementProperty ep, int num, int enhancenum) {
		this.ep = ep;
		this.num = num;
		this.enhancenum = enhancenum;
	}

	public ElementProperty Ep {
		get {
			return ep;
		}
	}

	public int Num {
		get {
			return num;
		}
	}

	public int EnhanceNum {
		get {
			return enhancenum;
		}
	}
}
