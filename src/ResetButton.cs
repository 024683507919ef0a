/*
 * Opens the clear-save confirmation popup through the UI manager.
 */
using UnityEngine;

public class ResetButton : MonoBehaviour 
{
    public UIManager uiManager;

    public void ButtonPressed()
	{
		uiManager.OpenPopupMenu(PopupMenu.CLEAR_SAVE_POPUP);
    }
}
