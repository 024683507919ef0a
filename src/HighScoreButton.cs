/*
 * Drives the button that posts the level's score and the popout that reports progress. PostScores
 * resets state, shows the spinner and starts the saveData upload coroutine with scoresPosted as
 * its callback. scoresPosted checks this device's entry and then calls EnableButton or Failed.
 * Update slides the popout in while popoutShowing is set, and once it has slid out it brings the
 * popout back with the result text and sound. delayedHide later retracts it for good. After a
 * success a press opens the score list; otherwise a press posts the score again.
 */
using UnityEngine;
using System.Collections;

public class HighScoreButton : MonoBehaviour {

	public HighScoreList HighScoreList;
	GameManager gameManager = GameManager.Instance;

	public UIManager uiManager;

	public Transform loadingImg;
	public Transform Popout;

	public UnityEngine.UI.Text PopoutText;
	public UnityEngine.UI.Image PopoutImage;
	Vector3 popoutStartPosition;
	Vector3 popoutHidePosition;
	bool popoutShowing;
	bool failed;

	int stage;
	int level;
	int gameTime;
	int blastPoints;
	string deviceID = "None";
	bool buttonEnabled = false;
	bool newHighScore = false;

	bool hidden;

	// Use this for initialization
	void Start () {
		
		deviceID = SystemInfo.deviceUniqueIdentifier;
		
		popoutStartPosition = Popout.transform.localPosition;
		popoutHidePosition = popoutStartPosition;
		// The hidden position is 30 units above the resting one.
		popoutHidePosition.y += 30;
	}
	
	// Update is called once per frame
	void Update () {

		// Timings use unscaled time so the popout animates at real-time speed while the game is
		// slowed or stopped.
		if (popoutShowing) {
				
			// Eases in until within 0.1 units, while the hide branch below moves at a steady 200
			// units per second.
			if(Vector3.Distance(Popout.localPosition, popoutStartPosition) > 0.1) {
				Popout.localPosition = Vector3.Lerp(Popout.localPosition, popoutStartPosition, Time.unscaledDeltaTime * 10);
			} 

			loadingImg.transform.Rotate(Vector3.back * 500 * Time.unscaledDeltaTime);

		} else {
			if(Vector3.Distance(Popout.localPosition, popoutHidePosition) > 0.1) {
				Popout.localPosition = Vector3.MoveTowards(Popout.localPosition, popoutHidePosition, Time.unscaledDeltaTime * 200);
			} else if (!hidden) {
				// Reached once the popout has fully retracted after a result call: it slides back
				// out with the spinner image off to show the result, and hidden, set by
				// delayedHide, keeps it from coming back again.
				popoutShowing = true;	// temporary This is hack so that the popup stays for a second after loading
				PopoutImage.enabled = false;
				GetComponent<UnityEngine.UI.Button>().interactable = true;

				// buttonEnabled is set only by EnableButton after a successful post and failed
				// only by Failed; with neither set, no text changes.
				if(buttonEnabled) {

					// The plain post plays this cue in its own branch below.
					if(this.gameManager.currentLevel.finished && newHighScore) {
						this.gameManager.soundManager.PlayUISound(UISOUND.POPUP_2, 0.1f);
					}
					if(newHighScore) {
						if(this.gameManager.currentLevel.finished) {
							this.gameManager.soundManager.PlayUISound(UISOUND.CONGRATULATIONS, 0.5f);
						}
						PopoutText.text = "New Highscore!";
					} else {
						if(this.gameManager.currentLevel.finished) {
							this.gameManager.soundManager.PlayUISound(UISOUND.POPUP_2, 0.1f);
						}
						PopoutText.text = "Posted!";
					}
					StartCoroutine(delayedHide());
				} else if (failed) {
					// The failed popout is not retracted, and the button, now interactable, calls
					// PostScores again when pressed.
					this.gameManager.soundManager.PlayUISound(UISOUND.POPUP_1, 0.1f);
					this.gameManager.soundManager.PlayUISound(UISOUND.EMPTYCLICK, 1f);
					PopoutText.text = "Failed, Retry?";
				}
			}
		}
	}

