/*
 * Keeps a row of level buttons in step with saved star progress and the current colour. Unlocking
 * goes through the buttons in order and opens a level only once the one before it has stars. A
 * colour event restyles every button while this object exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {
	public LevelButton[] LevelButtons;
	GameManager gameManager = GameManager.Instance;
	void Start () {
		ColorManager.onColorUpdated += colorUpdated;
	}

	void OnDestroy() {
		ColorManager.onColorUpdated -= colorUpdated;
	}

	private void colorUpdated(Color _color)
	{
		// Copies the first button's colour block, so every button shares its other colours and
		// only the pressed colour changes.
		Button b = LevelButtons[0].GetComponent<Button>();

		ColorBlock cb = b.colors;
		cb.pressedColor = _color;

		foreach(LevelButton btn in LevelButtons)
		{
			btn.GetComponent<Button>().colors = cb;
		}
	}

	public void UpdateButtons(int _currentStage)
	{
		print("Total Stars:" + gameManager.saveData.LoadTotalStars(2));
		// Indexed by button position, so it needs one entry per button. For example, {3,0,0}
		// unlocks buttons 0 and 1 and keeps button 2 locked.
		int[] stars = gameManager.saveData.LoadStageStarList(_currentStage);

		//Lock all buttons
		for(int i = 0; i < LevelButtons.Length; i++)
		{
			LevelButtons[i].Lock();

			//unlock first button
			if(i == 0)
				LevelButtons[i].Unlock(stars[i]);
			//otherwise unlock with star count if previous level is completed
			else if(i > 0 && stars[i-1] > 0)
				LevelButtons[i].Unlock(stars[i]);

		}
	}

}
