/*
 * Settings popup for online scores, with an on/off toggle and a player-name field. Open loads the
 * saved state into the controls. NextButtonPressed saves through SetPlayerOnlineScores and returns
 * to the main menu, unless online is on and the name is blank, in which case it blinks an error
 * instead. BackButtonPressed leaves without saving.
 */
using UnityEngine;
using System.Collections;

public class HighScorePopup : MonoBehaviour {
	GameManager gameManager = GameManager.Instance;

	public Sprite toggle_on;
	public Sprite toggle_off;

	public UnityEngine.UI.Image toggleImage;
	public UnityEngine.UI.Toggle toggleButton;
	public UnityEngine.UI.Image cover;

	public UnityEngine.UI.InputField inputField;
	public UnityEngine.UI.Text inputError;

	public UIManager UIManager;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

	}

	public void Open () {
		// The toggle shows off only when online is set up and explicitly disabled; before setup it
		// defaults to on.
		if (gameManager.saveData.IsOnlineSetup () && gameManager.saveData.LoadOnlineEnabled () == false) {
			toggleButton.isOn = false;
		} else {
			toggleButton.isOn = true;
		}
		inputField.text = gameManager.saveData.LoadPlayerName ();
	}

	/// <summary>
	/// Only plays a click and swaps the sprite and cover; the saved setting changes in
	/// NextButtonPressed.
	/// </summary>
	public void Toggle(bool _toggle) {
		this.gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
		setImage (_toggle);
	}

	void setImage (bool _toggle) {
		if (_toggle) {
			toggleImage.sprite = toggle_on;
			cover.enabled = false;
		} else {
			toggleImage.sprite = toggle_off;
			cover.enabled = true;
		}
	}

	/// <summary>
	/// Hides the error as soon as any text is present; clearing the field does not bring it back.
	/// </summary>
	public void textInput (string _input) {
		if (_input.Length > 0) {
			inputError.enabled = false;
		}
	}

	public void NextButtonPressed() {
		// With online on, an empty or spaces-only name fails, and an accepted name is saved
		// upper-cased.
		if (toggleButton.isOn == true) {
			
			// Check for non whitespace
			if (inputField.text == string.Empty || stringIsNotWhiteSpace( inputField.text ) == false) {
				StartCoroutine(blinkError());
			} else { 
				gameManager.saveData.SetPlayerOnlineScores (true, inputField.text.ToUpper ());
				UIManager.MainMenu.Reset ();
				UIManager.OpenMainMenu ();
			}
		} else {
			// With online off, the name is saved as typed, unchecked and not upper-cased.
			gameManager.saveData.SetPlayerOnlineScores (false, inputField.text);
			UIManager.MainMenu.Reset ();
			UIManager.OpenMainMenu ();
		}
	}

	public void BackButtonPressed() {
		UIManager.MainMenu.Reset ();
		UIManager.OpenMainMenu ();
	}

	/// <summary>
	/// Blinks the error twice, 0.2 s on and 0.1 s off, with a click at each change, and leaves it
	/// visible at the end.
	/// </summary>
	System.Collections.IEnumerator blinkError() {

		this.gameManager.soundManager.PlayUISound(UISOUND.EMPTYCLICK, 1f);
		
		float blinkspeed = 0.2f;

		inputError.enabled = true;
		yield return new WaitForSeconds (blinkspeed);
		this.gameManager.soundManager.PlayUISound(UISOUND.EMPTYCLICK, 0.5f);
		inputError.enabled = false;
		yield return new WaitForSeconds (blinkspeed / 2);

		this.gameManager.soundManager.PlayUISound(UISOUND.EMPTYCLICK, 1f);
		inputError.enabled = true;
		yield return new WaitForSeconds (blinkspeed);
		this.gameManager.soundManager.PlayUISound(UISOUND.EMPTYCLICK, 0.5f);
		inputError.enabled = false;
		yield return new WaitForSeconds (blinkspeed / 2);
		inputError.enabled = true;
	}

	/// <summary>
	/// Returns true at the first character that is not a space, so an empty string gives false;
	/// only ' ' counts as blank.
	/// </summary>
	bool stringIsNotWhiteSpace(string _string) {
		bool returnBool = false;
		for(int i = 0; i < _string.Length; i++) {
			if(_string[i] != ' ') {
				returnBool = true;
				break;
			}
		}
		return returnBool;
	}
}
