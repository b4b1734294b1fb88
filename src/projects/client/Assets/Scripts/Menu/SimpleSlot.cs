/*
 * Models a three-reel slot whose outcome is fixed before any reel moves. The constructor sets
 * every reel to Coin and draws one reward from a roll of 0–99, using odds picked by the static
 * CurrentMode. Callers step the reels with Run and check IsHit until each reel shows Reward.
 * CurrentMode is read only at construction.
 */
using System;
using UnityEngine;

public class SimpleSlot
{
	private const int ItemNum = 4 ;
	
	public enum ItemTypeInfo
	{
		Coin,
		Boost,
		Drop,
		BP
	} ;
	
	public enum ModeInfo
	{
		BattleAfter,
		MainSlot
	} ;
	public static ModeInfo	CurrentMode = ModeInfo.BattleAfter ;
	
	public ItemTypeInfo[]	Slot	= new ItemTypeInfo[3] ;
	public ItemTypeInfo		Reward	= ItemTypeInfo.BP ;
	
	public SimpleSlot()
	{
		Init() ;
	}
	
	public void Init()
	{
		Slot[0] = ItemTypeInfo.Coin ;
		Slot[1] = ItemTypeInfo.Coin ;
		Slot[2] = ItemTypeInfo.Coin ;
		
		Ratio ratio = new RatioMainSlot() ;
		if(CurrentMode == ModeInfo.BattleAfter) {
			ratio = new RatioAfterBattle() ;
		}
		
		// After battle, rolls map as 0 to Drop, 1–16 to Boost, 17–32 to Coin and 33–99 to BP. For
		// the main slot they map as 0–1 to Drop, 2–14 to Boost and 15–99 to Coin, so BP is never
		// drawn there.
		int r = cRandom.Next(100) ;
		
		Debug.Log("r = cRandom.Next (100); = " + r) ;
		ratio.dump();
		
		// 全て抽選する
		if(r >= ratio.DropStart && r <= ratio.DropEnd) {
			Reward = ItemTypeInfo.Drop ;
		}
		else if(r >= ratio.BoostStart && r <= ratio.BoostEnd) {
			Reward = ItemTypeInfo.Boost ;
		}
		else if(r >= ratio.CoinStart && r <= ratio.CoinEnd) {
			Reward = ItemTypeInfo.Coin ;
		}
		else {
			Reward = ItemTypeInfo.BP ;
		}
	}
	
	public void Run(bool set0, bool set1, bool set2)
	{
		if(set0) {
			IncrementItem(0) ;
		}
		
		if(set1) {
			IncrementItem(1) ;
		}
		
		if(set2) {
			IncrementItem(2) ;
		}
	}
	
	public void IncrementItem(int slot)
	{
		// Steps one reel in enum order and wraps, so BP (3) goes back to Coin (0). This relies on
		// ItemNum matching the four enum members.
		int s = (int)Slot[slot];
		s ++ ;
		if(s >= ItemNum) {
			s = 0 ;
		}
		Slot[slot] = (ItemTypeInfo)s ;
	}
	
	public bool IsHit(int slot)
	{
		return (Slot[slot] == Reward) ;
	}
	
	/// <summary>
	/// The ranges are laid end to end from DropStart, which stays 0. Each End is its Start plus the
	/// size minus one.
	/// </summary>
	private abstract class Ratio {
		public int DropStart ;
		protected int drop = 0 ;
		protected int boost = 0 ;
		protected int coin = 0 ;
		
		public int DropEnd {
			get {
				return DropStart + drop - 1 ;
			}
		}
		
		public int BoostStart {
			get {
				return DropEnd + 1 ;
			}
		}
		
		public int BoostEnd {
			get {
				return BoostStart + boost - 1;
			}
		}
		
		public int CoinStart {
			get {
				return BoostEnd + 1 ;
			}
		}
		
		public int CoinEnd {
			get {
				return CoinStart + coin - 1;
			}
		}
		
		public void dump()
		{
			Debug.Log("DropStart " + DropStart) ;
			Debug.Log("DropEnd " + DropEnd) ;
			Debug.Log("BoostStart " + BoostStart) ;
			Debug.Log("BoostEnd " + BoostEnd) ;
			Debug.Log("CoinStart " + CoinStart) ;
			Debug.Log("CoinEnd " + CoinEnd) ;
		}
	}
	
	private class RatioAfterBattle : Ratio {
		public RatioAfterBattle() {
			drop = 1 ;
			boost = 16 ;
			coin = 16 ;
		}
	}
	private class RatioMainSlot : Ratio {
		public RatioMainSlot() {
			drop = 2 ;
			boost = 13 ;
			coin = 85 ;
		}
	}
	private static System.Random cRandom = new System.Random();

}
