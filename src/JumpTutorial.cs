/*
 * Fades the text in once the level has started and hides it after the player comes within 1 unit.
 * It shows the text again once the player is more than 3 units away.
 */
using UnityEngine;

public class JumpTutorial : MonoBehaviour {
	public TextMesh textMesh;
	private bool touched;
	private CurrentLevel currentLevel = GameManager.Instance.currentLevel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float distance = Vector3.Distance(transform.position, currentLevel.player.transform.position);
		Color touchColor = textMesh.color;
		touchColor.a = 0;
		if (currentLevel.started) {
			if(!touched) {
				touchColor.a = 1;
				if(distance < 1) {
					touched = true;
				}
			} else {
				touchColor.a = 0;
				// The gap between 1 and 3 units keeps the text from switching on and off while the
				// player hovers near a single threshold.
				if(distance > 3) {
					touched = false;
				}
			}
		}
		textMesh.color = Color.Lerp(textMesh.color, touchColor, Time.deltaTime*3);
	}
}
