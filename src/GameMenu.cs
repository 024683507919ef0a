/*
 * Drives the in-game screen from touch, back and button input and from the current level's events.
 * Awake subscribes to the level's pause, resume, game-over and finish events, and each handler
 * shows its panel; the pause panel appears only once the level raises OnPause, not directly from a
 * button. Touch input starts the level or holds the jump. The buttons play a UI sound and hand off
 * to the level, its loader or the GameManager. On finish it fills in stars, blast points and time,
 * and can post the score.
 */
using UnityEngine;

namespace MelteRio {
	/// <summary>
	/// The in-game screen: touch to start and jump, pause, restart, next and exit, and the game over
	/// and finish panels.
	/// </summary>
	public class GameMenu : MonoBehaviour {

		public UIFader Fader;
		public UIManager uiManager;
		public HighScoreButton highScoreButton;

		public GameObject pausePanel;
		public GameObject finishPanel;
		public GameObject gameOverPanel;
		public UnityEngine.UI.Text gameOverText;
		public UnityEngine.UI.Image[] finishStars;
		public UnityEngine.UI.Text blastPointsText;
		public UnityEngine.UI.Text timeText;
		public GameObject nextButton;
		public LevelMenu levelMenu;

		/// <summary>
		/// Read when the component is constructed, so GameManager.Instance must already exist then;
		/// Awake subscribes to whichever object currentLevel refers to at that moment.
		/// </summary>
		GameManager gameManager = GameManager.Instance;

		// Awake, because UIManager.Start deactivates this object before its Start would run.
		void Awake () {
			gameManager.currentLevel.OnPause += levelPaused;
			gameManager.currentLevel.OnResume += levelResumed;
			gameManager.currentLevel.OnGameOver += levelGameOver;
			gameManager.currentLevel.OnFinish += levelFinished;
		}

		/// <summary>
		/// Hides every panel and the high score button. Restart and Next call it after loading, so
		/// the new run starts with nothing shown.
		/// </summary>
		public void Reset () {
			pausePanel.SetActive(false);
			finishPanel.SetActive(false);
			gameOverPanel.SetActive(false);
			highScoreButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// Goes through PauseButtonPressed, so the back button does nothing before the start or
		/// after a finish or game over.
		/// </summary>
		public void BackButtonPressed () {
			if(gameManager.currentLevel.paused) {
				ResumeButtonPressed();
			} else {
				PauseButtonPressed();
			}
		}

		/// <summary>
		/// A touch before the level is ready is dropped. Once the level has started, the jump stays
		/// enabled from this press until TouchUp.
		/// </summary>
		public void TouchDown () {
			CurrentLevel currentLevel = gameManager.currentLevel;
			if(!currentLevel.started) {
				if(currentLevel.ready) {
					currentLevel.startLevel();
				}
			} else {
				currentLevel.player.enableJump();
			}
		}

		public void TouchUp () {
			if(gameManager.currentLevel.started) {
				gameManager.currentLevel.player.disableJump();
			}
		}

		public void PauseButtonPressed () {
			CurrentLevel currentLevel = gameManager.currentLevel;
			if(currentLevel.started && !currentLevel.finished && !currentLevel.gameOver) {
				gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
				currentLevel.pause(true);
			}
		}

		/// <summary>
		/// Unlike pause, resume checks no level state.
		/// </summary>
		public void ResumeButtonPressed () {
			gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
			gameManager.currentLevel.pause(false);
		}

		public void RestartButtonPressed () {
			gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
			gameManager.currentLevel.levelLoader.loadLevel();
			Reset();
		}

		public void NextButtonPressed () {
			if(hasNextLevel()) {
				gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
				gameManager.LoadNextLevelFromStage();
				// Reads the stage and level indices after LoadNextLevelFromStage and passes them
				// one-based, e.g. stage 0, level 2 shows as 1 and 3.
				levelMenu.Setup(gameManager.currentStageNumber + 1, gameManager.currentLevelNumber + 1, gameManager.stageList[gameManager.currentStageNumber].Levels[gameManager.currentLevelNumber]);
				Reset();
			}
		}

		public void ExitButtonPressed () {
			gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
			// ExitLevel clears testingLevel, so it is read first.
			bool testing = gameManager.testingLevel;
			gameManager.ExitLevel();
			if(!testing) {
				uiManager.OpenMainMenu();
			}
		}

		/// <summary>
		/// With 10 levels and current index 9, next is 10, which is not below Length, so false. A
		/// null slot also ends the stage.
		/// </summary>
		bool hasNextLevel () {
			int next = gameManager.currentLevelNumber + 1;
			TextAsset[] levels = gameManager.stageList[gameManager.currentStageNumber].Levels;
			return next < levels.Length && levels[next] != null;
		}

		void levelPaused () {
			pausePanel.SetActive(true);
		}

		void levelResumed () {
			pausePanel.SetActive(false);
		}

		void levelGameOver () {
			gameOverPanel.SetActive(true);
			gameOverText.text = gameManager.currentLevel.gameOverText;
		}

		/// <summary>
		/// With three star images and _stars 2, images 0 and 1 show and image 2 is hidden. A time
		/// of 12.3456 shows as "12.346".
		/// </summary>
		void levelFinished (int _stars, int _blastPoints, float _time) {
			finishPanel.SetActive(true);
			for(int i = 0; i < finishStars.Length; i++) {
				finishStars[i].enabled = i < _stars;
			}
			blastPointsText.text = _blastPoints + "/" + gameManager.currentLevel.totalBlastpoints;
			timeText.text = _time.ToString("0.000");
			nextButton.SetActive(!gameManager.testingLevel && hasNextLevel());

			// The score is posted only when the player enabled online scores and this is not a
			// test run; otherwise the button stays hidden. Mathf.RoundToInt turns 12.3456 s into
			// 12346.
			if(gameManager.saveData.LoadOnlineEnabled() && !gameManager.testingLevel) {
				highScoreButton.gameObject.SetActive(true);
				// HighScoreButton compares the time in thousandths of a second.
				highScoreButton.PostScores(gameManager.currentStageNumber, gameManager.currentLevelNumber, _blastPoints, Mathf.RoundToInt(_time * 1000));
			} else {
				highScoreButton.gameObject.SetActive(false);
			}
		}
	}
}
