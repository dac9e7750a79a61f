/*
 * Fills one table row of five head slots from a monster list. When hasRemove is set, the first
 * slot of row 0 becomes a remove button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHeadTableItem : HWTableItem {
	public UISingleHead[] m_SingleHead = new UISingleHead[5];

	public void SetMonstersAtTableIndex(IList<Item> monsters, int itemIndex, bool hasRemove)
    {
		int monstersCount = monsters.Count - 1;
		// With hasRemove, indexes shift back one: row 0 covers -1..3, so slot 0 gets SetRemove,
		// and row 1 covers 4..8. Slots past the list show empty while the index is below BagSize,
		// and nothing beyond it.
		int startIndex = hasRemove ? (itemIndex * 5) - 1 : itemIndex * 5;
		for(int i = 0; i < 5; i++) {
			int index = startIndex + i;
			if(index > monstersCount){
				bool remove = hasRemove ? (index + 1 > LoginUser.Instance.BagSize) : index >= LoginUser.Instance.BagSize;
				if(remove){
					m_SingleHead[i].SetNothing();
				}else{
					m_SingleHead[i].SetEmpty();
				}
			}else if(index < 0){
				m_SingleHead[i].SetRemove();
			}else{
                m_SingleHead[i].SetMonster((Monster)monsters[index]);
			}
		}
	}
}
