/*
 * Draws one monster head with a background chosen by the class's rarity, or hides both sprites
 * when there is no monster.
 */
using UnityEngine;

public class UIBagSingleHead : MonoBehaviour 
{
	public UISprite m_HeadSprite;
	public UISprite m_BGSprite;
	
	public void SetMonster(Monster monster){
		SetMonsterClass(monster == null?null:monster.MonsterClass);
	}
	public void SetMonsterClass(MonsterClass monsterClass){
		if(null == monsterClass)
		{
			m_HeadSprite.alpha = 0f;
			m_BGSprite.alpha = 0f;
		}
		else
		{
			m_HeadSprite.alpha = 1f;
			m_HeadSprite.SetHead_MonsterClass(monsterClass);
			
			// Rarity maps to backgrounds like this: 0–2 use the plain background, 3–6 use
			// head_bg_N, and 7 reuses head_bg_6.
			int rare = (int)monsterClass.Rare;
			//Less Then Three will be normal
			
			m_BGSprite.alpha = 1f;
			if(rare > 2){
				if(rare == 7)//Shinka
					rare = 6;
				m_BGSprite.spriteName = "head_bg_" + rare;
			}else{
				m_BGSprite.spriteName = "head_bg";
			}
		}
	}	
}
