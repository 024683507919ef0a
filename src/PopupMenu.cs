/*
 * Shows one named popup at a time inside Holder. Open hides all four popups, activates the one
 * whose name matches a static constant, and nudges Holder up so that Update eases it back to the
 * origin. The back button either hands off to the score list or resets and opens the main menu.
 */
using UnityEngine;

public class PopupMenu : MonoBehaviour 
{
    public static string HIGH_SCORE_POPUP = "HighScorePopup";
    public static string CLEAR_SAVE_POPUP = "ClearSavePopup";
    public static string SCORE_LIST_POPUP = "HighScoreList";
    public static string QUIT_GAME_POPUP = "QuitGamePopup";

    public HighScorePopup highScorePopup;
    public ClearSavePopup clearSavePopup;
    public HighScoreList scoreListPopup;
    public Transform quitGamePopup;
    public UIFader Fader;
    public Transform Holder;
    public UIManager uiManager;

    private GameManager gameManager = GameManager.Instance;

    public void Open(string _popup)
	{
        // The 25-unit offset is eased back to zero in Update, so each opening drops into place.
        Holder.localPosition += Vector3.up * 25;

		highScorePopup.gameObject.SetActive(false);
		clearSavePopup.gameObject.SetActive(false);
		scoreListPopup.gameObject.SetActive(false);
        quitGamePopup.gameObject.SetActive(false);

		// Strings compare by content, and an unknown name leaves every popup hidden.
		if (_popup == HIGH_SCORE_POPUP)
		{
			highScorePopup.gameObject.SetActive(true);
            highScorePopup.Open();
		}
		else if (_popup == CLEAR_SAVE_POPUP)
		{
			clearSavePopup.gameObject.SetActive(true);
		}
		else if (_popup == SCORE_LIST_POPUP)
		{
			scoreListPopup.gameObject.SetActive(true);
		}
        else if (_popup == QUIT_GAME_POPUP)
        {
            quitGamePopup.gameObject.SetActive(true);
        }
    }

	private void Start()
	{
		Fader.FadeOutCompleted += fadeCompleted;
    }

	void fadeCompleted()
	{
		// Once the fader finishes fading out, an open score list refreshes its entries.
		if (scoreListPopup.gameObject.activeSelf)
		{
			scoreListPopup.UpdateList();
        }
    }

    void Update()
    {
        if (Vector3.Distance(Holder.localPosition, Vector3.zero) > 0.005f)
        {
            // Unscaled time keeps the ease at real-time speed, even while time is stopped.
            Holder.localPosition = Vector3.Lerp(Holder.localPosition, Vector3.zero, 10 * Time.unscaledDeltaTime);
        }
    }

    public void BackButtonPressed()
	{
		if (scoreListPopup.gameObject.activeSelf)
		{
			scoreListPopup.BackButtonPressed();
		}
		else
		{
        uiManager.MainMenu.Reset();
		uiManager.OpenMainMenu();
	}
}
}
