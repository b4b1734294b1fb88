/*
 * Holds the display state of one parts entry. setPartsData stores the part, loads its icon from
 * the type's texture directory plus its icon name, and sets the localized label texts. Each
 * activate method shows exactly one of the new, opened, equipped and locked objects, tints the
 * icon and records the matching constant in flag. PartsButton reads flag to ignore presses on
 * locked entries, and Start hands this instance to the PartsButton on touchDetectButton.
 */
using UnityEngine;

public class PartsButtonParent : MonoBehaviour {
	
	/// <summary>
	/// These are the values stored in flag. flag starts at 0, so an entry counts as locked until
	/// one of the activate methods runs.
	/// </summary>
	public const int PARTSBUTTON_LOCKED = 0;
	public const int PARTSBUTTON_NEW = 1;
	public const int PARTSBUTTON_OPENED = 2;
	public const int PARTSBUTTON_EQUIPPED = 3;
	
	public GameObject newButton;
	public GameObject openedButton;
	public GameObject equippedButton;
	public GameObject lockedButton;
	
	public GameObject touchDetectButton;
	
	public GameObject imageUIButtonObject;
	
	private AbstractPartsData partsData;
	
	public int flag = 0;
	
	// テキストオブジェクトの取得
	public SpriteText equippedIconText;
	public SpriteText newIconText;
	
	// Use this for initialization
	void Start () {
		// This must run before any press is handled, because PartsButton.OnPressed dereferences
		// partsButtonParent.
		touchDetectButton.GetComponent<PartsButton>().partsButtonParent = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/*
	パーツデータを設定する。
	*/
	public void setPartsData( AbstractPartsData partsData ){
		
		this.partsData = partsData;
		
		// 画像を設定
		string dir = AbstractPartsData.getTextureDirectory( partsData.getPartsType() );
		// The directory and icon name are joined with no separator added, so the directory string
		// must supply any trailing slash itself.
		string path = dir + partsData.getPartsIconName();
		Util.changeTexture( imageUIButtonObject, path );
		
		// 文字列設定
		this.localizeTexts();
	}
	
	private void localizeTexts(){
		this.equippedIconText.Text = GameString.GetString( "EquippedIconText" );
		this.newIconText.Text = GameString.GetString( "NewIconText" );
	}
	
	/*
	ボタンを開けられる状態にする
	参照のみ
	*/
	public void activateNewButton(){
		this.openedButton.SetActive( false );
		this.newButton.SetActive( true );
		this.equippedButton.SetActive( false );
		this.lockedButton.SetActive( false );
		
		// newは必ず点滅させる
		GameObject obj = this.newButton.transform.Find( "NewIcon" ).gameObject;
		Animation anim = obj.GetComponent<Animation>();
		// Loop makes the NewIcon animation repeat instead of playing once.
		anim.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		
		// パーツアイコンの色設定
		this.imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		this.flag = PartsButtonParent.PARTSBUTTON_NEW;
	}
	
	public void activateOpenButton(){
		this.openedButton.SetActive( true );
		this.newButton.SetActive( false );
		this.equippedButton.SetActive( false );
		this.lockedButton.SetActive( false );
		
		// パーツアイコンの色設定
		this.imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		this.flag = PartsButtonParent.PARTSBUTTON_OPENED;
	}
	
	public void activateEquippedButton(){
		this.openedButton.SetActive( false );
		this.newButton.SetActive( false );
		this.equippedButton.SetActive( true );
		this.lockedButton.SetActive( false );
		
		// パーツアイコンの色設定
		this.imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		this.flag = PartsButtonParent.PARTSBUTTON_EQUIPPED;
	}
	
	public void activateLockedButton(){
		this.openedButton.SetActive( false );
		this.newButton.SetActive( false );
		this.equippedButton.SetActive( false );
		this.lockedButton.SetActive( true );
		
		// パーツアイコンの色設定
		this.imageUIButtonObject.GetComponent<UIButton>().Color = new Color(0,0,0,255);
		
		this.flag = PartsButtonParent.PARTSBUTTON_LOCKED;
	}
	
	public int getFlag(){
		return this.flag;
	}
	
	public AbstractPartsData getPartsData(){
		return this.partsData;
	}
	
}
