// The host's part of the engine: it lays what the game's scene and prefabs would hold, with blank
// placeholders for art, and fills the scripts' public fields. The UI root is at the origin, one
// unit a pixel, and the screen spans -640..640 by -360..360; tweens hide panels by moving them
// off it.
using UnityEngine;

public static class HostScene
{
	/// <summary>
	/// Builds the whole scene in one pass and fills the public fields the scripts read. Host.Start
	/// calls it after EngineLoop.Reset and before EngineLoop.Begin, so the objects and their links
	/// exist before the loop runs any frame.
	/// </summary>
	public static void Lay ()
	{
		GameController gameController = Add<GameController> (Go ("GameController", null));
		UIManager uiManager = Add<UIManager> (Go ("UIManager", null));

		Transform managers = Go ("Managers", null).transform;
		Add<SoundManager> (Go ("SoundManager", managers));
		// The three effects are laid inactive under the FxManager, which later moves and plays
		// them.
		FxManager fx = Add<FxManager> (Go ("FxManager", managers));
		fx.fireworks = Effect ("Fx_Fireworks", fx.transform);
		fx.bounce = Effect ("Fx_Bounce", fx.transform);
		fx.smoke = Effect ("Fx_Smoke", fx.transform);
		Add<GameSettingManager> (Go ("GameSettingManager", managers));
		Add<RealTimeShadowBall> (Go ("BallRealTimeShadow", managers));
		// The outline material is registered under its Resources path, so a later Resources.Load
		// of "Items/Balloutline" finds it.
		Resources.Register ("Items/Balloutline", new Material ("Balloutline"));

		GameObject camera = Go ("Camera", null);
		CameraController camController = Add<CameraController> (camera);
		camController.TargetRota = Go ("TargetRota", camera.transform).transform;
		// Only the child's local angle is set, a 20 degree tilt about x, so it turns along with
		// the camera.
		camController.TargetRota.localEulerAngles = new Vector3 (20f, 0f, 0f);

		GameObject player = Go ("Player", null, new Vector3 (1.5f, 0f, -1f));
		Add<PlayerController> (player);
		PlayerAnimator playerAnimator = Add<PlayerAnimator> (player);

		Road road = Add<Road> (Go ("Road", null));
		road.floorMaterial = new PhysicMaterial ();

		Ball ball = LayBall ();
		// CameraFixedUpdate reads ball.CamFollowPoint during Run, so this link must be set before
		// a shot starts.
		camController.ball = ball;

		Transform root = Go ("UI Root", null).transform;
		// The light object sits at the UI root's origin.
		uiManager.lightObj = Sprite ("LightObj", root, 0, 0, "light").gameObject;

		// The HUD.
		UI_Mission mission = Add<UI_Mission> (Sprite ("MissionBtn", root, 560, 280, "btn_mission").gameObject);
		// Each HUD slide runs from where the button was laid to y 500, past the screen's top edge
		// at 360. For example, MissionBtn goes from (560, 280) to (560, 500), after which
		// Host.Screen no longer lists it.
		mission.btnAnima = Slide (mission.gameObject, 560, 280, 560, 500);
		UI_Arrow arrow = Add<UI_Arrow> (Sprite ("ArrowBtn", root, 460, 280, "btn_arrow").gameObject);
		arrow.btnAnima = Slide (arrow.gameObject, 460, 280, 460, 500);
		arrow.reminderDot = Sprite ("Arrow_Dot", arrow.transform, 30, 30, "red_dot");
		UI_Upgrade upgrade = Add<UI_Upgrade> (Sprite ("UpgradePanel", root, 0, -300, "upgrade_bg").gameObject);
		// The upgrade panel leaves downward instead, from y -300 to -500, below the edge at -360.
		upgrade.panelAnima = Slide (upgrade.gameObject, 0, -300, 0, -500);
		UI_Menu menu = Add<UI_Menu> (Go ("Menu", root));
		menu.menuBtn = Sprite ("MenuBtn", menu.transform, -560, 280, "btn_menu").gameObject;
		menu.menuList = Go ("MenuList", menu.transform, new Vector3 (-560, 180, 0));
		menu.creditsBtn = Sprite ("CreditsBtn", menu.menuList.transform, 0, 0, "btn_credits").gameObject;
		// The list starts hidden. Host.Find skips inactive objects, so "tap CreditsBtn" reports no
		// object until the list is shown.
		menu.menuList.SetActive (false);

		SwingController swing = Add<SwingController> (Go ("SwingController", null));
		swing.swingArea = Sprite ("Swing", root, 0, -100, "swing_area").gameObject;
		swing.swingBar = Add<UISlider> (Go ("SwingBar", root, new Vector3 (0, -200, 0)));
		// swingObjects holds the same two objects laid just above.
		swing.swingObjects = new GameObject[] { swing.swingArea, swing.swingBar.gameObject };

		UI_DistanceSlider slider = Add<UI_DistanceSlider> (Go ("DistanceSlider", root, new Vector3 (0, 300, 0)));
		slider.posTween = Slide (slider.gameObject, 0, 300, 0, 500);
		slider.curDistanceSlider = Add<UISlider> (Go ("CurSlider", slider.transform));
		slider.recordSlider = Add<UISlider> (Go ("RecordSlider", slider.transform));
		// The record label is a child of the thumb, so it moves with the thumb along the record
		// slider.
		slider.recordThumbParent = Sprite ("RecordThumb", slider.recordSlider.transform, 0, 20, "record_flag");
		slider.recordLabel = Label ("Record_Label", slider.recordThumbParent.transform, 0, 20);
		slider.curDisLabel = Label ("CurDis_Label", slider.transform, -300, 0);
		slider.unlockLabel = Label ("Unlock_Label", slider.transform, 300, 0);
		slider.DistanceLabel = Label ("Distance_Label", slider.transform, 0, -30);

		UI_Ball uiBall = LayBallPanel (root);
		// The distance bar gets the very TweenPosition of the ball toggle, so both scripts drive
		// one tween. LayBallPanel must run first, or there is no tween to take.
		slider.BallPosAnima = uiBall.BallPosAnima;
		UI_Character uiCharacter = LayCharacterPanel (root);

		UI_Credits credits = Add<UI_Credits> (Go ("Credits", root));
		credits.backTween = Add<TweenAlpha> (Sprite ("Credits_Back", credits.transform, 0, 0, "credits_bg").gameObject);
		// The alpha goes from 0 to 0.8 over 0.3 seconds, so the backdrop fades in but stays partly
		// transparent.
		credits.backTween.from = 0f;
		credits.backTween.to = 0.8f;
		credits.backTween.duration = 0.3f;
		credits.scaleTween = Add<TweenScale> (Sprite ("Credits_Panel", credits.transform, 0, 0, "credits_panel").gameObject);
		// Only from is set, so the panel grows from a hundredth of its size toward the tween's
		// unset to value.
		credits.scaleTween.from = Vector3.one * 0.01f;
		credits.scaleTween.duration = 0.3f;
		// The label gets its text here because Host.Screen skips labels whose text is empty.
		Label ("Credits_Label", credits.scaleTween.transform, 0, 0).text = "Credits";
		// Credits start inactive and are reached only through menu.ui_Credits, set just below.
		credits.gameObject.SetActive (false);
		menu.ui_Credits = credits;

		uiManager.ui_Ball = uiBall;
		uiManager.ui_character = uiCharacter;
		uiManager.ui_mission = mission;
		uiManager.ui_arrow = arrow;
		uiManager.ui_Upgrade = upgrade;
		uiManager.ui_Menu = menu;

		// GameController.Start reads ball, ui_DistanceSlider and UIManager's ui_Ball as soon as it
		// runs, so these links must be in place before the first frame.
		gameController.ball = ball;
		gameController.ui_DistanceSlider = slider;
		gameController.camController = camController;
		gameController.playerAnimator = playerAnimator;
		gameController.swingController = swing;
		gameController.road = road;
	}

