/*
 * Shows the target monster's EXP progress: EXP within the current rank, EXP still needed, a
 * progress slider, TotalRestExp and a brief card. A long press opens the full detail view.
 */
using UnityEngine;

public class UIMonsterPanel : MonoBehaviour
{
    public Monster curMonster;
    public Monster CurMonster
    {
        get
        {
            return curMonster;
        }
        set
        {
            curMonster = value;
            LoadMonsterInfo(curMonster);
        }
    }
    public UILabel curexpLabel;
    public UILabel upexpLabel;
    public UISlider expSlider;
    public UIMonsterBrief monsterBrief;

    public UILabel coinLabel;
    
    public UILabel coinLabelDescription;
    
    public UILabel maxExpLabel; 

    private void LoadMonsterInfo(Monster monster)
    {
        if (monster == null)
        {
            Debug.LogError("monster is null");
            return;
        }
        curexpLabel.text = string.Empty + monster.CurrentRankExp;
        // Remaining EXP to the next rank; for example, 300 of 1200 shows 900, and the slider gets
        // 300 / 1200 = 0.25.
        upexpLabel.text = string.Empty + (monster.CurrentRankUpExp - monster.CurrentRankExp);
        expSlider.sliderValue = (float)monster.CurrentRankExp / (float)monster.CurrentRankUpExp;
        monsterBrief.CurMonster = monster;

		maxExpLabel.text = string.Empty + monster.TotalRestExp; 
    }
	
	
	void OnLongPress(){
		if(curMonster != null){
			HWButtton.PlayClickSound();
			MainMenu.Shared.ShowDetail(curMonster);
		}
	}
	
	
   
}
