/*
 * The program's own start inside the scene. Start loads the saved progress and the tables, wires
 * the ball panel to the ball and the ball to the distance bar, and puts the game in the swing
 * state. StartShot launches the ball (Run); a tap during the flight arms a click bounce that the
 * ball spends at its next contact, three at most a shot. When the ball stops it calls ShowFlag,
 * which saves the record, pays the reward, updates the missions, returns to the swing state and
 * unlocks the next ball when the shot reached its distance.
 */
using UnityEngine;

public class GameController : MonoSingleton<GameController>
{
	public enum GameState
	{
		Swing,
		Run,
	}

	public static GameState gameState = GameState.Swing;
	public const int MaxUpgradeTimes = 3;
	private const int MAX_BOUNCE_TIMES = 3;

	public Ball ball;
	public UI_DistanceSlider ui_DistanceSlider;
	public CameraController camController;
	public PlayerAnimator playerAnimator;
	public SwingController swingController;
	public Road road;
	public MissionManager CurMissionManager = new MissionManager ();

	[HideInInspector]
	public int RemainBounceTimes;
	[HideInInspector]
	public bool willBounceWhileCollision;
	private bool isClickBounceEnabled;
	private bool isSwingAnimaShown = true;
	private float hideSwingTime = -1f;

	void Start ()
	{
		PlayerPrefsManager.InitatePlayerPrefs ();
		DataManager.InitData ();
		MonoSingleton<UIManager>.Instance.ui_Ball.OnBallChanged += ball.ChangeBall;
		ball.distanceUIUpdate += ui_DistanceSlider.UpdateDistanceSlider;
		ball.ResetBallState ();
		ui_DistanceSlider.ResetUI ();
		gameState = GameState.Swing;
	}

	void Update ()
	{
		if (hideSwingTime >= 0f) {
			hideSwingTime -= Time.deltaTime;
			if (hideSwingTime < 0f) {
				swingController.SetObjectActive (false);
			}
		}
	}

	public bool IsSwingAnimaShown {
		get { return isSwingAnimaShown; }
	}

	/// <summary>
	/// Launches the ball with the swing's evaluation and slides the distance bar in.
	/// </summary>
	public void StartShot (EularEvaluation evaluation)
	{
		ball.FxSet (evaluation);
		ball.SwingTheBall ();
		gameState = GameState.Run;
		ui_DistanceSlider.SliderShow ();
	}

	/// <summary>
	/// A tap during the flight: the ball bounces at its next contact, while bounces remain.
	/// </summary>
	public void ClickBounceTap ()
	{
		if (isClickBounceEnabled && RemainBounceTimes > 0) {
			willBounceWhileCollision = true;
		}
	}

	/// <summary>
	/// The ball spent the armed bounce.
	/// </summary>
	public void SetCollision ()
	{
		willBounceWhileCollision = false;
		RemainBounceTimes--;
	}

	public void SetClickBounceEnabled ()
	{
		isClickBounceEnabled = true;
		willBounceWhileCollision = false;
		RemainBounceTimes = MAX_BOUNCE_TIMES;
	}

	public void SetClickBounceDisabled ()
	{
		isClickBounceEnabled = false;
		willBounceWhileCollision = false;
	}

	public void ShowFlag (Vector3 pos)
	{
		int distance = (int)pos.z;
		if (distance > PlayerPrefsManager.MaxDistance) {
			PlayerPrefsManager.MaxDistance = distance;
			PlayerPrefsManager.MaxDistanceX = pos.x;
			PlayerPrefsManager.MaxDistanceY = pos.y;
		}
		if (distance > 0) {
			CurMissionManager.UpdateMissionValue (GameDefine.MISSIONTYPE.FLY_DISTANCE, distance);
		}
		PlayerPrefsManager.Gold = PlayerPrefsManager.Gold + (long)Singleton<DataCalManager>.Instance.GetBall (PlayerPrefsManager.CurBall).Reward;

		int nextID = PlayerPrefsManager.GetBallMaxID () + 1;
		bool isUnlock = nextID <= UI_Ball.BallCount && distance >= UpdateUnlockDistance ();

		gameState = GameState.Swing;
		ball.ResetBallState ();
		ui_DistanceSlider.ResetUI ();
		if (isUnlock) {
			MonoSingleton<UIManager>.Instance.ui_Ball.UnlockBalls (nextID);
		}
	}

	/// <summary>
	/// The launch drag; it falls as the speed level rises.
	/// </summary>
	public float GetSpeed ()
	{
		return 0.1f / PlayerPrefsManager.Speed_Level;
	}

	public float GetElastic ()
	{
		return PlayerPrefsManager.Elasticity_Level / 10f;
	}

	/// <summary>
	/// The unlock distance of the next ball; past the last ball, that of the last.
	/// </summary>
	public int UpdateUnlockDistance ()
	{
		int nextID = PlayerPrefsManager.GetBallMaxID () + 1;
		if (nextID > UI_Ball.BallCount) {
			nextID = UI_Ball.BallCount;
		}
		return Singleton<DataCalManager>.Instance.GetBall (nextID).UnlockDis;
	}

	public void ShowSwingAnima ()
	{
		isSwingAnimaShown = true;
		hideSwingTime = -1f;
		swingController.SetObjectActive (true);
	}

	/// <summary>
	/// The swing stops taking taps at once; its objects hide after delay seconds.
	/// </summary>
	public void HideSwingAnima (float delay)
	{
		isSwingAnimaShown = false;
		hideSwingTime = delay;
	}

	/// <summary>
	/// No upgrade guide is among these scripts, so there is nothing to show again.
	/// </summary>
	public void ShowGuildUpgrad ()
	{
	}

	/// <summary>
	/// No offline reward popup is among these scripts, so there is nothing to show again.
	/// </summary>
	public void ReShowOffline ()
	{
	}
}
