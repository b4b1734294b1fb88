/*
 * Points the sibling UIButton at OnPressed, which forwards that button up the hierarchy as an
 * OnCustomCategoryButtonPressed message.
 */
using UnityEngine;

public class PartsCategoryButton : MonoBehaviour
{
	private UIButton uiButton;
	
    private void Awake ()
    {
        this.uiButton = this.GetComponent<UIButton> ();
        this.uiButton.scriptWithMethodToInvoke = this;
        this.uiButton.methodToInvoke = "OnPressed";
    }
	
    public void OnPressed ()
    {
        this.SendMessageUpwards ("OnCustomCategoryButtonPressed", this.uiButton);
    }
}
