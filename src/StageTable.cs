/*
 * Keeps StageCatalog entries in the inherited items list, rebuilds them from the 'user_stages'
 * array, and answers queries by stage type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageTable : ListDataTable {
	
	public StageTable () {
	}

	public IList<StageCatalog> GetStageCatalogs(StageType type) {
		IList<StageCatalog> stageCatalogs = new List<StageCatalog>();
		// Each item is cast to StageCatalog, so any other item type in the list makes the loop
		// throw.
		foreach (StageCatalog stageCatalog in items) {
			if (type == stageCatalog.Type) {
				stageCatalogs.Add(stageCatalog);
			}
		}
		return stageCatalogs;
	}
	
	/// <summary>
	/// Counts catalogs of the given type whose Newer flag is set, and gives 0 when there are none.
	/// </summary>
	public int GetStageCatalogsNewNum(StageType type) {
		IList<StageCatalog> stageCatalogs = GetStageCatalogs (type);
		int stageCatalogsNew = 0;
		foreach (StageCatalog stageCatalog in stageCatalogs) {
			if (stageCatalog.Newer) {
				stageCatalogsNew ++;
			}
		}
		return stageCatalogsNew;
	}
	
	public override void UpdateWithDictionary (IDictionary json) {
		base.UpdateWithDictionary (json);

		IList stageList = (IList) json["user_stages"];
		// A missing or empty 'user_stages' keeps the current items instead of clearing them.
		if (stageList == null || stageList.Count == 0) return;
		items.Clear();
		for (int i = 0, iMax = stageList.Count; i < iMax; i ++) {
			IDictionary stageDic = (IDictionary) stageList[i];
			StageCatalog stageCatalog = new StageCatalog(stageDic);
			items.Add(stageCatalog);
		}
	}

	public void parse (IDictionary stageTableDic) {
	}
}
