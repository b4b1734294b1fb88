/*
 * Serializable enemy definition with part ids, stats, an AI id and resolved part objects.
 * setEquipments fills the head, body, arm and leg objects from the parts list singletons and
 * stores whatever weapon the caller passes. It leaves hp, atk, def and barrier as they were.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyData : DataIdentity
{
	public	string		headparts_id;
	public	string		bodyparts_id;
	public	string		armparts_id;
	public	string		legparts_id;
	
	public	string		weapon_encounter;

	public	int			hp;
	public	int			atk;
	public	int			def;
	public	int			barrier;
	
	public string		world_id;
	
	public string		aiId;
	
	public	HeadPartsData		head;
	public	BodyPartsData		body;
	public	ArmPartsData		arm;
	public	LegPartsData		leg;
	public	WeaponData			weapon;
	
	public	EnemyData()
	{
	}
	
	public void setEquipments(WeaponData weapon)
	{
		head	= HeadPartsDataList.GetInstance().getParts(headparts_id);
		body	= BodyPartsDataList.GetInstance().getParts(bodyparts_id);
		arm		= ArmPartsDataList.GetInstance().getParts(armparts_id);
		leg		= LegPartsDataList.GetInstance().getParts(legparts_id);
		this.weapon	= weapon;
	}

	public string getName()
	{
		// The enemy's own id doubles as the GameString key for its display name.
		return GameString.GetString(id);
	}
	
	public void display()
	{
		Debug.Log("headparts_id: "+headparts_id+", bodyparts_id: "+bodyparts_id+", armparts_id: "+armparts_id+", legparts_id: "+legparts_id);
	}
}
