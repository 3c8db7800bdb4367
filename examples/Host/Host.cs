// The host's commands: start the scene, let frames pass, tap a named object, press the back key
// and print what the screen shows. The program's input loop and the tests both go through them.
using System;
using System.Text;
using UnityEngine;

public static class Host
{
	const float SCREEN_HALF_WIDTH = 640f;
	const float SCREEN_HALF_HEIGHT = 360f;

	/// <summary>Lays the scene, wakes it and runs half a second of frames.</summary>
	public static void Start ()
	{
		EngineLoop.Reset ();
		HostScene.Lay ();
		EngineLoop.Begin ();
		Wait (0.5f);
	}

	public static void Wait (float seconds)
	{
		int frames = (int)Math.Round (seconds / Time.deltaTime);
		for (int i = 0; i < frames; i++)
			EngineLoop.Frame ();
	}

	/// <summary>The first active object of that name, or null.</summary>
	public static GameObject Find (string name)
	{
		foreach (GameObject go in EngineLoop.Objects)
			if (go.name == name && go.activeInHierarchy)
				return go;
		return null;
	}

	/// <summary>A click on the object, as NGUI delivers it, then one frame; null when done.</summary>
	public static string Tap (string name)
	{
		GameObject go = Find (name);
		if (go == null)
			return "no active object named " + name;
		go.SendMessage ("OnClick");
		EngineLoop.Frame ();
		return null;
	}

	public static void Back ()
	{
		Input.PressKey (KeyCode.Escape);
		EngineLoop.Frame ();
	}

	/// <summary>
	/// One line on the scene, then each widget that is active, enabled, not transparent and on the
	/// screen, with some text if a label: its name with its label text, sprite name or value.
	/// </summary>
	public static string Screen ()
	{
		StringBuilder text = new StringBuilder ();
		text.AppendFormat ("state {0} | gold {1} | record {2} m | ball {3} | player {4} | camera {5}\n",
			GameController.gameState, PlayerPrefsManager.Gold, PlayerPrefsManager.MaxDistance,
			ActiveChild ("Ball/Ball_Parent"), ActiveChild ("Player"), CameraController.GetCamController ().CurView);
		foreach (GameObject go in EngineLoop.Objects) {
			UIWidget widget = go.GetComponent<UIWidget> ();
			if (widget == null || !widget.enabled || widget.alpha <= 0f || !go.activeInHierarchy || (widget is UILabel && ((UILabel)widget).text == ""))
				continue;
			Vector3 pos = go.transform.position;
			if (Math.Abs (pos.x) > SCREEN_HALF_WIDTH || Math.Abs (pos.y) > SCREEN_HALF_HEIGHT)
				continue;
			text.Append ("  ").Append (go.name);
			if (widget is UILabel)
				text.Append (": ").Append (((UILabel)widget).text);
			else if (widget is UISprite)
				text.Append (" [").Append (((UISprite)widget).spriteName).Append ("]");
			else if (widget is UISlider)
				text.Append (" = ").Append (((UISlider)widget).value.ToString ("0.00", System.Globalization.CultureInfo.InvariantCulture));
			text.Append ('\n');
		}
		return text.ToString ();
	}

	static string ActiveChild (string path)
	{
		GameObject root = Find (path.Split ('/') [0]);
		Transform parent = path.Contains ("/") ? root.transform.Find (path.Substring (path.IndexOf ('/') + 1)) : root.transform;
		for (int i = 0; i < parent.childCount; i++)
			if (parent.GetChild (i).gameObject.activeSelf)
				return parent.GetChild (i).name;
		return "none";
	}
}
