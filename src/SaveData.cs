using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Reign;

/// <summary>
/// The game's saved state, kept in PlayerPrefs, and its way to the store and the score server.
/// </summary>
public class SaveData {

	public delegate void IAPUpdateEvent();
	/// <summary>
	/// Raised once the store is ready after ActivateIAP.
	/// </summary>
	public event IAPUpdateEvent onIAPUpdate;

	public delegate void ScoresPostedCallback(scoreEntry[] _scores);

	/// <summary>
	/// One row of a level's score list, as the score server sends it. Badge is the colour index.
	/// </summary>
	public class scoreEntry {
		public string playerName;
		public string deviceID;
		public string time;
		public int blastPoints;
		public int stars;
		public int badge;
	}

	/// <summary>
	/// Read at each post; the stand-in in stubs/ScoreServer listens on the default.
	/// </summary>
	const string ScoreServerSetting = "SCORE_SERVER_URL";
	const string defaultScoreServer = "http://127.0.0.1:5080/";

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	GameManager gameManager;
	bool iapActivated;

	// The manager is passed in, because SaveData is made inside the manager's constructor.
	public SaveData(GameManager _gameManager) {
		gameManager = _gameManager;
	}

	// Progress

	public void SaveLastStage(int _stage) {
		PlayerPrefs.SetInt("LastStage", _stage);
	}

	public int LoadLastStage() {
		return PlayerPrefs.GetInt("LastStage", 0);
	}

	public void SaveLevelStars(int _stage, int _level, int _stars) {
		PlayerPrefs.SetInt(starsKey(_stage, _level), _stars);
	}

	public int LoadLevelStars(int _stage, int _level) {
		return PlayerPrefs.GetInt(starsKey(_stage, _level), 0);
	}

	public int[] LoadStageStarList(int _stage) {
		int[] stars = new int[levelCount(_stage)];
		for (int i = 0; i < stars.Length; i++) {
			stars[i] = LoadLevelStars(_stage, i);
		}
		return stars;
	}

	public int LoadStageStars(int _stage) {
		int stars = 0;
		foreach (int levelStars in LoadStageStarList(_stage)) {
			stars += levelStars;
		}
		return stars;
	}

	public int LoadTotalStars(int _stageCount) {
		int stars = 0;
		for (int i = 0; i < _stageCount; i++) {
			stars += LoadStageStars(i);
		}
		return stars;
	}

	/// <summary>
	/// True when more stages of the stage list are unlocked than when last asked. A new save starts
	/// with the stages that need no stars.
	/// </summary>
	public bool checkNewStageUnlocked() {
		int totalStars = LoadTotalStars(gameManager.stageList.Length);
		int unlocked = 0;
		int free = 0;
		foreach (StageList.Stage stage in gameManager.stageList) {
			if (stage.RequiredStars <= totalStars) {
				unlocked++;
			}
			if (stage.RequiredStars == 0) {
				free++;
			}
		}
		int saved = PlayerPrefs.GetInt("UnlockedStages", free);
		PlayerPrefs.SetInt("UnlockedStages", unlocked);
		return unlocked > saved;
	}

	public void RemoveSaves(int _stageCount) {
		for (int stage = 0; stage < _stageCount; stage++) {
			for (int level = 0; level < levelCount(stage); level++) {
				PlayerPrefs.DeleteKey(starsKey(stage, level));
			}
		}
		PlayerPrefs.DeleteKey("LastStage");
		PlayerPrefs.DeleteKey("UnlockedStages");
	}

	string starsKey(int _stage, int _level) {
		return "Stars_" + _stage + "_" + _level;
	}

	// Stages past the end of the stage list, or before it is set, have StageList.Stage's default of ten levels.
	int levelCount(int _stage) {
		if (gameManager.stageList != null && _stage < gameManager.stageList.Length) {
			return gameManager.stageList[_stage].Levels.Length;
		}
		return 10;
	}

	// Settings

	public int GetCurrentColor() {
		return PlayerPrefs.GetInt("CurrentColor", 0);
	}

	public void SetCurrentColor(int _color) {
		PlayerPrefs.SetInt("CurrentColor", _color);
	}

	public bool LoadInvertedCamera() {
		return PlayerPrefs.GetInt("InvertedCamera", 0) == 1;
	}

