/*
 * Player loadout made of part ids per slot, the resolved part objects, and hp, atk, def and
 * barrier derived from them. equipPartsData writes an id into the slot matching the part's runtime
 * type. setEquipments then re-resolves all five parts through the list singletons, and
 * updateStatusPoints sums their stats. The ids must therefore be set before resolving, and every
 * part must resolve before summing.
 */
using UnityEngine;

/// <summary>
/// Player data.
/// </summary>
public class PlayerData
{
	public	string		name;
	public	string		headparts_id;
	public	string		bodyparts_id;
	public	string		armparts_id;
	public	string		legparts_id;
	public	string		weaponparts_id;

	public	int			hp;
	public	int			atk;
	public	int			def;
	public	int			barrier;
	
	public	int			coins;

	public	HeadPartsData		head;
	public	BodyPartsData		body;
	public	ArmPartsData		arm;
	public	LegPartsData		leg;
	public	WeaponData			weapon;
	
	public	string				id = "0";

	public	PlayerData()
	{
		id = "0";
	}
	
	public	PlayerData(string id)
	{
		this.id = id;
	}
	
	/// <summary>
	/// Uses the weapon passed in rather than looking up weaponparts_id, so the two can differ.
	/// </summary>
	public void setEquipments(WeaponData weapon)
	{
		head		= HeadPartsDataList.GetInstance().getParts(headparts_id);
		body		= BodyPartsDataList.GetInstance().getParts(bodyparts_id);
		arm			= ArmPartsDataList.GetInstance().getParts(armparts_id);
		leg			= LegPartsDataList.GetInstance().getParts(legparts_id);
		this.weapon	= weapon;
		
	    updateStatusPoints();
	}
	
	public void setEquipments()
	{
		head		= HeadPartsDataList.GetInstance().getParts(headparts_id);
		body		= BodyPartsDataList.GetInstance().getParts(bodyparts_id);
		arm			= ArmPartsDataList.GetInstance().getParts(armparts_id);
		leg			= LegPartsDataList.GetInstance().getParts(legparts_id);
		weapon		= WeaponDataList.GetInstance().getParts(weaponparts_id);
		
	    updateStatusPoints();
	}
	
    public void equipPartsData(AbstractPartsData partsData)
    {
        if (partsData is HeadPartsData)
        {
            this.headparts_id = partsData.id;
        }
        else if (partsData is BodyPartsData)
        {
            this.bodyparts_id = partsData.id;
        }
        else if (partsData is ArmPartsData)
        {
            this.armparts_id = partsData.id;
        }
        else if (partsData is LegPartsData)
        {
            this.legparts_id = partsData.id;
        }
		else if(partsData is WeaponData){
			this.weaponparts_id = partsData.id;
		}
        // A part of any other type changes no id but still triggers a full re-resolve and stat
        // recount.
        this.setEquipments();
    }
	
	public void updateStatusPoints()
	{
		// Each stat is the sum over the five parts; for example, hp values of 10, 20, 5, 5 and 0
		// give 40. A null part throws here.
		this.hp = this.head.hp + this.body.hp + this.arm.hp + this.leg.hp + this.weapon.hp;
		this.atk = this.head.atk + this.body.atk + this.arm.atk + this.leg.atk + this.weapon.atk;
		this.def = this.head.def + this.body.def + this.arm.def + this.leg.def + this.weapon.def;
		this.barrier = this.head.barrier + this.body.barrier + this.arm.barrier + this.leg.barrier + this.weapon.barrier;
		
	}
	
	public bool checkForEquipped(AbstractPartsData partsData)
	{
	    // Matches on id alone against every slot, so a part counts as equipped when its id equals
	    // any slot's id, whatever its type.
	    if(partsData.id == headparts_id || 
	       partsData.id == bodyparts_id || 
	       partsData.id == armparts_id || 
	       partsData.id == legparts_id || 
	       partsData.id == weaponparts_id
	    ){
	       return true; 
	    }
	    
	    return false; 
	}
	
	public float getDisplayRotation()
	{
		// The angle is picked by weapon type, and sword or any unlisted type falls back to 135.
		// Requires weapon to be resolved.
		if(weapon.type == WeaponData.WEAPON_TYPE_BIGSWORD){
			return 57.0f;
		}else if(weapon.type == WeaponData.WEAPON_TYPE_HAMMER){
			return 68.0f;
		}else if(weapon.type == WeaponData.WEAPON_TYPE_CLUB){
			return 87.0f;
		}else if(weapon.type == WeaponData.WEAPON_TYPE_GLOVE){
			return 64.0f;
		}else if(weapon.type == WeaponData.WEAPON_TYPE_TWINSWORD){
			return 70.0f;
		}
		
		return 135.0f;
	}
	
	public void display()
	{
		Debug.Log("headparts_id: "+headparts_id+", bodyparts_id: "+bodyparts_id+", armparts_id: "+armparts_id+", legparts_id: "+legparts_id+", weaponparts_id: "+weaponparts_id);
	}
}
