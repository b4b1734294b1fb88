/*
 * Holds a coin counter's texts and ad button, hiding the button on Awake.
 */
using UnityEngine;

public class CoinCounter : MonoBehaviour {
	
		public GameObject MovieAdButtonObj;
	
		public SpriteText 	coinCounterText;
		
		public SpriteText	movieADText;
		
		private void Awake ()
		{
			MovieAdButtonObj.SetActive (false);
		}
}
