/*
 * Keeps one shared game state: the level list, the current stage and level numbers, save data, the
 * live CurrentLevel and the scene services handed in through its setters. Loading goes by name.
 * LoadLevelFromStage looks the name up in the stage list, and LoadLevel stores it in
 * currentLevelName and then asks the registered LevelLoader to load. The loader reads that name
 * back, so the name must be set first and a loader must already be registered.
 */
using UnityEngine;
using System.Collections.Generic;
 
		public class GameManager {
	public CurrentLevel currentLevel;
	public StageList.Stage[] stageList;

	public List<string> levels = new List<string>();

	protected GameManager() {
		Object[] loadedLevelAssets = Resources.LoadAll("Levels");
		// Every asset under Resources/Levels must be a TextAsset, since the foreach casts each one
		// and throws otherwise.
		foreach (TextAsset levelObject in loadedLevelAssets) {
			levels.Add(levelObject.name);
		}
		currentLevelName = "Main Menu";
		currentLevel = new CurrentLevel(this);
		saveData = new SaveData(this);
	}
	
	private static GameManager _instance = null;
	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameManager();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Replaces the shared instance, but objects that stored Instance in a field earlier keep the
	/// old one.
	/// </summary>
	public static GameManager Reset () {
		_instance = new GameManager();
		return _instance;
	}

	public SaveData saveData {get; private set;}
	public string currentLevelName {get; private set;}
	public int currentStageNumber {get; private set;}
	public int currentLevelNumber {get; private set;}

	public bool testingLevel {get; private set;}

	public ColorManager colorManager {get; private set;}
	public SoundManager soundManager { get; private set; }

	public void SetTesting (bool _testing) {
		testingLevel = _testing;
	}

	public void SetSoundManager (SoundManager _sm) {
		soundManager = _sm;
	}

	public void SetStageList (StageList.Stage[] _stageList) {
		stageList = _stageList;
	}
	public void SetColorManager (ColorManager _cm) {
		colorManager = _cm;
	}

	public void LoadLevelFromStage (int _stage, int _level) {
		saveData.SaveLastStage(_stage);
		currentStageNumber = _stage;
		currentLevelNumber = _level;
		LoadLevel(stageList[_stage].Levels[_level].name);
	}

	public void LoadLevel ( string _levelName , bool _editor ) {
		testingLevel = _editor;
		currentLevelName = _levelName;
		if (_editor) {
			Application.LoadLevel("Empty Level");
		}
		currentLevel.levelLoader.loadLevel();
	}

	public void LoadLevel ( string _levelName ) {
		LoadLevel(_levelName, false);
	}

	public void LoadNextLevelFromStage () {
		if(!testingLevel) {
			LoadLevelFromStage(currentStageNumber, currentLevelNumber + 1);
		} else {
			Debug.Log("Cant load next level, Currently in Editor Mode");
		}
	}

	public void ExitLevel() {
		if(testingLevel) {
			Application.LoadLevel("Level Builder");
		} else {
			LoadLevel("Main Menu");
			currentLevel.levelLoader.unloadLevel();
		}
	}
}
