using UnityEngine;

/// <summary>
/// One character of the character panel: its name, icon, state and selected background. A tap on
/// a claimable character (state 1) claims it (state 2); any tap then calls back with the index.
/// </summary>
public class CharacterItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite iconSprite;
	public UILabel stateLabel;
	public GameObject selectBg;

	private CharacterData data;
	private int index;
	private Void_Int_Delegate callback;

	void Awake ()
	{
		UIEventListener.Get (gameObject).RegisterButtonMethod (OnItemClicked, UIManager.UIType.Character, false);
	}

	public void Reset (CharacterData data, int index, Void_Int_Delegate callback)
	{
		this.data = data;
		this.index = index;
		this.callback = callback;
		nameLabel.text = data.Name;
		iconSprite.spriteName = data.Icon;
		iconSprite.transform.localPosition = data.GetIconPos ();
		UpdateState ();
		ChangeSelectBg (PlayerPrefsManager.GetCurCharacter ());
	}

	public void ChangeSelectBg (int selectIndex)
	{
		NGUITools.SetActive (selectBg, selectIndex == index);
	}

	void UpdateState ()
	{
		int state = PlayerPrefsManager.GetCharacterState (data.ID);
		if (state == 2) {
			stateLabel.text = "Owned";
		} else if (state == 1) {
			stateLabel.text = "Claim";
		} else {
			stateLabel.text = "Locked";
		}
	}

	void OnItemClicked (GameObject button)
	{
		if (PlayerPrefsManager.GetCharacterState (data.ID) == 1) {
			PlayerPrefsManager.SetCharacterState (data.ID, 2);
			UpdateState ();
		}
		callback (index);
	}
}
