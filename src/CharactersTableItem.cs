/*
 * Fills one table row of five heads from a flat monster array by row index, and empties the slots
 * past the end of the array.
 */
using UnityEngine;

//资料栏 所有英雄的任意一行
public class CharactersTableItem : HWTableItem {

	public CharactersSingleHead[] m_SingleHead = new CharactersSingleHead[5];
	
	
	public void SetMonsterClasses(MonsterClass[] monsterClasses, int itemIndex)
	{
		int length = monsterClasses.Length - 1;
		// Row 2 of a 12-monster array covers indices 10 to 14. Indices 10 and 11 are filled and 12
		// to 14 are set empty, since the last index is 11.
		int baseIndex = itemIndex * 5;
		for(int i = 0 ; i < 5 ; i ++)
		{
			int index = baseIndex + i;
			if(index > length)
			{
				m_SingleHead[i].SetEmpty();
			}
			else
			{
				m_SingleHead[i].SetMonsterClass(monsterClasses[index]);
			}
		}
	}
}
