using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Static entry points for menus, dialogs and the web view. All menu lookups go through sMenuMap,
/// so none of them work until Initialize has run.
/// </summary>
public class GUIManager : EL_Singleton<GUIManager>{


	/// <summary>
	/// メニューデータ格納用
	/// </summary>
	private static Dictionary<string, Menu> sMenuMap = null;

    public static bool ButtonFlag = false;
    public static Vector3 originalScale = Vector3.one;
	

	private static int sStage = -1;

	private static int mScore;

	private const string MENU_OPEN_NORMAL = "Menu_Open_Side";
	private const string MENU_OPEN_REVERSE = "Menu_Open_Reverse_Side";
	
	private const string MENU_CLOSE_NORMAL = "Menu_Close_Side";
	private const string MENU_CLOSE_REVERSE = "Menu_Close_Reverse_Side";
	
	private const string MENU_OPEN_NORMAL_V = "Menu_Open";
	private const string MENU_OPEN_REVERSE_V = "Menu_Open_Reverse";
	
	private const string MENU_CLOSE_NORMAL_V = "Menu_Close";
	private const string MENU_CLOSE_REVERSE_V = "Menu_Close_Reverse";
	
	private const string MENU_WEAPONSUB_OPEN = "WeaponSubMenu_Open";
	private const string MENU_WEAPONSUB_CLOSE = "WeaponSubMenu_Close";

	private const string MENU_DROPPEDLIST_OPEN = "DroppedPartsListMenu_Open";
	private const string MENU_DROPPEDLIST_CLOSE = "DroppedPartsListMenu_Close";

	#region メインパネル
	//ゲームパネル接続用変数
	public Vector2 BasedResolution;
	public GameObject MainGroup;
	public SpriteText Main_StageLabel;
	public SpriteText Main_StageValue;
	public SpriteText Main_ScoreLabel;
	public GameObject PauseResumeButton;

	public Material UILocalizedMaterial;
	#endregion

	public Shader VertexColorShader;

	/// <summary>
	/// 現在表示中のメニュー
	/// </summary>
	private static Menu currentMenu = null;

	private static Menu currentSecoundary = null;
	
	private static Menu currentDialog = null;

	private static Menu currentWebView = null;

	/// <summary>
	/// メニュー取得.
	/// </summary>
	/// <returns>The menu.</returns>
	/// <param name="iMenuName">I menu name.</param>
	public static Menu GetMenu(string iMenuName){
		if(sMenuMap.ContainsKey(iMenuName)){
			return sMenuMap[iMenuName];
		}
		
		return null;
	}

	/// <summary>
	/// ポーズメニューを閉じる
	/// </summary>
	public static void HidePauseMenu(){
		// This goes through the resume button's press rather than closing directly, so the
		// button's own press handling runs. Nothing happens while the button is inactive.
		if(EL_Singleton<GUIManager>.GetInstance().PauseResumeButton.active){
			EL_Singleton<GUIManager>.GetInstance().PauseResumeButton.GetComponent<EZGUI_Button>().PressSimulate();
		}
	}

	/// <summary>
	/// Webダイアログ開く
	/// </summary>
	/// <param name="url">URL.</param>
	public static void OpenWebView(string url, System.Action<string> handler = null){
		// Missing or wrongly typed dialogs make this a silent no-op, and the handler is never
		// called.
		Menu temp = GetMenu ("WebViewDialog");
		if (temp == null) {
			return;
		}
		
		Menu_WebViewDialog menu = temp as Menu_WebViewDialog;
		if (menu == null) {
			return;
		}

		menu.url = url;
		menu.Handler = handler;

		menu.Open (null, false);
		currentWebView = menu;
	}

	/// <summary>
	/// Webダイアログを閉じる
	/// </summary>
	public static void CloseWebView(){
		// This does nothing unless OpenWebView set a current web view.
		if (currentWebView == null) {
			return;
		}
		
		Menu temp = GetMenu ("WebViewDialog");
		if (temp == null) {
			return;
		}
		
		Menu_WebViewDialog menu = temp as Menu_WebViewDialog;
		if (menu == null) {
			return;
		}
		
		menu.Close (false);
		currentWebView = null;
	
	}


