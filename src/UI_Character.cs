/*
 * Runs the character-selection popup. It keeps a pool of CharacterItem views, grown by cloning the
 * first item until the pool matches the character data list. The character button, its background
 * and a full-screen back button toggle between PopupShow and PopupHide. Showing hides the other
 * screen buttons, frames the player with the camera and hides the swing objects; hiding reverses
 * each of these and re-applies the saved character through ResetPlayer. Item taps reach
 * OnSelectItem, which previews the character, saves it only when its state is 2, and refreshes the
 * reminder dot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Character : UI_Popup
{
	public UISprite CharacterBtn;
	public UISprite backBtn;
	public GameObject clipPanelObj;
	public GameObject BigbackButton;
	//物理滑动界面
	public UIScrollView scrollView;
	//滑动界面item父物体UIGrid
	public UIGrid parGrid;

	private bool isShowPopup = false;
	public Transform popup_Parent;
	public TweenPosition popup_anima;
	public TweenPosition Character_anima;
	public TweenPosition Back_anima;

	public UISprite CharacterRemindFlag;

	private CharacterData TargetCharacterData;
	private int CurTargetChaIndex;
	private int curSelectIndex;

	List<CharacterData> characterDataList = new List<CharacterData> ();
	public List<CharacterItem> ItemList = new List<CharacterItem> ();

	public override UIManager.UIType uiType {
		get {
			return UIManager.UIType.Character;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void Init ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		RegisterEvent ();
		ResetUI ();
		UpdateReminder ();
	}
	
	void RegisterEvent ()
	{
		var listener = UIEventListener.Get (backBtn.parent.gameObject);
		listener.RegisterButtonMethod (OnCharacterClicked, UIManager.UIType.Character, true);
		//ui界面缩放
		listener.isNormalScale = true;

		UIEventListener.Get (BigbackButton).RegisterButtonMethod (OnCharacterClicked, UIManager.UIType.Character, false);

		listener = UIEventListener.Get (CharacterBtn.parent.gameObject);
		listener.RegisterButtonMethod (OnCharacterClicked, UIManager.UIType.Character, true);
		listener.isNormalScale = true;

		popup_anima.SetOnFinished (CloseGrid);
	}
	//初始化UI
	public override void ResetUI ()
	{
		//上方关闭按钮
		NGUITools.SetActive (BigbackButton, false);
		//重置ui动画
		popup_anima.ResetToBeginning ();
		//获取所有人物数据
		characterDataList = DataManager.GetCharacterDataList ();
		//物品数量矫正

		int missingItemCount = characterDataList.Count - ItemList.Count;
		// ItemList[0] must already exist as the template, and clones are only ever added. For
		// example, 5 data entries and 2 items add 3 clones named Item02, Item03 and Item04.
		if (missingItemCount > 0) {
			//需要补充的物品
			for (int i = 0; i < missingItemCount; i++) {
				//克隆一个物品
				GameObject tmpChaObj = Instantiate (ItemList [0].gameObject)as GameObject;
				CharacterItem tmpCharacterM = tmpChaObj.GetComponent<CharacterItem> ();
				//命名
				tmpChaObj.name = string.Format ("Item{0:D2}", ItemList.Count);
				//变换
				tmpChaObj.transform.parent = parGrid.transform;
				tmpChaObj.transform.localPosition = Vector3.zero;
				//缩放
				tmpChaObj.transform.localScale = Vector3.one;
				//添加对象
				ItemList.Add (tmpCharacterM);
			}
			//重置滑动界面
			scrollView.ResetPosition ();
			//重塑ui网格
			parGrid.Reposition ();
		}
	}

	/// <summary>
	/// Toggles the popup by its own shown flag; the back button and both character buttons all land
	/// here.
	/// </summary>
	public void OnCharacterClicked (GameObject button)
	{
		if (isShowPopup) {
			PopupHide (button);
		} else {
			PopupShow (button);
		}
	}

	public override void PopupShow (GameObject button)
	{
		base.PopupShow (button);
		isShowPopup = true;
		ShowLevelInfo ();
		UpdateCharacterInfo ();
		NGUITools.SetActive (BigbackButton, true);

		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide ();
		MonoSingleton<UIManager>.Instance.HideLightObj ();
		MonoSingleton<UIManager>.Instance.ui_Ball.BallBtnHide ();
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide ();
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnHide ();
		//ui界面开关按键打开
		MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuEnabled ();
		MonoSingleton<GameController>.Instance.playerAnimator.PlayIdelUIAnima ();
		MonoSingleton<GameController>.Instance.camController.SetPlayerFeature ();
		//按键左侧画面的出场和返回动画
		popup_anima.PlayForward ();
		Character_anima.PlayForward ();
		Back_anima.PlayForward ();
		//挥杆相关对象隐藏
		MonoSingleton<SwingController>.Instance.SetObjectActive (false);
	}

	/// <summary>
	/// Mirrors PopupShow step for step; ResetPlayer then re-shows the saved character if a
	/// different one was being previewed.
	/// </summary>
	public override void PopupHide (GameObject button)
	{
		base.PopupHide (button);
		isShowPopup = false;
		NGUITools.SetActive (BigbackButton, false);
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelShow ();
		MonoSingleton<UIManager>.Instance.ShowLightObj ();
		MonoSingleton<UIManager>.Instance.ui_Ball.BallBtnShow ();
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow ();
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnShow ();
		//ui界面开关按键关掉
		MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuDisabled ();
		MonoSingleton<GameController>.Instance.playerAnimator.PlayCrossIdelAnima ();
		MonoSingleton<GameController>.Instance.camController.SetPlayerNormal ();
		popup_anima.PlayReverse ();
		Character_anima.PlayReverse ();
		Back_anima.PlayReverse ();
		//切换上场的人物形象
		ResetPlayer ();
		MonoSingleton<SwingController>.Instance.SetObjectActive (true);
	}

	void CloseGrid ()
	{
	}

	public void CharacterBtnHide ()
	{
		Character_anima.ResetToBeginning ();
		Character_anima.PlayForward ();
	}

	public void CharacterBtnShow ()
	{
		Character_anima.PlayReverse ();
	}
	//顶部框
	void ShowLevelInfo ()
	{

	}

	/// <summary>
	/// Items beyond the data count are deactivated, not destroyed, and each active item receives
	/// its data, its index and OnSelectItem as callback. curSelectIndex is reloaded from the saved
	/// value, so an earlier preview no longer counts as the selection.
	/// </summary>
	public void UpdateCharacterInfo ()
	{
		//characterDataList改变
		characterDataList = DataManager.GetCharacterDataList ();
		//人物数据与item数量的差值
		int missingItemCount = characterDataList.Count - ItemList.Count;
		if (missingItemCount > 0) {
			//向list补充克隆item
			for (int i = 0; i < missingItemCount; i++) {
				GameObject tmpChaObj = Instantiate (ItemList [0].gameObject)as GameObject;
				CharacterItem tmpCharacterM = tmpChaObj.GetComponent<CharacterItem> ();
				tmpChaObj.name = string.Format ("Item{0:D2}", ItemList.Count);
				tmpChaObj.transform.parent = parGrid.transform;
				tmpChaObj.transform.localPosition = Vector3.zero;
				tmpChaObj.transform.localScale = Vector3.one;
				ItemList.Add (tmpCharacterM);
			}
			//刷新UI网格
			parGrid.Reposition ();
		}
		for (int i = 0; i < ItemList.Count; i++) {
			//如果小于人物列表个数
			if (i < characterDataList.Count) {
				//列表活跃
				NGUITools.SetActive (ItemList [i].gameObject, true);
				ItemList [i].Reset (characterDataList [i], i, OnSelectItem);
			} else {
				//多余的item关闭
				NGUITools.SetActive (ItemList [i].gameObject, false);
			}
		}
		//获取当前选择人物index
		curSelectIndex = PlayerPrefsManager.GetCurCharacter ();
		//重置滑动界面
		scrollView.ResetPosition ();
	}

	public void UpdateReminder ()
	{
		// The dot is cleared first, then lit if any character is in state 1, or in state 0 with
		// Target at or below the saved mission value; that character is then moved to state 1 and
		// saved. With value 500 and targets 300 and 800 both in state 0, the first becomes 1 and
		// lights the dot, and the second stays 0.
		int curTagetVlue = PlayerPrefsManager.GetTargetMissionVlue ();
		//人物数据列表
		characterDataList = DataManager.GetCharacterDataList ();
		//按钮上方红点关闭
		SetMissionReminder (false);
		//遍历人物数据
		for (int i = 0; i < characterDataList.Count; i++) {
			//如果人物可领取或达到目标则开启按钮上方红点
			if (PlayerPrefsManager.GetCharacterState (characterDataList [i].ID) == 1) {
				SetMissionReminder (true);
			} else if (curTagetVlue >= characterDataList [i].Target && PlayerPrefsManager.GetCharacterState (characterDataList [i].ID) == 0) {
				PlayerPrefsManager.SetCharacterState (characterDataList [i].ID, 1);
				SetMissionReminder (true);
			}
		}
	}

	public void SetMissionReminder (bool istrue)
	{
		CharacterRemindFlag.enabled = istrue;
	}
		
	/// <summary>
	/// Tapping the current index does nothing. Any other index is previewed on the player even when
	/// its state is not 2, but only state 2 is saved, which lets ResetPlayer restore the saved
	/// character on close.
	/// </summary>
	public void OnSelectItem (int index)
	{
		//刚刚选择存储的index如果和后来点击的index相同则返回
		if (index == curSelectIndex) {
			return;
		}
		//当前选择赋值
		curSelectIndex = index;
		//如果是可选择的状态
		if (PlayerPrefsManager.GetCharacterState (characterDataList [curSelectIndex].ID) == 2) {
			//改变本地的存储数据状态
			PlayerPrefsManager.SetCurCharacter (curSelectIndex);
		}
		//调用改变player方法
		SingletonUnity<PlayerController>.Instance.ReShowCharacter (curSelectIndex);
		//红点提示更新
		UpdateReminder ();
		//for循环刷新ui选中背景
		for (int i = 0; i < ItemList.Count; i++) {
			// Each item receives the new selected index and updates its own background from it.
			ItemList [i].ChangeSelectBg (curSelectIndex);
		}
		//播放展示动画
		MonoSingleton<GameController>.Instance.playerAnimator.PlayViewAnima ();
	}
	//重置对象
	public void ResetPlayer ()
	{
		OnSelectItem (PlayerPrefsManager.GetCurCharacter ());
	}
}
