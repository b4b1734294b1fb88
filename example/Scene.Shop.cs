// The start's scene: the shop, the gacha and its slot, the daily present, the debug menu and the ads.
using UnityEngine;

public static partial class Scene
{
	private static void WireShop()
	{
		Menu_DailyPresentMenu lPresent = Menu<Menu_DailyPresentMenu>("DailyPresentWindow");
		lPresent.ShopMenu = Menu<Menu_ShopMenu>("ShopMenu");
		lPresent.GachaMenu = Menu<Menu_GachaMenu>("GachaMenu");

		Menu_SlotWindow lSlot = Menu<Menu_SlotWindow>("SlotWindow");
		lSlot.SlotSets = Slots<SlotSet>(lSlot, "SlotSet0", "SlotSet1", "SlotSet2");
	}
}
