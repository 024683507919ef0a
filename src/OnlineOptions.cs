/*
 * Shows whether online play is enabled and covers the panel with a screen while it is off. Also
 * shows the saved player name and opens the high-score popup when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineOptions : MonoBehaviour {

	public Image disabledScreen;
	public Text nameField;
	public Text enabledText;
	public UIManager uiManager;
	GameManager gameManager = GameManager.Instance;

	public void ButtonPressed()
	{
		uiManager.OpenPopupMenu(PopupMenu.HIGH_SCORE_POPUP);
	}

	public void Reset()
	{
		if(gameManager.saveData.LoadOnlineEnabled())
		{
			enabledText.text = "enabled";
			disabledScreen.enabled = false;
		}else
		{
			enabledText.text = "disabled";
			disabledScreen.enabled = true;
		}
		
		nameField.text = gameManager.saveData.LoadPlayerName();
		// An empty saved name shows a placeholder instead of a blank field.
		if(nameField.text.Equals(string.Empty))
			nameField.text = "Not Set";
	}

}
