/*
 * Builds and runs the ball-selection popup. At start it creates one button per ball from the
 * GolfButton prefab inside the scroll view's grid. Each button's sprites, labels and scale tween
 * are kept in parallel arrays indexed by ball ID minus one. Taps on the toggle buttons or the back
 * button go through OnGolfClicked, which switches between ShowPanel and ClosePanel; these two
 * mirror each other, hiding or restoring the other screen buttons and playing the slide tweens
 * forward or in reverse. UnlockBalls opens the panel in a locked state, and OnUnlockPanelShowDone
 * finishes the unlock when the popup tween ends; after SetForeUnLockState, Update closes the panel
 * on its own five seconds later.
 */
using UnityEngine;
using System.Linq;

public class UI_Ball : UI_Popup
{
	/// <summary>
	/// Scale applied to the ball sprite after MakePixelPerfect; at 1 the sprite keeps its
	/// pixel-perfect size.
	/// </summary>
	private const float BALL_UI_RATIO = 1f; //球的球心和球体边缘的比列

	private const int COUNT_EACH_LINE = 4;//每行有多少个按钮
	private const float BACK_BOARD_WIDTH = 370f;//外框的宽度
	private const float POPCHANGE_TIME = 0.3f;//动画时间

	/// <summary>
	/// Local Y range the scroll view is moved across by SetScrollViewPos: the first row maps to 0
	/// and the last row to 1850.
	/// </summary>
	private const float SCROLL_VIEW_MIN_Y = 0f;
	private const float SCROLL_VIEW_MAX_Y = 1850f;

	public UISprite golfSprite;//按钮上球的图片
	public UISprite golfback;
	public GameObject clipPanelObj;
	public GameObject backButton;
	/// <summary>
	/// Number of buttons built by GenerateButtons and the bound used to clamp IDs elsewhere; it is
	/// static, so every instance shares it.
	/// </summary>
	public static int BallCount = 70;
	/// <summary>
	/// Set by UnlockBalls and cleared by SetForeUnLockState; while it is set, toggle and
	/// ball-button taps are ignored, and the end of the popup tween runs the unlock sequence.
	/// </summary>
	public bool isForceLockState = false;
	/// <summary>
	/// Arms the auto-close in UpdateAutoBack, with BackTime counting seconds since arming; any
	/// manual toggle or ball selection disarms it.
	/// </summary>
	private bool isForceBackFlag = false;
	private float BackTime = 0f;

	public UnityEngine.Transform gridTrans;
	public UI_RewardCup ui_RewardCup;

	public TweenPosition BallPosAnima;
	public TweenPosition BackPosAnima;

	public UIScrollBar scrollbar;

	//ui展示与否
	private bool isShowPopup = false;
	//UIPopPanel的位置
	public UnityEngine.Transform popup_Parent;
	//界面入场出场的动画
	public TweenPosition popup_anima;
	//当前小球按钮的数量
	private int golfCounts;
	//滑动界面
	public UIScrollView scrollView;
	/// <summary>
	/// Ball buttons forward their press and drag here, so dragging on a button still scrolls the
	/// list.
	/// </summary>
	public UIDragScrollView dragScrollView;
	/// <summary>
	/// 切换球时触发的事件
	/// </summary>
	public event Void_Int_Delegate OnBallChanged;

	//UIPopPanel的子节点UIGrid下面的按钮
	private UISprite[] golfSprites;
	//按钮背景框
	private UISprite[] backSprites;
	//按钮上锁的图片
	private UISprite[] LockSprites;
	//按钮Level数字
	private UILabel[] LevelLable;
	//按钮最上层的数值显示
	private GameObject[] distanceLabelObjs;
	//按钮放大动画
	private TweenScale[] scaleTweens;
	//解锁的最大球号
	private int MaxPlayerLevel;
	
