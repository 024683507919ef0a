/*
 * Handles the two answers of a clear-save prompt: yes calls saveData.RemoveSaves(10), and both
 * answers return to the main menu.
 */
using UnityEngine;

public class ClearSavePopup: MonoBehaviour {

	public UIManager UIManager;
	GameManager gameManager = GameManager.Instance;

	public void YesButtonClicked() {
		print ("pressed yes button");
		this.gameManager.saveData.RemoveSaves (10);
		UIManager.OpenMainMenu ();
	}

	public void NoButtonClicked() {
		print ("pressed no button");
		UIManager.OpenMainMenu ();
	}
}