	static Ball LayBall ()
	{
		GameObject go = Go ("Ball", null, Ball.BALL_GENERATE_POINT);
		Add<Rigidbody> (go);
		PhysicMaterial material = new PhysicMaterial ();
		// The sphere and the capsule share one PhysicMaterial, so a change made to it through
		// either collider applies to both.
		Add<SphereCollider> (go).sharedMaterial = material;
		CapsuleCollider capsule = Add<CapsuleCollider> (go);
		capsule.sharedMaterial = material;
		capsule.radius = 0.2f;
		Add<Trajectory> (go);
		// Ball_Parent stays empty here. Host.Screen reports its first active child, and "none"
		// while it has none.
		Go ("Ball_Parent", go.transform);
		GameObject fxPoint = Go ("Fx_Point", go.transform);
		Add<TrailControl> (Go ("Trail_1", fxPoint.transform));
		Go ("Trail_2", fxPoint.transform);
		// Only Trail_1 and Trail_2 start active; the red and blue trails are laid switched off.
		Go ("Trail_1_red", fxPoint.transform).SetActive (false);
		Go ("Trail_1_blue", fxPoint.transform).SetActive (false);
		Add<BallTrigger> (Go ("Ball_Trigger", go.transform));
		// The trigger sphere goes on the child found by name, the same object that carries
		// BallTrigger, so its OnTriggerEnter fires for what touches this sphere.
		Add<SphereCollider> (go.transform.Find ("Ball_Trigger").gameObject).isTrigger = true;
		Ball ball = Add<Ball> (go);
		ball.GoldEat = Effect ("Fx_GoldEat", go.transform);
		ball.BouncerEffect = Effect ("Fx_Bouncer", go.transform);
		return ball;
	}

