/*
 * Displays a single digit or a slash by activating exactly one of eleven GameObjects and
 * deactivating the rest. init shows 0, setNumberImage picks the object for a digit, and setSlash
 * shows only the slash.
 */
using UnityEngine;

public class NumberImage : MonoBehaviour {

	/// <summary>
	/// Every method writes all eleven of these fields, so each one must be assigned in the
	/// Inspector.
	/// </summary>
	public GameObject zero;
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject four;
	public GameObject five;
	public GameObject six;
	public GameObject seven;
	public GameObject eight;
	public GameObject nine;
	public GameObject slash;
	public bool isSlash;

	/// <summary>
	/// Resets the display to the digit 0 through setNumberImage.
	/// </summary>
	public void init() {
		setNumberImage(0);
	}

	/// <summary>
	/// Works by exact integer match and extracts no digits from larger values, so one component
	/// shows at most one digit.
	/// </summary>
	public void setNumberImage(int number) {
		// Every case writes all eleven objects, so the result never depends on what was shown
		// before. An object added to the set must be handled in each case and in setSlash.
		switch (number) {
			case 0 :
				zero.active     = true;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 1 :
				zero.active     = false;
				one.active   	= true;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 2 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= true;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 3 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= true;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 4 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= true;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 5 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= true;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 6 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = true;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 7 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= true;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 8 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= true;
				nine.active  	= false;
				slash.active    = false;
				break;
			case 9 :
				zero.active     = false;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= true;
				slash.active    = false;
				break;			
			// Any value outside 0 to 9 lands here and shows 0, the same as case 0, so both 12 and
			// -1 display a zero.
			default:
				zero.active     = true;
				one.active   	= false;
				two.active   	= false;
				three.active 	= false;
				four.active  	= false;
				five.active  	= false;
				six.active      = false;
				seven.active 	= false;
				eight.active 	= false;
				nine.active  	= false;
				slash.active    = false;
				break;
		}
	}

	/// <summary>
	/// Hides all ten digits and shows only the slash. The next setNumberImage call hides the slash
	/// again, because every case sets it inactive.
	/// </summary>
	public void setSlash() {
		zero.active     = false;
		one.active   	= false;
		two.active   	= false;
		three.active 	= false;
		four.active  	= false;
		five.active  	= false;
		six.active      = false;
		seven.active 	= false;
		eight.active 	= false;
		nine.active  	= false;
		slash.active    = true;
	}

}
