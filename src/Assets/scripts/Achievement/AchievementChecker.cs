/*
 * Base for achievement checks that latch: once CheckCompleted succeeds, a PlayerPrefs flag keeps
 * IsCompleted true without checking again.
 */
using UnityEngine;

public abstract class AchievementChecker :AchievementDefine
{
	public abstract string AchievementId { get; }

	protected abstract bool CheckCompleted();

	public bool IsCompleted()
	{
		// A stored flag wins, so later changes in the data cannot revoke the achievement; only
		// TurnOffToLocal clears it.
		if( LoadFromLocal() ) return true;

		bool completed = CheckCompleted();
		if(completed)
		{
			TurnOnToLocal();
		}
		return completed;
	}

	public string LocalKey{
		get{
			// For example, "Achievement_ACHIEVEMENT_ID_PARTS_010".
			return "Achievement_"+AchievementId;
		}
	}
	
	public void TurnOnToLocal()
	{
		if(PlayerPrefs.GetInt(LocalKey,0)==0)
		{
			PlayerPrefs.SetInt(LocalKey,1);
			PlayerPrefs.Save();
		}
	}

	public void TurnOffToLocal()
	{
		if(PlayerPrefs.GetInt(LocalKey,0)==1)
		{
			PlayerPrefs.SetInt(LocalKey,0);
			PlayerPrefs.Save();
		}
	}

	public bool LoadFromLocal()
	{
		if(PlayerPrefs.GetInt(LocalKey,0)==0) return false;
		return true;
	}
}
