/*
 * Drives the distance bar shown during a shot. ResetUI fetches the unlock distance, places the
 * record marker as a fraction of it, zeroes the current bar and slides the bar away.
 * UpdateDistanceSlider is then fed each new distance. SliderShow and SliderHide swap the bar with
 * the mission, character and arrow buttons by playing the tweens in opposite directions.
 */
using UnityEngine;

public class UI_DistanceSlider : UI_Normal
{
	/// <summary>
	/// Band for SetRecorderAlpha: while the current value is between 0.054 below and 0.11 above the
	/// record value, the record marker fades to ALPHA_VALUE.
	/// </summary>
	const float OFFSET_ALPHA_DOWN = 0.11f; //差值小于该值则透明度减弱
	const float OFFSET_ALPHA_UP = -0.054f; //差值大于该值则透明度减弱
	const float ALPHA_VALUE = 0.5f; //透明度应该减弱的值

	public UISlider curDistanceSlider;
	public UISlider recordSlider;

	public UILabel curDisLabel;
	public UILabel recordLabel;
	public UILabel unlockLabel;
	/// <summary>
	/// 当前级别的解锁距离
	/// </summary>
	private int sliderMaxValue;

	public UIWidget recordThumbParent;


	/// <summary>
	/// 刷新滑动条的频率计数,每若干帧刷新一次
	/// </summary>
	private int updateSliderFrame = 0;

	public TweenPosition posTween;
	public UILabel DistanceLabel;//距离终点


	public TweenPosition BallPosAnima;

	public override UIManager.UIType uiType {
		get {
			return UIManager.UIType.None;
		}
	}
	protected override void Awake ()
	{
		base.Awake ();
	}
	/// <summary>
	/// Inits this instance.
	/// </summary>
	protected override void Init ()
	{
	}
	/// <summary>
	/// Sets the unlock label. 设置锁的label
	/// </summary>
	private void SetUnlockLabel ()
	{
		//获取解锁距离
		sliderMaxValue = MonoSingleton<GameController>.Instance.UpdateUnlockDistance ();
		// Both sliders divide by sliderMaxValue, which is why ResetUI calls this first.
		unlockLabel.text = sliderMaxValue.ToString () + "m";
	}
	/// <summary>
	/// Sets the record slider.设置distance的滑动条.
	/// </summary>
	private void SetRecordSlider ()
	{
		//获取最好距离值
		int recordDistance = PlayerPrefsManager.MaxDistance;
		//如果记录为0隐藏记录widget
		if (recordDistance == 0) {
			// A record of 0 hides the marker, and the slider value below still becomes 0.
			UnityVersionUtil.SetActiveRecursive (recordThumbParent.gameObject, false);
		} else {
			UnityVersionUtil.SetActiveRecursive (recordThumbParent.gameObject, true);
		}
		//记录滑动条的值等于最好记录/解锁距离
		recordSlider.value = (float)recordDistance / sliderMaxValue;
		//记录滑动条顶部的记录Label
		recordLabel.text = recordDistance.ToString () + "m";
		//记录标记不透明
		recordThumbParent.alpha = 1f;
	}
	/// <summary>
	/// Sets the current slider.设置当前滑块.
	/// </summary>
	/// <param name="distance">Distance.</param>
	private void SetCurSlider (float distance)
	{
		//设置滑动条的当前值
		curDistanceSlider.value = distance / sliderMaxValue;

		//当前滑动条接近终点
		if (curDistanceSlider.value > 0.98f) {
			//上方红色距离Label的隐藏
			if (DistanceLabel.enabled) {
				// Beyond 0.98 of the unlock distance, such as past 980 m of 1000 m, the red
				// distance label is hidden.
				DistanceLabel.enabled = false;
			}
		} else {
			//上方红色距离Label打开
			if (!DistanceLabel.enabled) {
				DistanceLabel.enabled = true;
			}
		}
		//每两帧刷新一次距离文字
		if (updateSliderFrame == 1) {
			//当前距离Label
			curDisLabel.text = ((int)distance).ToString () + "m";
			// The counter alternates between 0 and 1, so the text is rewritten on every second
			// call rather than every call.
			updateSliderFrame = 0;
		} else {
			updateSliderFrame++;
		}
	}
	/// <summary>
	/// Resets the UI.重新给UI赋值
	/// </summary>
	public override void ResetUI ()
	{
		//设置锁的状态
		SetUnlockLabel ();
		//distance滑动条的状态
		SetRecordSlider ();
		//当前滑动条状态
		SetCurSlider (0f);
		// ResetUI leaves the bar hidden until SliderShow brings it in.
		SliderHide ();
	}

	public void UpdateDistanceSlider (float distance)
	{
		//设置当前滑动条的值
		SetCurSlider (distance);
		//设置滑动条透明度
		SetRecorderAlpha ();
	}
	/// <summary>
	/// Sets the recorder alpha设置滑动条透明度.
	/// </summary>
	private void SetRecorderAlpha ()
	{
		//当前滑动条与记录滑动条的差值
		float deltaDis = curDistanceSlider.value - recordSlider.value;
		// With current 0.50 and record 0.45, the difference is 0.05, inside the band, so alpha is
		// 0.5; current 0.60 gives 0.15, outside the band, so alpha is 1.
		if (OFFSET_ALPHA_UP < deltaDis && deltaDis < OFFSET_ALPHA_DOWN) {
			recordThumbParent.alpha = ALPHA_VALUE;
		} else {
			recordThumbParent.alpha = 1f;
		}
	}
	/// <summary>
	/// Sliders the show.呼出滑动条
	/// </summary>
	public void SliderShow ()
	{
		// posTween plays in reverse to show the bar and forward in SliderHide to hide it;
		// BallPosAnima does the opposite.
		posTween.PlayReverse ();

		BallPosAnima.ResetToBeginning ();
		BallPosAnima.PlayForward ();
		//隐藏任务按钮
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnHide ();
		//隐藏人物按钮
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnHide ();
		//隐藏箭头按钮
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnHide ();
	}
	/// <summary>
	/// Sliders the hide.收起滑动条
	/// </summary>
	public void SliderHide ()
	{
		posTween.ResetToBeginning ();
		posTween.PlayForward ();

		BallPosAnima.PlayReverse ();
		//打开任务按钮
		MonoSingleton<UIManager>.Instance.ui_mission.MissionBtnShow ();
		//打开人物按钮
		MonoSingleton<UIManager>.Instance.ui_character.CharacterBtnShow ();
		//打开箭头按钮
		MonoSingleton<UIManager>.Instance.ui_arrow.ArrowBtnShow ();
	}
}
