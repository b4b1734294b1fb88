using UnityEngine;
using System.Collections.Generic;

public class StageStarLogic {
	
	public const int STAR3_REQUIRED_NUM = 1;  //Required Getting Parts Num
	public const float STAR3_REQUIRED_HP = 0.5f; //50% in Average
	
	private static StageStarLogic logic;
	
	private List<float> remHpPerFight;

	private int continuNumStage;//Continue Num in all stage fight
	private int wonNumStage;    //Fight Won Num In All Fight
	private int lostNumStage;   //Fight Lost Num In All Fight


	public StageStarLogic()
	{
	}
	
	public static StageStarLogic getInstance(){
		if(logic == null){
			logic = new StageStarLogic ();
		}
		
		return logic;
	}
	
	// Called When Starting New Stage
	public void init(){
		remHpPerFight = new List<float>();
		continuNumStage = 0;
		wonNumStage = 0;
		lostNumStage = 0;
	}
	
	// Called When Owned Fight Won
	public void setFightWonResult(){
		float remHp = (float)EL_Singleton<GameSystem>.GetInstance().myPlayer.GetHp()/EL_Singleton<GameSystem>.GetInstance().myPlayer.GetMaxHp();
		remHpPerFight.Add(remHp);
		wonNumStage++;
	}
	
	//Called When Owned Fight Lost
	public void setFightLostResult(){
		remHpPerFight.Add(0);
		lostNumStage++;
	}

	//Called When Continue
	public void setContinueResult(){
		continuNumStage++;
	}

	
	//Star Calculation.
	//Top ==3Star,
	//2nd ==2Star,
	//others 1star
	public int getStar(){
		if(EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) == 0){
			return stage1StarCalculation();
		}
		
		int percectWinNum = 0;
		float averageRemHp = 0;
		//Check the 3star Requirement.

		int totalBattle=GameData.TOTAL_BATTLES * EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum();
		
		int totalCount = remHpPerFight.Count;
		foreach(float remHp in remHpPerFight){
			if(remHp == 1){
				percectWinNum ++;
			}
			averageRemHp += remHp;
		}
		
		float averageRemHpVal = averageRemHp / totalCount;
		if(totalBattle == totalCount && percectWinNum >= STAR3_REQUIRED_NUM 	
		   && averageRemHpVal >= STAR3_REQUIRED_HP && continuNumStage == 0){
			//3star: Winning all battles. No Continue. And Remainng HP	is more than 50%
			return 3;
			
		}else if(continuNumStage == 0){
			//2star: No Continue(Remaining HP is lower than 50%)
			return 2;
		}else {
			//if there is Continue num.
			//1star;
			return 1;
		}
		
	}
	
	
	//Star Calculation when stage One clear
	private int stage1StarCalculation(){
		int percectWinNum = 0;
		float averageRemHp = 0;
		
		int totalBattle = EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum();
		int totalCount = remHpPerFight.Count;
		foreach(float remHp in remHpPerFight){
			if(remHp == 1){
				percectWinNum ++;
			}
			averageRemHp += remHp;
		}
		
		float averageRemHpVal = averageRemHp / totalCount;

		if(totalBattle == totalCount && averageRemHpVal >= STAR3_REQUIRED_HP && continuNumStage == 0){
			//3star: Winning all battles. No Continue. And Remainng HP	is more than 50%
			return 3;
		}else if(continuNumStage == 0){
			return 2;
		}else {
			//if there is Continue num.
			//1star;
			return 1;
		}
		
	}
	
	
}