    /// <summary>
	/// ダイアログを開く
	/// </summary>
	/// <param name="dialogType">ダイアログの種類.</param>
	/// <param name="title">ダイアログ題名.</param>
	/// <param name="desc">Desc.</param>
	/// <param name="handler">Handler.</param>
	public static void OpenDialog(Menu_CommonDialog.DialogType dialogType, string title, string desc, System.Action<Menu_CommonDialog.ResultType> handler = null){
		Debug.Log ("GUIManager.OpenDialog " + title +"," + desc);
		Menu temp = GUIManager.GetMenu ("CommonDialog");
		if (temp == null) {
			return;
		}

		Menu_CommonDialog cDialog = temp as Menu_CommonDialog;
		if (cDialog == null) {
			return;
		}

		// Only one common dialog can exist at a time. A second call while one is in control is
		// logged and dropped, and its handler is never invoked, so callers waiting on that handler
		// get no result.
		if (cDialog.IsControl()) {
			Debug.LogError("Duplicate Dialog");
			return;
		}

		cDialog.DialogTypeId = dialogType;
		cDialog.titleText.Text = title;
		cDialog.descText.Text = desc;
		cDialog.Handler = handler;
		cDialog.Open (null, false);
		GUIManager.currentDialog = cDialog;
	}

    /// <summary>
    /// ダイアログを閉じる
    /// </summary> 
	public static void CloseDialog(System.Action closeHandler = null){
		Debug.Log ("GUIManager.CloseDialog ");
		//for all dialog close
		Menu temp = GUIManager.GetMenu ("CommonDialog");
		if (temp == null) {
			return;
		}
		Menu_CommonDialog cDialog = temp as Menu_CommonDialog;
		if (cDialog == null) {
			return;
		}
		// When no dialog is open, closeHandler runs at once, so the caller is notified either way.
		if (!cDialog.IsOpen()) {
			if(closeHandler != null){
				closeHandler();
			}
			return;
		}

		// This adds to the dialog's own handler list rather than replacing it, so several pending
		// close callbacks can stack up.
		cDialog.closeHandler += closeHandler;
		cDialog.Close (false);
	}

	/// <summary>
	/// メニューを開く
	/// </summary>
	/// <param name="iMenuName">The menu to change.</param>
	/// <param name="iResumeObject">Resumed Objectname. Send Message.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> animation.</param>
	/// <param name="iIsReverse">If set to <c>true</c> reverse.</param>
	public static bool OpenMenu(string iMenuName, GameObject iResumeObject = null, bool iIsAnimation = true, bool iIsReverse = false){
		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}
		
		Menu menu = sMenuMap[iMenuName];
		if(menu.IsOpen()) {
			return false;
		}
		