	IEnumerator delayedHide() {

		// Five waits of 0.2 × timeScale each; WaitForSeconds counts scaled time, so at timeScale
		// 0.5 each step waits 0.1 scaled seconds, still 0.2 real seconds.
		yield return new WaitForSeconds(0.2f * Time.timeScale);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
		yield return new WaitForSeconds(0.2f * Time.timeScale);
		
		if(this.gameManager.currentLevel.finished) {
			this.gameManager.soundManager.PlayUISound(UISOUND.POPUP_1, 0.1f);
		}
		hidden = true;
		popoutShowing = false;
	}

	public void ButtonPressed() {
		gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);

		// Before a success, or after a failure, a press resends the stage, level, points and time
		// stored by the last PostScores call.
		if(buttonEnabled) {
			uiManager.OpenPopupMenu(PopupMenu.SCORE_LIST_POPUP);
		}
		else {
			PostScores(stage, level, blastPoints, gameTime);
		}
	}

	/// <summary>
	/// Returns to the "posting" state and keeps the button non-interactable until Update shows a
	/// result.
	/// </summary>
	public void Reset() {
		failed = false;
		hidden = false;
		newHighScore = false;
		PopoutImage.enabled = true;
		popoutShowing = false;
		buttonEnabled = false;
		PopoutText.text = "posting";
		GetComponent<UnityEngine.UI.Button>().interactable = false;
	}

	public void StartLoading() {
		popoutShowing = true;
	}

	public void EnableButton(bool _newHighScore) {
		newHighScore = _newHighScore;
		buttonEnabled = true;
		popoutShowing = false;
	}

	public void Failed () {
		buttonEnabled = false;
		popoutShowing = false;
		failed = true;
	}

	/// <summary>
	/// Callback from saveData.PostScores; a null array is treated as a failed request.
	/// </summary>
	void scoresPosted (SaveData.scoreEntry[] _scores) {
		this.gameManager.soundManager.PlayUISound(UISOUND.POPUP_1, 0.1f);

		print ("scores recieved");
		if (_scores == null) {
			Failed();
			return;
		}

		bool newHighscore = false;
		bool onList = false;
		int rank = 1;
		// rank ends as the 1-based position of the first entry from this device, so a match in the
		// third entry leaves 3; with no match it becomes -1, which hides the player arrow in
		// HighScoreList.
		foreach (SaveData.scoreEntry score in _scores) {
					
			if (score.deviceID.Equals (deviceID)) {
						
				if (score.blastPoints == blastPoints) {
					// The time string has '.' and ',' removed before it is compared with the
					// integer gameTime, so "12.345" becomes 12345; newHighscore is true only when
					// both points and time equal what was just posted.
					string score_gameTime = score.time.Replace (".", string.Empty);
					score_gameTime = score_gameTime.Replace (",", string.Empty);
					if(int.Parse (score_gameTime) == gameTime) {
						newHighscore = true;
					}
				}
				onList = true;

				break;
			}
				
			++rank;
		}
		
		if (onList == false) {
			rank = -1;
		}
		EnableButton (newHighscore);
		HighScoreList.RegisterScores (_scores, rank);
	}

	/// <summary>
	/// Stores the values so a later press can resend them; the current color index is sent along
	/// with the score.
	/// </summary>
	public void PostScores(int _stage, int _level, int _blastPoints, int _gameTime) {
		Reset ();
		StartLoading ();
		stage = _stage;
		level = _level;
		gameTime = _gameTime;
		blastPoints = _blastPoints;
		int color = gameManager.saveData.GetCurrentColor ();
		StartCoroutine (gameManager.saveData.PostScores (this, gameManager.saveData.LoadPlayerName (), _stage, _level, _blastPoints, _gameTime, color, scoresPosted));
	}
}
