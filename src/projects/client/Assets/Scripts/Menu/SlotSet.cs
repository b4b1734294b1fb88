/*
 * Shows one reel of the slot window. SelectItem activates exactly one of the four item objects,
 * and the hit effect starts hidden.
 */
using UnityEngine;

public class SlotSet : MonoBehaviour {

	public GameObject Coin;
	public GameObject Boost;
	public GameObject Drop;
	public GameObject BP;
	public GameObject Effect ;
	// Use this for initialization
	void Awake () {
		Effect.SetActive(false) ;
	}
	
	public void SelectItem(SimpleSlot.ItemTypeInfo item)
	{
		Coin.SetActive(false);
		Boost.SetActive(false);
		Drop.SetActive(false);
		BP.SetActive(false);
		
		// An item outside the four cases leaves all four hidden.
		switch(item) {
			case SimpleSlot.ItemTypeInfo.Coin :
				Coin.SetActive(true);
				break;
			case SimpleSlot.ItemTypeInfo.Boost :
				Boost.SetActive(true);
				break;
			case SimpleSlot.ItemTypeInfo.Drop :
				Drop.SetActive(true);
				break;
			case SimpleSlot.ItemTypeInfo.BP :
				BP.SetActive(true);
				break;
		}
	}
}