		// Both clips are chosen at open time, so the close animation matches the direction the
		// menu opened with.
		menu.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE : MENU_OPEN_NORMAL);
		menu.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE : MENU_CLOSE_NORMAL);
		menu.Open(iResumeObject, iIsAnimation);
		GUIManager.currentMenu = menu;
		return true;
	}

	/// <summary>
	/// Opens the menu.
	/// </summary>
	/// <returns><c>true</c>, if menu was opened, <c>false</c> otherwise.</returns>
	/// <param name="iMenuName">I menu name.</param>
	/// <param name="iResumeObject">I resume object.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> i is animation.</param>
	/// <param name="iIsReverse">If set to <c>true</c> i is reverse.</param>
	/// <param name="iIsVertical">If set to <c>true</c> i is vertical.</param>
	public static bool OpenMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse, bool iIsVertical){
		// A false vertical flag gives exactly the behaviour of the four-argument overload. True
		// swaps in the "_V" clip names.
		if(!iIsVertical){
			return OpenMenu (iMenuName, iResumeObject, iIsAnimation, iIsReverse);
		}

		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}
		
		Menu menu = sMenuMap[iMenuName];
		if(menu.IsOpen()) {
			return false;
		}
		
		menu.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE_V : MENU_OPEN_NORMAL_V);
		menu.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE_V : MENU_CLOSE_NORMAL_V);
		menu.Open(iResumeObject, iIsAnimation);
		GUIManager.currentMenu = menu;
		return true;
	}

	/// <summary>
	/// Opens the secondary pop up menu.
	/// </summary>
	/// <returns><c>true</c>, if secondary pop up menu was opened, <c>false</c> otherwise.</returns>
	/// <param name="iMenuName">I menu name.</param>
	/// <param name="iResumeObject">I resume object.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> i is animation.</param>
	public static bool OpenSecondaryPopUpMenu(string iMenuName, GameObject iResumeObject = null, bool iIsAnimation = true){
		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}
		
		Menu menu = sMenuMap[iMenuName];
		if(menu.IsOpen()) {
			return false;
		}
		
		// Secondary pop-ups always use the dropped-list clips and are tracked separately from
		// currentMenu for back-key handling.
		menu.SetAnimation_Open(MENU_DROPPEDLIST_OPEN);
		menu.SetAnimation_Close(MENU_DROPPEDLIST_CLOSE);
		menu.Open(iResumeObject, iIsAnimation);
		GUIManager.currentSecoundary = menu;
		return true;
	}

	/// <summary>
	/// Closes the secondary pop up menu.
	/// </summary>
	/// <returns><c>true</c>, if secondary pop up menu was closed, <c>false</c> otherwise.</returns>
	/// <param name="iMenuName">I menu name.</param>
	/// <param name="iResumeObject">I resume object.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> i is animation.</param>
	public static bool CloseSecondaryPopUpMenu(string iMenuName, GameObject iResumeObject = null, bool iIsAnimation = true){
		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}
		
		Menu menu = sMenuMap[iMenuName];
		if(!menu.IsControl()){
			return false;
		}
		
		menu.SetAnimation_Open(MENU_DROPPEDLIST_OPEN);
		menu.SetAnimation_Close(MENU_DROPPEDLIST_CLOSE);
		menu.Close(iResumeObject, iIsAnimation);
		GUIManager.currentSecoundary = null;
		return true;
	}

	/// <summary>
	/// メニューを閉じる
	/// </summary>
	/// <returns><c>true</c>, if menu was closed, <c>false</c> otherwise.</returns>
	/// <param name="iMenuName">I menu name.</param>
	/// <param name="iResumeObject">I resume object.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> i is animation.</param>
	/// <param name="iIsReverse">If set to <c>true</c> i is reverse.</param>
	public static bool CloseMenu(string iMenuName, GameObject iResumeObject = null, bool iIsAnimation = true, bool iIsReverse = false){
		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}

		Menu menu = sMenuMap[iMenuName];
		// Closing requires the menu to be in control, not just open. currentMenu is left pointing
		// at it, which is harmless because the back key rechecks IsControl.
		if(!menu.IsControl()){
			return false;
		}
		
		menu.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE : MENU_OPEN_NORMAL);
		menu.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE : MENU_CLOSE_NORMAL);
		menu.Close(iResumeObject, iIsAnimation);
		
		return true;
	}

	/// <summary>
	/// Closes the menu.
	/// </summary>
	/// <returns><c>true</c>, if menu was closed, <c>false</c> otherwise.</returns>
	/// <param name="iMenuName">I menu name.</param>
	/// <param name="iResumeObject">I resume object.</param>
	/// <param name="iIsAnimation">If set to <c>true</c> i is animation.</param>
	/// <param name="iIsReverse">If set to <c>true</c> i is reverse.</param>
	/// <param name="iIsVertical">If set to <c>true</c> i is vertical.</param>
	public static bool CloseMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse, bool iIsVertical){
		if(!iIsVertical){
			return CloseMenu (iMenuName, iResumeObject, iIsAnimation, iIsReverse);
		}

		if(!sMenuMap.ContainsKey(iMenuName)){
			return false;
		}
		
		Menu menu = sMenuMap[iMenuName];
		if(!menu.IsControl()){
			return false;
		}
		
		menu.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE_V : MENU_OPEN_NORMAL_V);
		menu.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE_V : MENU_CLOSE_NORMAL_V);
		menu.Close(iResumeObject, iIsAnimation);
		
		return true;
	}

	/// <summary>
	/// MainPanelの表示切替
	/// </summary>
	/// <param name="iIsActive">If set to <c>true</c> i is active.</param>
	public static void SetMainGroup(bool iIsActive){
		EL_Singleton<GUIManager>.GetInstance().MainGroup.SetActiveRecursively(iIsActive);
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="iButton">I button.</param>
	private void OnButtonPressed(EZGUI_Button iButton) {
		switch( iButton.name ) {
			case "Pause":
				break;
			default:
				break;
		}
    }

	/// <summary>
	/// メニューが閉じる前にオーバーライドするメソッド
	/// </summary>
	/// <param name="iMenu">I menu.</param>
	protected virtual void OnClosed(Menu iMenu){
		// Closing the menu named "Pause" is what unpauses the game.
		switch(iMenu.name){
			case "Pause":
				GameManager.Pause(false);
			break;
		}
	}
	
	/// <summary>
	/// 解像度調整
	/// </summary>
	private void ResolutionAdjustment(){
		// Only the x axis is scaled, by the screen aspect over the base aspect. For a 960x640 base
		// (1.5) on a 1280x720 screen (1.777…), x is about 1.185. BasedResolution.y must be
		// non-zero, or the scale becomes infinite or NaN.
		Vector3 scale = new Vector3(1, 1, 1);
		// 縦横比を調整
		scale.x = (float)Screen.width / (float)Screen.height / (BasedResolution.x / BasedResolution.y);
		transform.localScale = scale;
		gameObject.BroadcastMessage("OnResolutionAdjustment", scale.x, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 初期化. 
	/// </summary>
	protected override void Initialize () {
		// Keys are the GameObject names of child Menu components. Dictionary.Add throws if two
		// child menus share a name. Calling GetMenu or OpenMenu before this line runs throws,
		// because sMenuMap is still null.
		sMenuMap = new Dictionary<string, Menu>();
		sStage = -1;
		
		Menu[] menus = this.GetComponentsInChildren<Menu>();
		foreach(Menu menu in menus) {
			sMenuMap.Add(menu.name, menu);
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () {
		//Disable
		foreach(Menu menu in sMenuMap.Values) {
			// Every menu starts closed without animation and fully deactivated, whatever state the
			// scene was saved in.
			menu.Close(false);
			menu.gameObject.SetActiveRecursively(false);
		}
	}
    #region
	private float backKeyTimer = 0.0f;
    #endregion

	/// <summary>
	/// 更新
	/// </summary>
	private void Update(){
		// The aspect correction runs every frame, but only while the game is paused.
		if (GameManager.IsPause()) {
			this.ResolutionAdjustment();
		}

		//android Backキー
		
		if (this.backKeyTimer > 0.0f) {
			this.backKeyTimer -= Time.deltaTime;
		}
		if (this.backKeyTimer <= 0.0f) {
			if (Input.GetKey (KeyCode.Escape)) {
				// GetKey reports a held key, so holding Escape repeats the back action every 0.5
				// seconds. The timer only keeps it from firing every frame.
				this.backKeyTimer = 0.5f;
				//Back Button
				if(currentWebView != null && currentWebView.IsControl ()){
					currentWebView.OnBackButton();
				}else if (currentDialog != null && currentDialog.IsControl ()) {
					//Dialog
					currentDialog.OnBackButton();
				} else if (currentSecoundary != null && currentSecoundary.IsControl ()) {
					//secondary menu
					currentSecoundary.OnBackButton ();
				} else if (currentMenu != null && currentMenu.IsControl ()) {
					//Menu
					currentMenu.OnBackButton ();
				} else  if (EL_Singleton<GameSystem>.GetInstance ().IsPlaying) {
					//Ingame Pause
					EL_Singleton<GameSystem>.GetInstance ().OnBackButton ();
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Enlarges the button.
	/// </summary>
	/// <param name="iButton">I button.</param>
	public static float addButtonPressAnimation01(GameObject iButton)
    {
		// The saved scale is a single static, so only one button can be mid-animation.
		// addButtonPressAnimation02 restores whatever this method saved last. Z is forced to 1;
		// for example, (1, 1, 1) becomes (1.2, 1.2, 1).
		originalScale = iButton.transform.localScale;
		iButton.transform.localScale = new Vector3(originalScale.x * 1.2f, originalScale.y * 1.2f, 1);
		return 0.12f;
	}
	
	/// <summary>
	/// Restores the button scale.
	/// </summary>
	/// <param name="iButton">I button.</param>
	public static float addButtonPressAnimation02(GameObject iButton)
    {
		iButton.transform.localScale = originalScale;
		return 0.12f;
	}

    /// <summary>
    /// LateUpdate
    /// </summary>
    void LateUpdate()
    {
        //更新処理(score)
        UpdateScore();
    }

    /// <summary>
    /// Updates the score.
    /// </summary>
    public void UpdateScore()
    {
    }
}
