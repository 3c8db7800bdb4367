using UnityEngine;

/// <summary>
/// The cup beside the ball panel shows the highest level reached. During an unlock it shows the
/// new level, and once the panel is in place its close button ends the forced unlock.
/// </summary>
public class UI_RewardCup : MonoBehaviour
{
	public TweenPosition posTween;
	public UILabel levelLabel;
	public GameObject closeBtn;
	public UI_Ball ui_Ball;

	void Start ()
	{
		UIEventListener.Get (closeBtn).RegisterButtonMethod (OnCloseClicked, UIManager.UIType.Ball, false);
		NGUITools.SetActive (closeBtn, false);
	}

	public void RewardCupShow ()
	{
		levelLabel.text = "Level " + PlayerPrefsManager.GetBallMaxID ();
		posTween.PlayForward ();
	}

	public void RewardCupHide ()
	{
		posTween.PlayReverse ();
	}

	public void LevelUp (int id)
	{
		levelLabel.text = "Level " + id;
	}

	public void OnPosTweenFinished ()
	{
		NGUITools.SetActive (closeBtn, true);
	}

	void OnCloseClicked (GameObject button)
	{
		NGUITools.SetActive (closeBtn, false);
		ui_Ball.SetForeUnLockState ();
	}
}
