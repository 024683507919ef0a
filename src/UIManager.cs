/*
 * Switches between a splash screen, main menu, game menu and popup by tracking which is showing in
 * boolean flags and cross-fading between them. Opening a screen starts a fade-in on the current
 * menu's fader. When that fader reports completion, the matching handler deactivates that menu,
 * activates the next one and fades its cover away. Escape quits from the splash screen, or
 * otherwise calls the back handler of the popup or the showing menu.
 */
using UnityEngine;

using MelteRio;

public class UIManager : MonoBehaviour {

    public MainMenu MainMenu;
    public GameMenu GameMenu;
    public SplashScreen SplashScreen;
    public PopupMenu PopupMenu;

	public GameManager gameManager = GameManager.Instance;

    bool showingSplashScreen = true;
    bool showingPopup = false;
    bool showingMainMenu = false;
    bool showingGameMenu = false;

    // Use this for initialization
    void Start () {
        // A fader's fade-in covers its menu, so its completion marks the point where that menu has
        // left view, which is why the handlers are named FadedOut.
        MainMenu.Fader.FadeInCompleted += MainMenuFadedOut;
        GameMenu.Fader.FadeInCompleted += GameMenuFadedOut;
        PopupMenu.Fader.FadeInCompleted += PopupMenuFadedOut;

        // Cycling the main menu's active state lets any enable-time setup on it run again. The
        // game menu and popup start hidden.
        MainMenu.gameObject.SetActive(false);
        MainMenu.gameObject.SetActive(true);

        GameMenu.gameObject.SetActive(false);
        PopupMenu.gameObject.SetActive(false);

        if ( gameManager.testingLevel )
        {
            OpenGameMenu();
        }
    }

    private void Update()
    {
        // Handle Back key press
        if (Input.GetKeyDown(KeyCode.Escape)) {

            // The checks run in this order, so the splash screen takes precedence over a popup,
            // and a popup over either menu.
            if (showingSplashScreen)
            {
                Debug.Log("Quit Game");
                Application.Quit();
            }
            else if (showingPopup)
            {
                PopupMenu.BackButtonPressed();
            }
            else if (showingMainMenu)
            {
                MainMenu.BackButtonPressed();
            }
            else if (showingGameMenu)
            {
                GameMenu.BackButtonPressed();
            }
        }
    }

    public void SplashScreenTouched() {
		gameManager.saveData.ActivateIAP ();
        showingMainMenu = true;
        showingSplashScreen = false;
    }

    public void OpenMainMenu() {
        showingMainMenu = true;
        showingGameMenu = false;

        // When a popup is showing, its cover is faded in instead of the game menu's.
        // PopupMenuFadedOut then sees showingMainMenu and brings the main menu back.
        if (showingPopup)
        {
            PopupMenu.Fader.FadeIn();
        }
        else
        {
            GameMenu.Fader.FadeIn();
        }

        MainMenu.Reset();

		gameManager.soundManager.PlayUISound (11, 0.7f);

    }

    public void OpenGameMenu() {

        if (showingPopup)
        {
            PopupMenu.Fader.FadeIn();
        }
        else
        {
            MainMenu.Fader.FadeIn();
            GameMenu.Reset();
        }

        // These flags are set after the fade starts. Because the fade only completes in a later
        // frame, the completion handler reads the new values.
        showingSplashScreen = false;
        showingMainMenu = false;
        showingPopup = false;
        showingGameMenu = true;

        // The splash screen is hidden outright, not faded.
        SplashScreen.gameObject.SetActive(false);

		gameManager.soundManager.PlayUISound (11, 0.7f);

    }

    public void OpenPopupMenu(string _popup)
    {

        // The popup's fader is not started here. Instead, showingPopup makes the menu's completion
        // handler activate the popup and uncover it.
        if (showingGameMenu)
        {
            GameMenu.Fader.FadeIn();
        }
        else if (showingMainMenu)
        {
            MainMenu.Fader.FadeIn();
        }
        showingPopup = true;
        PopupMenu.Open(_popup);

		gameManager.soundManager.PlayUISound (11, 0.7f);

    }


    /// <summary>
    /// When a popup is pending, the popup replaces the main menu; otherwise the game menu does.
    /// FadeOut then removes the cover from whichever was activated.
    /// </summary>
    public void MainMenuFadedOut() {

		 MainMenu.gameObject.SetActive(false);

        if (showingPopup)
        {
            PopupMenu.gameObject.SetActive(true);
            PopupMenu.Fader.FadeOut();
        }
        else
        {
            GameMenu.gameObject.SetActive(true);
            GameMenu.Fader.FadeOut();
        }

		gameManager.soundManager.PlayUISound (12, 0.7f);

	}

    public void GameMenuFadedOut()
    {
  
		 GameMenu.gameObject.SetActive (false);

        if (showingPopup) {
            PopupMenu.gameObject.SetActive(true);
            PopupMenu.Fader.FadeOut();
        } else {
            MainMenu.gameObject.SetActive(true);
            MainMenu.Fader.FadeOut();
        }

		gameManager.soundManager.PlayUISound (12, 0.7f);

	}

    public void PopupMenuFadedOut()
    {
        // This is cleared first so that Escape stops routing to the popup. If neither menu flag is
        // set, no menu is brought back.
        showingPopup = false;

        if (showingGameMenu)
        {
            GameMenu.gameObject.SetActive(true);
            GameMenu.Fader.FadeOut();
        }
        else if (showingMainMenu)
        {
            MainMenu.gameObject.SetActive(true);
            MainMenu.Fader.FadeOut();
        }

        PopupMenu.gameObject.SetActive(false);

		gameManager.soundManager.PlayUISound(12, 0.7f);

	}
}
