/*
 * The swing: a meter swings from 0 to 1 and back each second while the game waits for a swing,
 * and a tap on the swing area launches the ball with the meter's value. Near the top of the meter
 * the swing is Great or Perfect. A tap during the flight asks for a click bounce instead.
 */
using UnityEngine;

public class SwingController : MonoSingleton<SwingController>
{
	private const float PERFECT_VALUE = 0.9f;
	private const float GREAT_VALUE = 0.7f;
	private const float SWING_ANGLE = 45f;

	public GameObject swingArea;
	public UISlider swingBar;
	public GameObject[] swingObjects;

	private float swingTime;
	private float swingValue;

	void Start ()
	{
		UIEventListener.Get (swingArea).RegisterButtonMethod (OnSwingClicked, UIManager.UIType.None, false);
	}

	void Update ()
	{
		if (GameController.gameState == GameController.GameState.Swing) {
			swingTime += Time.deltaTime;
			swingValue = Mathf.PingPong (swingTime, 1f);
			swingBar.value = swingValue;
		}
	}

	void OnSwingClicked (GameObject button)
	{
		GameController gameController = MonoSingleton<GameController>.Instance;
		if (GameController.gameState == GameController.GameState.Run) {
			gameController.ClickBounceTap ();
		} else if (gameController.IsSwingAnimaShown) {
			gameController.StartShot (GetEvaluation ());
		}
	}

	EularEvaluation GetEvaluation ()
	{
		if (swingValue >= PERFECT_VALUE) {
			return EularEvaluation.Perfect;
		}
		if (swingValue >= GREAT_VALUE) {
			return EularEvaluation.Great;
		}
		return EularEvaluation.Normal;
	}

	/// <summary>
	/// Up and forward at SWING_ANGLE, from the current ball's PowerHit: half of it at the bottom of
	/// the meter, all of it at the top, and a tenth more for each strength level.
	/// </summary>
	public Vector3 GetForce ()
	{
		float power = Singleton<DataCalManager>.Instance.GetBall (PlayerPrefsManager.CurBall).PowerHit;
		power *= (0.5f + 0.5f * swingValue) * (1f + 0.1f * (PlayerPrefsManager.Stength_Level - 1));
		Quaternion angle = Quaternion.Euler (-SWING_ANGLE, 0f, 0f);
		return angle * Vector3.forward * power;
	}

	public void SetObjectActive (bool active)
	{
		for (int i = 0; i < swingObjects.Length; i++) {
			UnityVersionUtil.SetActiveRecursive (swingObjects [i], active);
		}
	}
}
