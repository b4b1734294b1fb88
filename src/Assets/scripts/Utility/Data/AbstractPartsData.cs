/*
 * Base data for an equippable part: serialized stat numbers and a texture id, plus a part kind and
 * a collect status that live only in memory. Subclass constructors fill prefix and partsType
 * before the key and icon helpers are used. getPrefix joins prefix and id into one key per part.
 * An icon path is built from getTextureDirectory(getPartsType()) followed by getPartsIconName(),
 * which is the id itself.
 */
using System;

[Serializable]
public abstract class AbstractPartsData : DataIdentity
{
	// parts types (the values of PartsMenuManager.PartsType)
	public const int HEAD	= (int)PartsMenuManager.PartsType.HEAD;
	public const int BODY	= (int)PartsMenuManager.PartsType.BODY;
	public const int ARM	= (int)PartsMenuManager.PartsType.ARM;
	public const int LEG	= (int)PartsMenuManager.PartsType.LEG;
	public const int WEAPON	= (int)PartsMenuManager.PartsType.WEAPON;

	// collect status (saved in PlayerPrefs under getPrefix())
	public const int COLLECT_STATUS_NONE		= 0;	// not obtained
	public const int COLLECT_STATUS_NEW			= 1;	// obtained, not seen yet
	public const int COLLECT_STATUS_COLLECTED	= 2;	// seen
	public const int COLLECT_STATUS_EQUIPPED	= 3;	// equipped

	/// <summary>
	/// Aliases of the collected and equipped status values, so a comparison against either name
	/// gives the same result.
	/// </summary>
	public const int IS_OPENED		= COLLECT_STATUS_COLLECTED;
	public const int IS_EQUIPPED	= COLLECT_STATUS_EQUIPPED;

	/// <summary>
	/// Only two members: DROPPED equals 0 and SELECTED equals 3, matching the int constants.
	/// Statuses 1 and 2 have no name in this enum.
	/// </summary>
	public enum COLLECT_STATUS
	{
		DROPPED		= COLLECT_STATUS_NONE,
		SELECTED	= COLLECT_STATUS_EQUIPPED,
	}

	public static class PARTS_TYPE
	{
		public const int WEAPON = AbstractPartsData.WEAPON;
	}

	private const string ICON_DIRECTORY = "parts_icon/";

	public	int		hp;
	public	int		atk;
	public	int		def;
	public	int		barrier;
	public	int		def_slash;
	public	int		def_blunt;

	public	string	texture_id;

	// set by the constructors of the subclasses, not serialized
	[NonSerialized]
	protected	string	prefix;
	[NonSerialized]
	protected	int		partsType;

	/// <summary>
	/// Starts at COLLECT_STATUS_NONE. It is NonSerialized, so it is not part of the serialized data
	/// and changes only through setCollectStatus.
	/// </summary>
	[NonSerialized]
	private	int		collectStatus = COLLECT_STATUS_NONE;
	[NonSerialized]
	private	bool	givenByDropItem = false;

	// the PlayerPrefs key of this part (one per part)
	public string getPrefix()
	{
		// Example: prefix "head" and id "h01" give "head_h01". If a subclass never sets prefix,
		// the null concatenates as empty and the key becomes "_h01".
		return prefix + "_" + id;
	}

	public int getPartsType()
	{
		return partsType;
	}

	public int getCollectStatus()
	{
		return collectStatus;
	}

	public void setCollectStatus(int status)
	{
		collectStatus = status;
	}

	public bool getGivenByDropItem()
	{
		return givenByDropItem;
	}

	public void setGivenByDropItem(bool given)
	{
		givenByDropItem = given;
	}

	public string getName()
	{
		return GameString.GetString(id);
	}

	// Resources path of the icon: getTextureDirectory(getPartsType()) + getPartsIconName()
	public static string getTextureDirectory(int partsType)
	{
		switch(partsType){
		case HEAD:
			return ICON_DIRECTORY + "head/";
		case BODY:
			return ICON_DIRECTORY + "body/";
		case ARM:
			return ICON_DIRECTORY + "arm/";
		case LEG:
			return ICON_DIRECTORY + "leg/";
		// Anything not matched above, WEAPON included, falls through to weapon/. For example,
		// getTextureDirectory(ARM) gives "parts_icon/arm/".
		default:
			return ICON_DIRECTORY + "weapon/";
		}
	}

	public string getPartsIconName()
	{
		return id;
	}
}
