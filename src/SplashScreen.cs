/*
 * Shows the splash until it is touched, then fades in a cover. Once faded, it opens the high-score
 * setup popup or the main menu, then hides itself.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour 
{
	public UIFader splashFader;
	public UIFader blackSplashFader;
	public UIManager uiManager;

	private GameManager gameManager = GameManager.Instance;

	private void Start()
	{
		blackSplashFader.FadeOut();
	}

	private void SetInit()
	{	
	}

	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Time stops while the game is hidden and resumes at normal speed when it is shown.
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
        }
    }

	public void ButtonPressed()
	{
        uiManager.SplashScreenTouched();

        splashFader.FadeIn();
		// Removing the handler before adding it keeps repeated presses from registering fadedIn
		// twice.
		splashFader.FadeInCompleted -= fadedIn;
		splashFader.FadeInCompleted += fadedIn;

        gameManager.soundManager.PlayUISound(15, 0.5f);
    }

	void fadedIn()
	{
		if (!gameManager.saveData.IsOnlineSetup())
		{
			uiManager.OpenPopupMenu(PopupMenu.HIGH_SCORE_POPUP);
		}
		else
		{
			uiManager.MainMenu.Reset();
			uiManager.GameMenuFadedOut();
        }

        gameObject.SetActive(false);
    }
}
