/*
 * Shows a short card for one monster with select, detail and cancel buttons; briefType decides the
 * button layout and what the select button does. Setting CurMonster fills the card. On enable,
 * certain beginner-guide steps advance, depending on the brief type.
 */
using UnityEngine;
using System.Collections;
public class UIBrief : RequestBehaviour {
	
	public Monster curMonster;
	public UILabel nameLabel;
	public UIStarts starsPanel;
	public UIMonsterBrief monsterBrief;
	public UILabel priceLabel;
	// specifical for Brief mark
	public UISelectButton selectButton;
	public UISelectButton detailButton;
	public UISelectButton cancelButton;
	
	
	/// <summary>
	/// The team slot that the Formation select writes into.
	/// </summary>
	public int selectIndex = -1;
	
	public BriefType briefType = BriefType.Formation;
	
	public enum BriefType{
		Formation,Composite,Aid,Reincarnation ,Bag
	}
	
	void Awake(){
	}
	
	/// <summary>
	/// Each brief type advances the beginner guide only from its own listed steps.
	/// </summary>
	void OnEnable(){
		Debug.Log("briefType = " + briefType);
		if(briefType == BriefType.Aid)
		{
			if(!HWBeginnerGuide.IsGuideEnd())
			{
				UIShelterTools.hideShelter();
				if( (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnFight_SelectSubStage)||
				   (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_SelectSubStage) ||
				   (HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnKill_SelectSubStage) ||
					(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposit_SelectSubStage)||
					(HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnSkill_SelectSubStage) )
				{
					// goto next guide
					HWBeginnerGuide.Next();
					UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
			
				}
			}
		}
		else if(briefType == BriefType.Formation)
		{
			if(!HWBeginnerGuide.IsGuideEnd())
			{
				UIShelterTools.hideShelter();
				if( HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnTeam_SelectEmptySlot)
				{
					// goto next guide
					HWBeginnerGuide.Next();
					UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
			
				}
			}
		}
		else if(briefType == BriefType.Composite)
		{
			if(!HWBeginnerGuide.IsGuideEnd())
			{
				UIShelterTools.hideShelter();
				if( HWBeginnerGuide.GetCurrentStep() == GuideStep.LearnComposite_SelectEmptySlot)
				{
					// goto next guide
					HWBeginnerGuide.Next();
					UIShelterTools.ShowShelterWithStep(HWBeginnerGuide.GetCurrentStep());
			
				}
			}
		}
	}
	
	public Monster CurMonster{
		get{return curMonster;}
		set{
			curMonster = value;
			LoadMonsterInfo(curMonster);
		}
	}
		
	/// <summary>
	/// A null monster logs an error and returns, leaving the card showing the previous monster.
	/// </summary>
	void LoadMonsterInfo(Monster monster){
		if(monster == null)
		{
			Debug.LogError("monster is null");
			return;
		}
		if(null != selectButton)
			selectButton.monster = monster;
		if(null != detailButton)
			detailButton.monster = monster;
		if(null != cancelButton)
			cancelButton.monster = monster;
		
		nameLabel.text = monster.MonsterClass.ClassName;
		monsterBrief.CurMonster = monster;		
		starsPanel.Rare = monster.MonsterClass.Rare;
		// Bag mode turns the select button into a favourite toggle, shows the price and moves the
		// buttons lower to leave room for the price line.
		if(briefType == BriefType.Bag){
			if(curMonster.Fav){
				selectButton.titleLabel.text = "移除收藏";
			}else{
				selectButton.titleLabel.text = "加入收藏";
			}
			selectButton.transform.localPosition = new Vector3(0f,-90f,0f);
			detailButton.transform.localPosition = new Vector3(0f,-180f,0f);
			cancelButton.transform.localPosition = new Vector3(0f,-270f,0f);
			priceLabel.text = "售价：" + curMonster.Price;
		}else{
			selectButton.titleLabel.text = "确定";
			selectButton.transform.localPosition = new Vector3(0f,-60f,0f);
			detailButton.transform.localPosition = new Vector3(0f,-150f,0f);
			cancelButton.transform.localPosition = new Vector3(0f,-240f,0f);
			priceLabel.text = string.Empty;
		}
	}
		
	/// <summary>
	/// Sends the monster's current Fav value, so it has to run after the flag is flipped.
	/// </summary>
	public IEnumerator SetMonsterFav(){
		return SelrirexClient.Instance.SendRequest(
				MonsterFavoriteRequest.Request(LoginUser.Instance,curMonster.MonsterId,curMonster.Fav)
				,null);	
	}
	
	public void SelectMonster(){
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		LoginUser user = LoginUser.Instance;
		switch(briefType){
		case BriefType.Bag:
			// The flag is flipped before the coroutine starts, so the request carries the new
			// value; the coroutine is started by name, so renaming SetMonsterFav breaks it.
			curMonster.Fav = !curMonster.Fav;
			StartCoroutine("SetMonsterFav");
			mainMenu.Pop();
			break;
		case BriefType.Formation:
			Team team = user.Team;
			team.SetMemberInTeam(mainMenu.uiBag.TeamIndex,selectIndex,CurMonster==null?0:CurMonster.MonsterId);
			user.Bag.Resort();
			// One extra stack entry is removed before the pop, so that entry is closed together
			// with this brief.
			mainMenu.RemoveFromStackAtTopWithCount(1);
			mainMenu.Pop();
			break;
		case BriefType.Composite:
			gameObject.SetActiveRecursively(false);
			// The brief deactivates itself and drops its own stack entry before popping.
			mainMenu.mStack.RemoveAt(mainMenu.mStack.Count-1);
			mainMenu.Pop();
			break;
		case BriefType.Aid:
			mainMenu.ShowPrefight(curMonster);
			break;
		case BriefType.Reincarnation:
			mainMenu.SelectReincarnationTarget(curMonster);
			break;
		}
	}
	
	public void ShowDetail(){
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.ShowDetail(CurMonster);
	}
	
	public void Cancel(){
		MainMenu mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
		mainMenu.Pop();
	}
}
