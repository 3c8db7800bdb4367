// Small replacement of the NGUI members that the game's scripts call: widgets hold their text,
// sprite name, colour and value; the scroll view, grid and tweens move transforms. No drawing.
// Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive (state);
	}
}

public partial class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);
	public delegate void BoolDelegate (GameObject go, bool state);
	public delegate void VectorDelegate (GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	public static UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener> ();
		return listener != null ? listener : go.AddComponent<UIEventListener> ();
	}

	void OnClick ()
	{
		if (onClick != null)
			onClick (gameObject);
	}

	void OnPress (bool isPressed)
	{
		if (onPress != null)
			onPress (gameObject, isPressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (onDrag != null)
			onDrag (gameObject, delta);
	}
}

public class UIRect : MonoBehaviour
{
	private float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>The nearest UIRect above this one.</summary>
	public UIRect parent {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIRect rect = t.GetComponent<UIRect> ();
				if (rect != null)
					return rect;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>Sizes the widget to its art; there is no art here.</summary>
	public void MakePixelPerfect ()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISlider : UIWidget
{
	public float value;
}

public class UIScrollBar : UIWidget
{
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	private bool hasStart;
	private Vector3 startPos;

	void Awake ()
	{
		hasStart = true;
		startPos = transform.localPosition;
	}

	/// <summary>Moves the view back to where it was laid.</summary>
	public void ResetPosition ()
	{
		if (hasStart)
			transform.localPosition = startPos;
	}

	public void MoveRelative (Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	private bool pressed;

	public void OnPress (bool isPressed)
	{
		pressed = isPressed;
	}

	public void OnDrag (Vector2 delta)
	{
		if (pressed && scrollView != null)
			scrollView.MoveRelative (new Vector3 (0f, delta.y, 0f));
	}
}

/// <summary>Lays the active children in rows of maxPerLine, left to right, top to bottom.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 1;
	public float cellWidth = 100f;
	public float cellHeight = 100f;

	public void Reposition ()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild (i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3 ((index % maxPerLine) * cellWidth, -(index / maxPerLine) * cellHeight, 0f);
			index++;
		}
	}
}

public class EventDelegate
{
	public delegate void Callback ();
}

/// <summary>
/// A tween moves its factor from 0 to 1 (forward) or back to 0 (reverse) over duration seconds
/// while enabled, applies animationCurve to it, and calls the finished callbacks at the end.
/// Tweens start disabled, waiting for PlayForward or PlayReverse.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public AnimationCurve animationCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (1f, 1f));
	public float tweenFactor;
	private AnimationOrTween.Direction mDirection = AnimationOrTween.Direction.Forward;
	private List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback> ();

	public UITweener ()
	{
		enabled = false;
	}

	public AnimationOrTween.Direction direction { get { return mDirection; } }

	public void PlayForward ()
	{
		mDirection = AnimationOrTween.Direction.Forward;
		enabled = true;
	}

	public void PlayReverse ()
	{
		mDirection = AnimationOrTween.Direction.Reverse;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction: 0 forward, 1 in reverse.</summary>
	public void ResetToBeginning ()
	{
		tweenFactor = mDirection == AnimationOrTween.Direction.Reverse ? 1f : 0f;
		Sample ();
	}

	public void SetOnFinished (EventDelegate.Callback callback)
	{
		onFinished.Clear ();
		onFinished.Add (callback);
	}

	void Update ()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		tweenFactor = Mathf.Clamp01 (tweenFactor + step * (int)mDirection);
		Sample ();
		if ((mDirection == AnimationOrTween.Direction.Forward && tweenFactor >= 1f) ||
			(mDirection == AnimationOrTween.Direction.Reverse && tweenFactor <= 0f)) {
			enabled = false;
			foreach (EventDelegate.Callback callback in onFinished.ToArray ())
				callback ();
		}
	}

	private void Sample ()
	{
		OnUpdate (animationCurve.Evaluate (tweenFactor));
	}

	protected abstract void OnUpdate (float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate (float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate (float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate (float factor)
	{
		GetComponent<UIRect> ().alpha = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate (float factor)
	{
		GetComponent<UIWidget> ().color = Color.Lerp (from, to, factor);
	}
}