	public void SaveInvertedCamera(bool _inverted) {
		saveBool("InvertedCamera", _inverted);
	}

	public bool LoadMusicMuted() {
		return PlayerPrefs.GetInt("MusicMuted", 0) == 1;
	}

	public void SaveMusicMuted(bool _muted) {
		saveBool("MusicMuted", _muted);
	}

	public bool LoadSoundMuted() {
		return PlayerPrefs.GetInt("SoundMuted", 0) == 1;
	}

	public void SaveSoundMuted(bool _muted) {
		saveBool("SoundMuted", _muted);
	}

	void saveBool(string _key, bool _value) {
		PlayerPrefs.SetInt(_key, _value ? 1 : 0);
	}

	// Online

	public string LoadPlayerName() {
		return PlayerPrefs.GetString("PlayerName", string.Empty);
	}

	public bool LoadOnlineEnabled() {
		return PlayerPrefs.GetInt("OnlineEnabled", 0) == 1;
	}

	public bool IsOnlineSetup() {
		return PlayerPrefs.GetInt("OnlineSetup", 0) == 1;
	}

	public void SetPlayerOnlineScores(bool _enabled, string _name) {
		PlayerPrefs.SetInt("OnlineEnabled", _enabled ? 1 : 0);
		PlayerPrefs.SetString("PlayerName", _name);
		PlayerPrefs.SetInt("OnlineSetup", 1);
	}

	// Store: purchases are only what the store says, never a saved value.

	public void ActivateIAP() {
		List<string> productIDs = new List<string>();
		foreach (ColorManager.GameColor color in gameManager.colorManager.gameColors) {
			if (!color.isFree) {
				productIDs.Add(color.AndroidProductID);
			}
		}
		InAppPurchaseManager.Init(productIDs.ToArray(), iapCreated);
	}

	void iapCreated(bool _succeeded) {
		Debug.Log("SaveData: store ready: " + _succeeded);
		iapActivated = _succeeded;
		if (_succeeded && onIAPUpdate != null) {
			onIAPUpdate();
		}
	}

	public bool IsIAPActivated() {
		return iapActivated;
	}

	public bool IsIAPPurchaced(string _productID) {
		return InAppPurchaseManager.MainInAppAPI.IsPurchased(_productID);
	}

	public void GetIAPPrices(Action<InAppPurchaseInfo[], bool> _callback) {
		InAppPurchaseManager.MainInAppAPI.GetProductInfo(_callback);
	}

	public void RestoreIAP(Action<string, bool> _callback) {
		InAppPurchaseManager.MainInAppAPI.Restore(_callback);
	}

	public void BuyIAP(string _productID, Action<string, string, bool> _callback) {
		InAppPurchaseManager.MainInAppAPI.Buy(_productID, _callback);
	}

	// Score board

	/// <summary>
	/// Posts a result with the level's saved stars and calls back with the level's ranked list, or
	/// with null when the server can't be reached, answers with an error or can't be read.
	/// The game time is in thousandths of a second and is sent as seconds, e.g. 12345 as "12.345".
	/// </summary>
	public IEnumerator PostScores(MonoBehaviour _owner, string _name, int _stage, int _level, int _blastPoints, int _gameTime, int _color, ScoresPostedCallback _callback) {
		WWWForm form = new WWWForm();
		form.AddField("name", _name);
		form.AddField("deviceID", SystemInfo.deviceUniqueIdentifier);
		form.AddField("stage", _stage);
		form.AddField("level", _level);
		form.AddField("blastPoints", _blastPoints);
		form.AddField("time", (_gameTime / 1000m).ToString("0.000", CultureInfo.InvariantCulture));
		form.AddField("stars", LoadLevelStars(_stage, _level));
		form.AddField("color", _color);

		string url = Environment.GetEnvironmentVariable(ScoreServerSetting);
		if (string.IsNullOrEmpty(url)) {
			url = defaultScoreServer;
		}
		WWW www = new WWW(url, form);
		yield return www;

		scoreEntry[] scores = null;
		if (www.error == null) {
			try {
				scores = JsonSerializer.Deserialize<scoreEntry[]>(www.text, jsonOptions);
			} catch (JsonException e) {
				Debug.Log("SaveData: unreadable scores: " + e.Message);
			}
		} else {
			Debug.Log("SaveData: posting scores failed: " + www.error);
		}
		_callback(scores);
	}
}
