/*
 * Shows a leaderboard of up to 100 rows built once from a template row. Awake clones ScoreBar into
 * rows spaced ScoreBarDistance apart, styles the top row and hides the template. RegisterScores,
 * called by HighScoreButton, clears every row, fills one row per entry, places the player arrow
 * and crown, and scrolls Content to the player's rank. UpdateList keeps only the rows near the
 * scroll position active, and colorUpdated keeps the top row's background in the theme color.
 */
using UnityEngine;

public class HighScoreList : MonoBehaviour {

	public GameObject ScoreBar;
	/// <summary>
	/// Fixed at 100 rows, all created in Awake; entry k always fills row k.
	/// </summary>
	HighScoreBar[] scoreBars = new HighScoreBar[100];
	public RectTransform Content;
	public UnityEngine.UI.Text StageAndLevel;
	GameManager gameManager = GameManager.Instance;
	public UIManager UIManager;
	string deviceID = "None";

	public RectTransform playerArrow;
	public RectTransform crown;

	public Color LightGrey;
	public Color Colored;

	public float ScoreBarDistance = 45;
	// Use this for initialization
	void Awake () {

		ColorManager.onColorUpdated += colorUpdated;
		deviceID = SystemInfo.deviceUniqueIdentifier;

		// Instantiate scorebars
		for (int i = 0; i < scoreBars.Length; ++i) {
			Transform _ScoreBarObj = Instantiate(ScoreBar.transform, ScoreBar.transform.position, ScoreBar.transform.rotation);
			_ScoreBarObj.SetParent(ScoreBar.transform.parent);
			_ScoreBarObj.localScale = Vector3.one;
			_ScoreBarObj.localPosition = Vector3.down * (ScoreBarDistance * i);

			// Each second row (i = 1, 3, 5 and so on) has its background image turned off, which
			// gives alternating stripes.
			if(((i+1) % 2) == 0) {
				_ScoreBarObj.GetComponent<UnityEngine.UI.Image>().enabled = false;
			}

			HighScoreBar _ScoreBar = _ScoreBarObj.GetComponent<HighScoreBar>();

			_ScoreBar.rank.text = (i + 1).ToString();
			_ScoreBar.stars[0].enabled = false;
			_ScoreBar.stars[1].enabled = false;
			_ScoreBar.stars[2].enabled = false;
			
			scoreBars[i] = _ScoreBar;
		}

		// Row 0 is the top entry: it gets the Colored background, light grey text and stars, and
		// its star materials are set to null.
		HighScoreBar scorebar = scoreBars[0].GetComponent<HighScoreBar>();
		scoreBars[0].GetComponent<UnityEngine.UI.Image>().color = Colored;		
		scorebar.rank.color = LightGrey;
		scorebar.name.color = LightGrey;
		scorebar.time.color = LightGrey;
		scorebar.blastPoints.color = LightGrey;
		scorebar.stars[0].color = LightGrey;
		scorebar.stars[1].color = LightGrey;
		scorebar.stars[2].color = LightGrey;
		scorebar.stars[0].material = null;
		scorebar.stars[1].material = null;
		scorebar.stars[2].material = null;

		// Old Scorebar disabled
		ScoreBar.SetActive (false);
		UpdateList ();
	}

	public void RegisterScores(SaveData.scoreEntry[] _scores, int _playerRank) {

		print ("player rank: " + _playerRank);

		// Clamping with the row count as minimum and infinity as maximum keeps the height at no
		// less than 100 rows: 30 entries still give 100 × 45 = 4500 units.
		Content.sizeDelta = new Vector2(Content.sizeDelta.x, ScoreBarDistance * Mathf.Clamp(_scores.Length, scoreBars.Length, Mathf.Infinity));

		if(_playerRank == -1) {
			playerArrow.gameObject.SetActive(false);
		}
		else {
			playerArrow.gameObject.SetActive(true);
			// For rank 3 with a distance of 45, y is −135 + 45/1.8 = −135 + 25 = −110, and the
			// arrow is then shifted 370 units left.
			playerArrow.localPosition = (Vector3.down * (ScoreBarDistance * _playerRank)) + (Vector3.up * (ScoreBarDistance / 1.8f));
			playerArrow.localPosition += (Vector3.left * 370);
		}

		crown.localPosition = Vector3.down * (ScoreBarDistance / 2.2f);
		crown.localPosition += Vector3.left * 308;

		// Stage and level numbers are zero-based, so they are shown with 1 added.
		StageAndLevel.text = "Stage " + (gameManager.currentStageNumber + 1) + "-" + (gameManager.currentLevelNumber + 1);
		int maxBlastPoints = this.gameManager.currentLevel.totalBlastpoints;

		// Reset all bars
		foreach (HighScoreBar scoreBar in scoreBars) {
			foreach (var star in scoreBar.stars) {
				star.enabled = false;
			}
			scoreBar.name.text = "Not Set";
			scoreBar.time.text = string.Empty;
			scoreBar.blastPoints.text = string.Empty;
			scoreBar.badge.color = Color.clear;
		}

		// Register all scores
		int index = 0;
		// badge indexes ColorManager.gameColors for both the icon and the tint, and a stars value
		// of n lights only star image n − 1, the other two staying off from the reset above.
		foreach (var _scoreEntry in _scores) {
			HighScoreBar _scorebar = scoreBars[index].GetComponent<HighScoreBar>();
			_scorebar.name.text = _scoreEntry.playerName;
			
			// Badge color
			_scorebar.badge.sprite = this.gameManager.colorManager.gameColors [_scoreEntry.badge].icon;
			_scorebar.badge.color = this.gameManager.colorManager.gameColors [_scoreEntry.badge].color;
			if(index == 0) {
				_scorebar.badge.color = LightGrey;
				// White cant be seen in the list
			}

			
			_scorebar.blastPoints.text = _scoreEntry.blastPoints + "/" + maxBlastPoints;
			_scorebar.time.text = _scoreEntry.time.ToString();
			
			// Stars
			_scorebar.stars[_scoreEntry.stars-1].enabled = true;
			
			index++;
		}
		
		print ("asd");
		// Scrolls by the player's rank: rank 3 with distance 45 gives y = 45 × 2.5 = 112.5, and
		// rank −1 gives −67.5.
		Content.localPosition = Vector3.up * ScoreBarDistance * (_playerRank - 0.5f);

		UpdateList ();
	}

	void OnDestroy() {
		ColorManager.onColorUpdated -= colorUpdated;
	}

	void colorUpdated(Color _color) {
		Colored = _color;
		scoreBars [0].GetComponent<UnityEngine.UI.Image> ().color = _color;
	}

	public void BackButtonPressed () {
		gameManager.soundManager.PlayUISound(UISOUND.BUTTON_5);
		UIManager.OpenGameMenu ();
	}

	public void UpdateList() {

		// barIndex is the row nearest the scroll offset minus two, and rows barIndex − 3 to
		// barIndex + 6 stay active: Content y = 450 with distance 45 gives 10 − 2 = 8, so rows 5
		// to 14 are active. SetActive is called only when the state actually changes.
		int barIndex = Mathf.RoundToInt(Content.localPosition.y / ScoreBarDistance) - 2;
		for (int i = 0; i < scoreBars.Length; i++) {
			HighScoreBar _scoreBar = scoreBars[i];
			if(i > barIndex - 4 && i < barIndex + 7) {
				if(_scoreBar.gameObject.activeSelf != true)
					_scoreBar.gameObject.SetActive(true);
			}
			else {
				if(_scoreBar.gameObject.activeSelf != false)
					_scoreBar.gameObject.SetActive(false);
			}
		}
	}
}
