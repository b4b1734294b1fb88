/*
 * Serializable stage definition plus per-stage progress: a play status of IS_CLOSE, IS_OPEN or
 * IS_PLAYED, a cleared flag, and a best star count. getBossId returns the first set boss id in a
 * fixed order.
 */
using System;

[Serializable]
public class StageData
{
	public const int IS_CLOSE = 0;
	public const int IS_OPEN = 1;
	public const int IS_PLAYED = 2;

	public	string	stage_id;
	public	int		difficulty;
	public	int		battlenum;
	public	int		requiredcoin;
	public	string	enemy_encounter;
	public	string	boss_id;
	public	string	bossMid_id;
	public	string	bossBig_id;
	public	string	specialparts;
	public	int		rewardcoin;
	public	string	reward_1;
	public	string	reward_2;
	public	string	reward_3;

	int playStatus = IS_CLOSE;
	bool isCleared = false;
	int starNum = 0;
	
	public StageData()
	{
	}
	
	public void setStarNum (int newStarNum){
		// Keeps only the best result: with 2 stored, 1 is ignored and 3 replaces it.
		if(newStarNum > starNum){
			starNum = newStarNum;
		}
	}
	
	public int getStarNum(){
		return starNum;
	}
	
	public int getPlayStatus ()
	{
		return playStatus;
	}

	public void setPlayStatus (int status)
	{
		playStatus = status;
	}

	public bool IsCleared ()
	{
		return isCleared;
	}

	public void SetCleared (bool clear)
	{
		isCleared = clear;
	}
	
	public string getBossId()
	{
		if(boss_id != null && boss_id != "0" && boss_id != string.Empty){
			return boss_id;
		}
		
		if(bossMid_id != null && bossMid_id != "0" && bossMid_id != string.Empty){
			return bossMid_id;
		}

		// Reached when neither earlier id is set, so bossBig_id is returned as is, even when it is
		// null, empty or "0".
		return bossBig_id;
	}
}
