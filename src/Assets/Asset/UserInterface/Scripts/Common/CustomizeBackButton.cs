/*
 * Routes presses of the attached UIButton to OnPressed, which passes the button upwards as
 * OnCustomCategoryButtonPressed.
 */
using UnityEngine;

public class CustomizeBackButton : MonoBehaviour {
	
    private UIButton uiButton;
	
	private void Awake() {
		this.uiButton = GetComponent<UIButton>();
		this.uiButton.scriptWithMethodToInvoke = this;
		this.uiButton.methodToInvoke = "OnPressed";
	}

    public void OnPressed() {

		this.SendMessageUpwards( "OnCustomCategoryButtonPressed", uiButton);

    }
	

}
