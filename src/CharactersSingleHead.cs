/*
 * Shows one monster head in the characters table and opens the details card when clicked.
 * SetMonsterClass picks the look from the monster's have-status: full for owned, faded for seen,
 * and a placeholder head for anything else. Update sets the background alpha to the shared flare
 * value from MainMenu each frame. This runs only while a monster is kept, and seen monsters get
 * half that value.
 */
using UnityEngine;

public class CharactersSingleHead : HWTableItem {
	
	public UISprite m_BackGroud;
	
	public UISprite m_BackGroudStatic;
	
	public UILabel m_Bottom;
	
	
	//人物头像
	public UISprite m_Head;
	
	MonsterClass m_MonsterClass;
	
	
	void OnSafeClick()
	{
		// The click sound plays even on an empty or unknown slot; only the details card needs a
		// kept monster.
		HWButtton.PlayClickSound();
		if(m_MonsterClass != null)
		{
			CharacterDetailsTool.ShowMonster(m_MonsterClass);
		}
	}
	
	/// <summary>
	/// A long press does the same as a click.
	/// </summary>
	void OnLongPress()
	{
		OnSafeClick();
	}
	
	//展示怪的图片
	public void SetMonsterClass(MonsterClass monsterClass)
	{
		/*
		 * 已经抽到的， 正常显示
		 * */
		if(monsterClass.HaveStatus == MonsterClassHaveStatus.Have)
		{
			m_MonsterClass = monsterClass;
			m_BackGroudStatic.alpha = 1;
			m_BackGroud.spriteName = "head_bg_" + (int)(monsterClass.Rare);
			m_Bottom.text = "No." + monsterClass.ClassId;
			m_Bottom.alpha = 1;
			
			m_Head.alpha = 1;
			
			HWExtendMethos.SetHead_MonsterClass(m_Head, monsterClass);
			
		}
		else if(monsterClass.HaveStatus == MonsterClassHaveStatus.Seen)
		{
			m_MonsterClass = monsterClass;
			// Seen monsters draw the static background and head at 0.486 alpha, about half.
			m_BackGroudStatic.alpha = 0.486f;
			m_BackGroud.spriteName = "head_bg_" + (int)(monsterClass.Rare);
			m_Bottom.text = "No." + monsterClass.ClassId;
			m_Bottom.alpha = 1;
			
			m_Head.alpha = 0.486f;
			
			HWExtendMethos.SetHead_MonsterClass(m_Head, monsterClass);
		}
		else
		{
			// Unknown monsters keep no MonsterClass, so clicks open nothing and Update leaves the
			// background alpha as set.
			m_MonsterClass = null;
			m_BackGroudStatic.alpha = 0;
			m_BackGroud.spriteName = "head_bg_" + (int)(monsterClass.Rare);
			m_Bottom.text = "No." + monsterClass.ClassId;
			m_Bottom.alpha = 1;
			
			m_Head.alpha = 1;
			HWExtendMethos.SetHead_Unknown(m_Head);
		}
		
		m_Head.MakePixelPerfect();
		m_BackGroud.MakePixelPerfect();
		
	}
	
	public void SetEmpty()
	{
		m_MonsterClass = null;
		m_Head.alpha = 0;
		// An empty slot hides all four sprites and labels by setting their alpha to 0.
		m_BackGroud.alpha = 0;
		m_BackGroudStatic.alpha = 0;
		m_Bottom.alpha = 0;
	}
	
	void Update()
	{
		if(m_MonsterClass != null)
		{
			
			float fAlpha = MainMenu.HeadBgFlareAlpha;
			
			//只有资料栏的移动平台需要调整中间借鉴图片的alpha， 其他则运用正常数值
			if(m_MonsterClass.HaveStatus == MonsterClassHaveStatus.Seen)
			{	
				// For seen monsters the flare alpha is halved. With a flare of 0.8 the background
				// gets 0.4.
				fAlpha *= 0.5f;
			}
			
			m_BackGroud.alpha = fAlpha;
		}
	
		
	}
	
	
}