	//解锁的球号
	private int unlockID = 0;
	public override UIManager.UIType uiType {
		get {
			return UIManager.UIType.Ball;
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
	private void Start ()
	{
		// GenerateButtons must run before anything indexes the per-button arrays, and InitTimer
		// hooks the tween callback before the popup can first play.
		InitTimer ();
		RegisterEvent ();
		GenerateButtons ();
		ResetUI ();
	}
	
	private void Update ()
	{
		UpdateAutoBack ();
	}

	/// <summary>
	/// The ball toggle, its background and the full-screen back button all call OnGolfClicked, so
	/// each one acts as an open/close toggle.
	/// </summary>
	void RegisterEvent ()
	{
		var listener = UIEventListener.Get (golfSprite.parent.gameObject);
		listener.RegisterButtonMethod (OnGolfClicked, UIManager.UIType.Ball, true);
		//按钮缩放
		listener.isNormalScale = true;

		UIEventListener.Get (backButton).RegisterButtonMethod (OnGolfClicked, UIManager.UIType.Ball, false);

		listener = UIEventListener.Get (golfback.parent.gameObject);
		listener.RegisterButtonMethod (OnGolfClicked, UIManager.UIType.Ball, true);
		listener.isNormalScale = true;
	}
	
	public override void ResetUI()
	{
		NGUITools.SetActive (backButton, false);
	}

	void InitTimer ()
	{
		popup_anima.ResetToBeginning ();
		isShowPopup = false;
		// Both directions of the popup tween end in OnUnlockPanelShowDone, which tells them apart
		// by the tween's direction.
		popup_anima.SetOnFinished (OnUnlockPanelShowDone);
	}

	/// <summary>
	/// Toggles the panel, but only in the swing state and outside a forced unlock. Selection,
	/// unlock and auto-close code also call it with this component's own GameObject, which counts
	/// as a non-null button in ClosePanel.
	/// </summary>
	private void OnGolfClicked (GameObject button)
	{
		//如果当前界面为锁定状态,不接受currency按钮响应
		if (isForceLockState || GameController.gameState != GameController.GameState.Swing) {
			return;
		}
		// A manual toggle cancels any pending auto-close.
		isForceBackFlag = false;
		if (isShowPopup) {
			ClosePanel (button);
		} else {
			ShowPanel (button, PlayerPrefsManager.CurBall);
		}
	}

	void ClosePanel (GameObject button)
	{
		isShowPopup = false;
		NGUITools.SetActive (backButton, false);
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelShow ();
		MonoSingleton<UIManager>.Instance.ShowLightObj ();
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow ();
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnShow ();
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnShow ();

		// Removes the back listener that ShowPanel pushed; a null button skips the removal.
		if (button != null) {
			MonoSingleton<UIManager>.Instance.RemoveTopBackListner ();
		}

		MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuDisabled ();
		MonoSingleton<GameController>.Instance.camController.SetBallNormal ();
		MonoSingleton<GameController>.Instance.ShowSwingAnima ();
		popup_anima.PlayReverse ();
		BallPosAnima.PlayReverse ();
		BackPosAnima.PlayReverse ();
		MonoSingleton<GameController>.Instance.ShowGuildUpgrad ();
		MonoSingleton<GameController>.Instance.ReShowOffline ();
	}

	/// <summary>
	/// Reactivates the grid that was hidden when the last close finished, refreshes the locks and
	/// scrolls to the row of ID before the slide-in tweens start. ID is the current ball on a
	/// normal open and the new ball on an unlock.
	/// </summary>
	void ShowPanel (GameObject button, int ID)
	{
		UnityVersionUtil.SetActiveRecursive (gridTrans.gameObject, true);
		isShowPopup = true;
		NGUITools.SetActive (backButton, true);
		UpdateLockAll (ID);
		SetScrollViewPos (ID);
		MonoSingleton<UIManager>.Instance.ui_Upgrade.SetPanelHide ();
		MonoSingleton<UIManager>.Instance.HideLightObj ();
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide ();
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnHide ();
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnHide ();

		ui_RewardCup.RewardCupShow ();
		MonoSingleton<UIManager>.Instance.PushBackListner (OnGolfClicked);
		
		MonoSingleton<UIManager>.Instance.ui_Menu.SetMenuEnabled ();
		MonoSingleton<GameController>.Instance.camController.SetBallFeature ();
		MonoSingleton<GameController>.Instance.HideSwingAnima (0.5f);
		popup_anima.PlayForward ();
		BallPosAnima.PlayForward ();
		BackPosAnima.PlayForward ();
	}

	public void BallBtnHide ()
	{
		BallPosAnima.ResetToBeginning ();
		BallPosAnima.PlayForward ();
	}

	public void BallBtnShow ()
	{
		BallPosAnima.PlayReverse ();
	}

	private void SetScrollViewPos (int ID)
	{
		//因为当前有战神球了若超过球的总数的话就赋值球的总数
		if (ID >= BallCount) {
			// Clamping keeps the target row inside the grid for IDs past the last button.
			ID = BallCount;
		}
		//每行4个按钮
		int rowIndex = (ID - 1) / COUNT_EACH_LINE;
		// Rows hold four buttons. With 70 buttons, maxRowIndex is (70-1)/4 = 17, so ball 9 lies in
		// row (9-1)/4 = 2 and maps to 1850*2/17 = 217.65.
		int maxRowIndex = (golfCounts - 1) / COUNT_EACH_LINE;
		//上部偏移量
		float deltaY = Mathf.Lerp (SCROLL_VIEW_MIN_Y, SCROLL_VIEW_MAX_Y, (float)rowIndex / maxRowIndex) - scrollView.transform.localPosition.y;
		// MoveRelative takes an offset, which is why deltaY subtracts the current local Y.
		scrollView.MoveRelative (Vector3.up * deltaY);
		//滑动条
		scrollbar.value = (float)rowIndex / maxRowIndex;
	}

	/// <summary>
	/// Press and drag share one name and differ by overload.
	/// </summary>
	private void OnDragScrollViewPressed (GameObject button, bool isPressed)
	{
		dragScrollView.OnPress (isPressed);
	}
	
	private void OnDragScrollViewPressed (GameObject button, Vector2 delta)
	{
		dragScrollView.OnDrag (delta);
	}
	/// <summary>
	/// 球按钮点击事件
	/// </summary>
	/// <param name="button">当前点到的球按钮.</param>
	private void OnGolfButtonClicked (GameObject button)
	{
		if(isForceLockState)
			return;
		//按钮排列  GolfButton_01 起 ,获取对应级数等级
		int ID = int.Parse (button.name.Split ('_') [1]);

		// The ID is parsed from the two-digit suffix that GenerateButtons puts in the name, so
		// GolfButton_07 gives 7.
		ClickButtonForID (ID);
	}

	/// <summary>
	/// Locked balls are ignored, and tapping the current ball closes the panel. A different
	/// unlocked ball moves the highlight, pulses its button, is saved as CurBall and raises
	/// OnBallChanged. An ID past BallCount is stored as BallCount and gets no pulse, while the
	/// event still receives the original ID.
	/// </summary>
	void ClickButtonForID (int ID)
	{
		//如果按钮已经解锁的话
		if (PlayerPrefsManager.GetHasBall (ID)) {
			//如果球的ID不是当前球的ID的话
			if (PlayerPrefsManager.CurBall != ID) {
				isForceBackFlag = false;
				SetBackSelected (PlayerPrefsManager.CurBall, false);
				SetBackSelected (ID, true);
				if (ID <= BallCount) {
					//选择的这个按钮球增加放大缩小动画
					scaleTweens[ID - 1].PlayFowardFromBeginning ();
					PlayerPrefsManager.CurBall = ID;
				} else {
					PlayerPrefsManager.CurBall = BallCount;
				}

				OnBallChanged (ID);
			} else {
				OnGolfClicked (this.gameObject);
			}
		}
	}

	/// <summary>
	/// Works like ClickButtonForID except for one early exit: once the last slot has been
	/// highlighted before (HasLastBallClick, set in SetBackSelected), an ID at or beyond BallCount
	/// closes the panel without switching to that ball.
	/// </summary>
	void ClickNewBallForID (int ID)
	{

		//如果按钮已经解锁的话
		if (PlayerPrefsManager.GetHasBall (ID)) {
			//如果已经点过解锁球之后在点击别的方式选择的球就不先把解锁球换上, 直接关掉大厅
			if (ID >= BallCount && PlayerPrefsManager.HasLastBallClick) {
				OnGolfClicked (this.gameObject);
				return;
			}
			//如果球的ID不是当前球的ID的话
			if (PlayerPrefsManager.CurBall != ID) {
				isForceBackFlag = false;
				SetBackSelected (PlayerPrefsManager.CurBall, false);
				SetBackSelected (ID, true);
				if (ID <= BallCount) {
					//选择的这个按钮球增加放大缩小动画
					scaleTweens[ID - 1].PlayFowardFromBeginning ();
					PlayerPrefsManager.CurBall = ID;
				} else {
					PlayerPrefsManager.CurBall = BallCount;
				}

				OnBallChanged (ID);
			} else {
				OnGolfClicked (this.gameObject);
			}
		}
	}

	//按钮上的锁显示
	void SetButtonState (int ID, bool enabled)
	{
		//因为当前有战神球了若超过球的总数的话就赋值球的总数
		if (ID > BallCount) {
			ID = BallCount;
		}

		// Unlocked buttons hide the lock and show a white level label; locked ones show the lock
		// and a yellow label.
		if (enabled) {
			NGUITools.SetActive (LockSprites[ID - 1].gameObject, false);
			LevelLable[ID - 1].color = Color.white;
		} else {
			NGUITools.SetActive (LockSprites[ID - 1].gameObject, true);
			LevelLable[ID - 1].color = new Color (1f, 244 / 255f, 61 / 255f);
		}
	}
	
	void SetBackSelected (int ID, bool isSelected)
	{

		//因为当前有战神球了若超过球的总数的话就赋值球的总数
		if (ID > BallCount) {
			ID = BallCount;
		}

		// Highlighting the last slot records HasLastBallClick, which ClickNewBallForID reads
		// later.
		if (isSelected && ID == BallCount) {
			PlayerPrefsManager.HasLastBallClick = true;
		}
		
		if (isSelected) {
			backSprites [ID - 1].spriteName = "ball_select";
		} else {
			if (ID <= MaxPlayerLevel) {
				backSprites [ID - 1].spriteName = "ball_bg";
			} else {
				backSprites [ID - 1].spriteName = "ball_bg";
			}
		}
	}

	/// <summary>
	/// Only unlocks buttons 1 through MaxPlayerLevel and highlights the current ball; it never sets
	/// a lock, so buttons above the maximum keep whatever lock state they already had.
	/// </summary>
	void UpdateLockAll (int id)
	{
		for (int i = 1; i <= BallCount; i++) {
			if (i <= MaxPlayerLevel) {
				if (i == PlayerPrefsManager.CurBall) {
					//因为当前有战神球了若超过小球的总数的话就赋前面的值
					if (i > BallCount) {
						i = BallCount;
					}
					backSprites [i - 1].spriteName = "ball_select";
					NGUITools.SetActive (LockSprites [i - 1].gameObject, false);
					LevelLable [i - 1].color = Color.white;
				} else {
					SetButtonState (i, true);
				}
			}
		}

		// Returns the view to its start, so that the relative move in SetScrollViewPos, which
		// ShowPanel calls right after this, is measured from a known point.
		scrollView.ResetPosition ();
	}

	/// <summary>
	/// Each call adds a new TweenColor that tweens the ball sprite's color to white over half a
	/// second; IDs past BallCount have no button and are skipped.
	/// </summary>
	void ShowUnlockAlphaTween (int ID)
	{
		if (ID <= BallCount) {
			UISprite golfSprite = golfSprites[ID - 1];
			TweenColor tweenColor = golfSprite.gameObject.AddComponent<TweenColor> ();
			tweenColor.duration = 0.5f;
			tweenColor.to = Color.white;
			tweenColor.PlayFowardFromBeginning ();
		}
	}

	/// <summary>
	/// Runs once at start. MaxPlayerLevel ends as the highest unlocked ID even if lower IDs are
	/// locked, because each unlocked ID overwrites it in order.
	/// </summary>
	void GenerateButtons ()
	{
		//从资源文件中读取出默认的按钮
		GameObject buttonPrefab = ResourcesManager.GetPrefab ("GolfButton");
		golfCounts = BallCount;

		Transform parTrans = scrollView.transform.Find ("Grid");
		//滑动表格
		UIGrid gridBar = parTrans.GetComponent<UIGrid> ();

		golfSprites = new UISprite[golfCounts];
		backSprites = new UISprite[golfCounts];
		scaleTweens = new TweenScale[golfCounts];
		distanceLabelObjs = new GameObject[golfCounts];
		LockSprites = new UISprite[golfCounts];
		LevelLable = new UILabel[golfCounts];
		//当前已经解锁的球的ID
		int curSelectID = PlayerPrefsManager.CurBall;
		//遍历小球的总数
		for (int i = 1; i <= golfCounts; i++) {
			string tmpID = i.ToString ();

			//实例化一个小球按钮
			Transform button = (Instantiate (buttonPrefab) as GameObject).transform;
			// The D2 format gives names GolfButton_01 to GolfButton_70, whose suffix
			// OnGolfButtonClicked parses back into the ID.
			button.name = string.Format ("GolfButton_{0:D2}", i);
			//更改父物体
			button.parent = parTrans;
			//设置本地位置
			button.localScale = Vector3.one;
			// Zero is a placeholder, because gridBar.Reposition lays out every button after the
			// loop.
			button.localPosition = Vector3.zero;
			//设置label值
			distanceLabelObjs [i - 1] = button.transform.Find ("Distance_Label").gameObject;
			distanceLabelObjs [i - 1].GetComponent<UILabel> ().text = Singleton<DataCalManager>.Instance.GetName (i);
			//设置小球的等级
			UILabel levelLabel = button.transform.Find ("Level_Label").GetComponent<UILabel> ();
			levelLabel.text = "Level " + tmpID;
			LevelLable [i - 1] = levelLabel;

			//小球的图片
			UISprite tmpGolfSprite = button.transform.Find ("Golf_Sprite").GetComponent<UISprite> ();
			//贴图
			BallData data = DataManager.GetBallDataById (i.ToString ());
			// The ball data Name must have an integer after its first underscore, or this line
			// throws.
			tmpGolfSprite.spriteName = "tuBiao_" + int.Parse (data.Name.Split ('_') [1]);
			//保证和背景尺寸一致
			tmpGolfSprite.MakePixelPerfect ();
			//保证球的主题是在背景内的
			tmpGolfSprite.transform.localScale = Vector3.one * BALL_UI_RATIO;
			golfSprites [i - 1] = tmpGolfSprite;
			//背景框
			backSprites [i - 1] = button.GetComponent<UISprite> ();
			//放大效果
			scaleTweens [i - 1] = button.GetComponent<TweenScale> ();
			//上锁状态
			LockSprites [i - 1] = button.transform.Find ("Lock_Sprite").GetComponent<UISprite> ();
			//注册点击事件
			UIEventListener listener = UIEventListener.Get (button.gameObject);
			// These taps skip the swing-state check in OnGolfClicked and respect only
			// isForceLockState.
			listener.RegisterButtonMethod (OnGolfButtonClicked, UIManager.UIType.Ball, false);
			listener.onPress += OnDragScrollViewPressed;
			listener.onDrag += OnDragScrollViewPressed;
			//上锁的状态赋值
			bool enabled = PlayerPrefsManager.GetHasBall (i);
			//如果按钮的ID已经解锁的话,最大解锁球ID等于当前按钮的ID
			if (enabled) {
				MaxPlayerLevel = i;
			}
			//当前球的id等于当前按钮的ID
			if (curSelectID == i) {
				SetBackSelected (i, true);
			} else {
				SetBackSelected (i, false);
			}
		}
		scrollView.ResetPosition ();
		gridBar.Reposition ();
	}

	/// <summary>
	/// Opens the panel locked, so taps and the back key are ignored. Saving, selection and
	/// fireworks wait for the popup tween to finish in OnUnlockPanelShowDone.
	/// </summary>
	public void UnlockBalls (int ID)
	{
		unlockID = ID;
		isForceLockState = true;
		//打开小球界面显示
		ShowPanel (null, ID);
		// ShowPanel ran UpdateLockAll with the old maximum, so the new ball's lock is removed
		// explicitly here.
		MaxPlayerLevel = ID;
		SetButtonState (ID, true);
		//调用杯子的等级提升方法
		ui_RewardCup.LevelUp (unlockID);

		MonoSingleton<UIManager>.Instance.isBackListnerEnabled = false;
	}

	/// <summary>
	/// Records an unlock without opening the panel; the button's lock sprite is cleared by
	/// UpdateLockAll the next time the panel opens.
	/// </summary>
	public void UnlockBallsWithOutEffect (int ID)
	{
		MaxPlayerLevel = ID;

		PlayerPrefsManager.SetHasBall (ID, true);
		MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder (GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
		MonoSingleton<UIManager>.Instance.ui_arrow.UpdateReminder ();
	}

	void OnUnlockPanelShowDone ()
	{
		//锁定状态
		if (isForceLockState) {
			//解锁的按钮渐变动画
			ShowUnlockAlphaTween (unlockID);
			//设置为已解锁状态
			PlayerPrefsManager.SetHasBall (unlockID, true);
			//mission提示
			MonoSingleton<GameController>.Instance.CurMissionManager.UpdateMissionReminder (GameDefine.MISSIONTYPE.LEVEL_UP_TIMES);
			// Selection of the new ball follows while isForceLockState is still set, so any close
			// that ClickNewBallForID attempts is ignored.
			MonoSingleton<UIManager>.Instance.ui_arrow.UpdateReminder ();
			//选中刚刚解锁的球
			ClickNewBallForID (unlockID);
			//小于等于当前总球数
			if (unlockID <= BallCount) {
				// The fireworks appear at the new button's screen position; IDs past BallCount
				// have no button to place them on.
				UISprite tmpSprite = backSprites [unlockID - 1];
				Vector3 pos = MonoSingleton<UIManager>.Instance.ChangeUIPosToViewPos (tmpSprite.transform);
				MonoSingleton<FxManager>.Instance.ShowFireworks (pos, true);
			}
			ui_RewardCup.OnPosTweenFinished ();
		}
		//界面收起时隐藏球杯和球格
		if (popup_anima.direction == AnimationOrTween.Direction.Reverse) {
			//球杯界面
			ui_RewardCup.RewardCupHide ();
			//球界面的sprite
			UnityVersionUtil.SetActiveRecursive (gridTrans.gameObject, false);
		}
	}

	//解锁新球的时候如果点击关闭按钮会触发的方法
	public void SetForeUnLockState ()
	{
		// Ends the forced state, re-enables the back key and arms the auto-close, with the count
		// restarting from zero.
		isForceLockState = false;
		MonoSingleton<UIManager>.Instance.isBackListnerEnabled = true;
		isForceBackFlag = true;
		BackTime = 0f;
	}

	void UpdateAutoBack ()
	{
		//解锁结束后 5s 自动关闭界面
		if (isForceBackFlag) {
			// The close fires on the first frame at or after five seconds, and the flag is cleared
			// either way; OnGolfClicked still ignores it outside the swing state.
			BackTime += Time.deltaTime;
			if (BackTime >= 5f) {
				BackTime = 0f;
				isForceBackFlag = false;
				OnGolfClicked (this.gameObject);
			}
		}
	}
}
