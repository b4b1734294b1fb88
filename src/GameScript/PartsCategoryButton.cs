using UnityEngine;

public class PartsCategoryButton : MonoBehaviour
{
	private UIButton uiButton;
	
	public PartsCategoryButton ()
	{
	}
	
    private void Awake ()
    {
        this.uiButton = base.GetComponent<UIButton> ();
        this.uiButton.scriptWithMethodToInvoke = this;
        this.uiButton.methodToInvoke = "OnPressed";
    }
	
    public void OnPressed ()
    {
        base.SendMessageUpwards ("OnCustomCategoryButtonPressed", this.uiButton);
    }
}