	static UI_Ball LayBallPanel (Transform root)
	{
		// The golf button is laid at the scene root, not under the UI root, and serves as the
		// prefab registered below.
		GameObject golfButton = Sprite ("GolfButton", null, 0, 0, "ball_bg").gameObject;
		TweenScale pulse = Add<TweenScale> (golfButton);
		pulse.to = Vector3.one * 1.2f;
		pulse.duration = 0.3f;
		// The curve rises to 1 at half time and falls back to 0. The button therefore swells
		// toward 1.2 times its size and ends at its starting scale after 0.3 seconds.
		pulse.animationCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (0.5f, 1f), new Keyframe (1f, 0f));
		Label ("Distance_Label", golfButton.transform, 0, -40);
		Label ("Level_Label", golfButton.transform, 0, 40);
		Sprite ("Golf_Sprite", golfButton.transform, 0, 0, "");
		Sprite ("Lock_Sprite", golfButton.transform, 30, -30, "ball_lock");
		// Registered so that Resources.Load("Prefabs/GolfButton") returns this object.
		Resources.Register ("Prefabs/GolfButton", golfButton);

		UI_Ball uiBall = Add<UI_Ball> (Go ("BallPanel", root));
		Transform panel = uiBall.transform;
		UISprite toggle = Sprite ("BallBtn", root, -560, -250, "btn_ball");
		uiBall.golfSprite = Sprite ("Golf_Sprite", toggle.transform, 0, 0, "ball_icon");
		// The toggle slides off the bottom, from y -250 to -500, below the edge at -360.
		uiBall.BallPosAnima = Slide (toggle.gameObject, -560, -250, -560, -500);
		UISprite back = Sprite ("BallBack", root, -460, -250, "btn_ball_bg");
		uiBall.golfback = Sprite ("BallBack_Sprite", back.transform, 0, 0, "ball_bg_icon");
		uiBall.BackPosAnima = Slide (back.gameObject, -460, -250, -460, -500);
		uiBall.backButton = Sprite ("BallPanel_Back", panel, 0, 0, "fullscreen_back").gameObject;

		// Popups work the other way round from the HUD: they are laid at y -1000, off the bottom,
		// and slide up to 0.
		GameObject popup = Go ("BallPopup", panel, new Vector3 (0, -1000, 0));
		uiBall.popup_Parent = popup.transform;
		uiBall.popup_anima = Slide (popup, 0, -1000, 0, 0);
		uiBall.clipPanelObj = Go ("ClipPanel", popup.transform);
		uiBall.scrollView = Add<UIScrollView> (Go ("ScrollView", uiBall.clipPanelObj.transform));
		// There are four cells a line, 110 apart, so the fourth column sits at -165 + 3 × 110 =
		// 165, mirroring the first.
		UIGrid grid = Add<UIGrid> (Go ("Grid", uiBall.scrollView.transform, new Vector3 (-165, 250, 0)));
		grid.maxPerLine = 4;
		grid.cellWidth = 110f;
		grid.cellHeight = 115f;
		uiBall.gridTrans = grid.transform;
		uiBall.dragScrollView = Add<UIDragScrollView> (uiBall.clipPanelObj);
		// The drag script points at the same scroll view, so drags on the clip panel scroll it.
		uiBall.dragScrollView.scrollView = uiBall.scrollView;
		uiBall.scrollbar = Add<UIScrollBar> (Go ("ScrollBar", popup.transform, new Vector3 (300, 0, 0)));

