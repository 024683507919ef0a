/*
 * Labels a level entry and remembers its level asset, so the start button can ask the game manager
 * to load that level by the asset's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenu : MonoBehaviour {

	public Text StageText;
	public Text StageMessage;

	TextAsset currentLevel;

	GameManager gameManager = GameManager.Instance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Setup(int _stageNr, int _levelNr, TextAsset _level) 
	{
		// For example, stage 2, level 3 reads "Stage2-3", with no space after the word.
		StageText.text = "Stage" + _stageNr + "-" + _levelNr;

		currentLevel = _level;
	}

	public void StartButtonPressed() 
	{
		// Setup must run before this; until then currentLevel is null.
		gameManager.LoadLevel(currentLevel.name);
	}
}
