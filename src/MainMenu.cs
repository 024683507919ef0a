/*
 * Runs the main menu's swipeable pages. Each page change from the scroll snap swaps the navigation
 * labels, so only the current page's label is bold. Reset returns to the first page, resets the
 * play, options and shop menus, and shows an achievement when save data reports a newly unlocked
 * stage. Back opens the quit popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavBar{
	public GameObject[] LightTexts;
	public GameObject[] BoldTexts;
}

public class MainMenu : MonoBehaviour {

	Vector3 startPosition;

	public HorizontalScrollSnap scrollMenus;
	public AchievementMenu achievementMenu;
	public PlayMenu playMenu;
	public ShopMenu shopMenu;
	public OptionsMenu optionsMenu;
	public GameObject[] LightNavTexts;
	public GameObject[] BoldNavTexts;
	public UIFader Fader;
	public UIManager uiManager;
	GameManager gameManager = GameManager.Instance;


	// Use this for initialization
	void Start () {
		scrollMenus.MenuUpdatedEvent += ScrollMenuUpdated;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Reset()
	{
		scrollMenus.GotoMenu(0);
		playMenu.Reset();
		optionsMenu.Reset();
		shopMenu.Reset();

		if(gameManager.saveData.checkNewStageUnlocked())
		{
			achievementMenu.ShowAchievement();
		}
	}

	private void ScrollMenuUpdated(int _menu)
	{
		// Every label goes back to light first, so only the chosen page ends up bold. _menu
		// indexes both arrays in parallel.
		resetNavTexts();
		showBoldText(_menu);
	}

	public void BackButtonPressed()
	{
		uiManager.OpenPopupMenu(PopupMenu.QUIT_GAME_POPUP);
	}

	public void ExitGameBtn()
	{
		Application.Quit ();
	}

	void showBoldText(int _nr)
	{
		BoldNavTexts[_nr].GetComponent<Text>().enabled = true;
		LightNavTexts[_nr].GetComponent<Text>().enabled = false;
	}

	void resetNavTexts()
	{
		foreach(GameObject go in BoldNavTexts)
		{
			go.GetComponent<Text>().enabled = false;
		}

		foreach(GameObject go in LightNavTexts)
		{
			go.GetComponent<Text>().enabled = true;
		}
	}
}
