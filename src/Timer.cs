/*
 * Shows the level time and the star tier reached. Start subscribes to CurrentLevel's OnBlastPoint
 * and OnReset. Update redraws the time every frame and beeps as the time runs low. updateStars
 * lights the earned star and enlarges the star holder, and UpdateText shrinks it back each frame.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public UnityEngine.UI.Text UIText;
	public RectTransform StarHolder;
	public UnityEngine.UI.Image[] Stars;

	CurrentLevel currentLevel = GameManager.Instance.currentLevel;
	GameManager gameManager = GameManager.Instance;
	public float beepStartTime = 5f;
	int currentStar = 0;
	float beepTime;
	Vector3 medalHolderStartPosition;

	// Use this for initialization
	void Start () {
		currentLevel.OnBlastPoint += updateStars;
		currentLevel.OnReset += reset;

		hideStars();
	}

	void Awake() {
		// Awake runs before Start, so the text and beep threshold are set before the event
		// subscriptions exist.
		reset();
	}

	void reset() {
		UpdateText(currentLevel.levelTime);
		this.beepTime = beepStartTime;
	}

	// Update is called once per frame
	void Update () {
		float levelTime = this.currentLevel.levelTime;

		// Beeps when levelTime reaches beepTime and then lowers the threshold, by 1 while above 2
		// and by 0.5 after that: starting from 5 it beeps at 5, 4, 3, 2, 1.5, 1 and 0.5, then
		// stops at 0.
		if (this.currentLevel.started && this.beepTime > 0 && levelTime <= this.beepTime) {
			this.gameManager.soundManager.PlaySound(SOUND.TIMER, 0.25f);
			Color textColor = UIText.color;
			textColor.a += Time.deltaTime;
			UIText.color = textColor;

			if(this.beepTime > 2)
				this.beepTime -= 1f;
			else
				this.beepTime -= 0.5f;
		}
		
		
		UpdateText(levelTime);
	}

	void hideStars() {

		foreach (var star in Stars) {
			
			star.enabled = false;
		}
	}

	void updateStars() {
		print ("updateStars");
		print (currentLevel.blastPointsTouched);

		hideStars();

		int star = 0;
		// Only the highest tier reached is lit; reaching the 3-star count lights Stars[2] alone.
		if (currentLevel.blastPointsTouched > 0) {
			if (currentLevel.blastPointsTouched >= currentLevel.blastPoints_3Star) {
				Stars [2].enabled = true;
				star = 3;
			}
			else if (currentLevel.blastPointsTouched >= currentLevel.blastPoints_2Star) {
				Stars [1].enabled = true;
				star = 2;
			}
			else if (currentLevel.blastPointsTouched >= currentLevel.blastPoints_1Star) {
				Stars [0].enabled = true;
				star = 1;
			}
		}

		// On a tier change the holder jumps to scale 7, and the coin plays unless the tier fell to
		// zero; UpdateText then eases the holder back to 0.6.
		if (star != currentStar) {
			if(star != 0)
				this.gameManager.soundManager.PlaySound(SOUND.COIN, 0.25f);
			StarHolder.localScale = Vector3.one * 7;
			currentStar = star;
		}
	}

	public void UpdateText (float _levelTime) {

		// Formats to three decimals, so 4.5 shows as "4.500"; each call also raises the text alpha
		// by the frame time.
		UIText.text = _levelTime.ToString ("0.000");
		Color textColor = UIText.color;
		textColor.a += Time.deltaTime;
		UIText.color = textColor;

		StarHolder.localScale = Vector3.Lerp (StarHolder.localScale, Vector3.one * 0.6f, Time.deltaTime * 20);
	}
}
