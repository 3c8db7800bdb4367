using UnityEngine;

/// <summary>
/// The menu button opens or closes the menu list, which holds the credits button; the ball and
/// character panels open the list while they are shown.
/// </summary>
public class UI_Menu : MonoBehaviour
{
	public GameObject menuBtn;
	public GameObject menuList;
	public GameObject creditsBtn;
	public UI_Credits ui_Credits;

	void Start ()
	{
		UIEventListener.Get (menuBtn).RegisterButtonMethod (OnMenuClicked, UIManager.UIType.None, true);
		UIEventListener.Get (creditsBtn).RegisterButtonMethod (OnCreditsClicked, UIManager.UIType.None, false);
	}

	void OnMenuClicked (GameObject button)
	{
		if (menuList.activeSelf) {
			SetMenuDisabled ();
		} else {
			SetMenuEnabled ();
		}
	}

	void OnCreditsClicked (GameObject button)
	{
		ui_Credits.PopupShow (button);
	}

	public void SetMenuEnabled ()
	{
		NGUITools.SetActive (menuList, true);
	}

	public void SetMenuDisabled ()
	{
		NGUITools.SetActive (menuList, false);
	}
}