		UI_RewardCup cup = Add<UI_RewardCup> (Sprite ("RewardCup", panel, -450, -1000, "cup").gameObject);
		cup.posTween = Slide (cup.gameObject, -450, -1000, -450, 0);
		cup.levelLabel = Label ("Cup_Label", cup.transform, 0, -60);
		cup.closeBtn = Sprite ("Cup_Close", cup.transform, 60, 60, "btn_close").gameObject;
		// The cup and the ball panel each hold a reference to the other.
		cup.ui_Ball = uiBall;
		uiBall.ui_RewardCup = cup;
		return uiBall;
	}

	static UI_Character LayCharacterPanel (Transform root)
	{
		UI_Character ui = Add<UI_Character> (Go ("CharacterPanel", root));
		UISprite button = Sprite ("CharacterBtn", root, 560, -250, "btn_character");
		ui.CharacterBtn = Sprite ("Character_Sprite", button.transform, 0, 0, "character_icon");
		ui.CharacterRemindFlag = Sprite ("Character_Remind", button.transform, 30, 30, "red_dot");
		ui.Character_anima = Slide (button.gameObject, 560, -250, 560, -500);
		UISprite back = Sprite ("CharacterBack", root, 460, -250, "btn_character_bg");
		ui.backBtn = Sprite ("CharacterBack_Sprite", back.transform, 0, 0, "character_bg_icon");
		ui.Back_anima = Slide (back.gameObject, 460, -250, 460, -500);
		ui.BigbackButton = Sprite ("Character_BigBack", ui.transform, 0, 0, "fullscreen_back").gameObject;

		GameObject popup = Go ("CharacterPopup", ui.transform, new Vector3 (0, -1000, 0));
		ui.popup_Parent = popup.transform;
		ui.popup_anima = Slide (popup, 0, -1000, 0, 0);
		ui.clipPanelObj = Go ("CharacterClip", popup.transform);
		ui.scrollView = Add<UIScrollView> (Go ("CharacterScroll", ui.clipPanelObj.transform));
		// Same layout as the ball grid: -225 + 3 × 150 = 225, so the columns are centred on the
		// origin.
		ui.parGrid = Add<UIGrid> (Go ("CharacterGrid", ui.scrollView.transform, new Vector3 (-225, 150, 0)));
		ui.parGrid.maxPerLine = 4;
		ui.parGrid.cellWidth = 150f;
		ui.parGrid.cellHeight = 200f;

		// A single item is laid. Its labels and icon stay empty, and so out of Host.Screen, until
		// CharacterItem.Reset fills them from a CharacterData.
		GameObject item = Sprite ("Item00", ui.parGrid.transform, 0, 0, "character_item_bg").gameObject;
		CharacterItem characterItem = Add<CharacterItem> (item);
		characterItem.nameLabel = Label ("Name_Label", item.transform, 0, -70);
		characterItem.iconSprite = Sprite ("Icon_Sprite", item.transform, 0, 0, "");
		characterItem.stateLabel = Label ("State_Label", item.transform, 0, 70);
		characterItem.selectBg = Sprite ("Select_Bg", item.transform, 0, 0, "character_select").gameObject;
		ui.ItemList.Add (characterItem);
		return ui;
	}

	static GameObject Go (string name, Transform parent)
	{
		// A null parent puts the object at the scene root, where local and world positions agree.
		return Go (name, parent, Vector3.zero);
	}

	static GameObject Go (string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject (name);
		// The parent is set before localPosition, so the position is taken relative to the new
		// parent.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Add<T> (GameObject go) where T : Component, new()
	{
		return go.AddComponent<T> ();
	}

	static UISprite Sprite (string name, Transform parent, float x, float y, string spriteName)
	{
		// Sprites and labels are laid at z 0. Host.Screen's edge test looks only at x and y.
		UISprite sprite = Add<UISprite> (Go (name, parent, new Vector3 (x, y, 0)));
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label (string name, Transform parent, float x, float y)
	{
		return Add<UILabel> (Go (name, parent, new Vector3 (x, y, 0)));
	}

	/// <summary>A tween from the laid position to another, forward in 0.3 seconds.</summary>
	static TweenPosition Slide (GameObject go, float fromX, float fromY, float toX, float toY)
	{
		TweenPosition tween = Add<TweenPosition> (go);
		// from repeats the coordinates the object was laid at, so starting the tween does not make
		// it jump.
		tween.from = new Vector3 (fromX, fromY, 0);
		tween.to = new Vector3 (toX, toY, 0);
		tween.duration = 0.3f;
		return tween;
	}

	static ParticleSystem Effect (string name, Transform parent)
	{
		GameObject go = Go (name, parent);
		// The object is deactivated before the ParticleSystem is added. FxManager.ShowFx activates
		// it again before playing.
		go.SetActive (false);
		return Add<ParticleSystem> (go);
	}
}
