/*
 * Fades a tutorial hint text and arrow in once a blast point is touched and out when the level
 * finishes, moving alpha toward the target each frame.
 */
using UnityEngine;

public class FinishTutorial : MonoBehaviour {

	public TextMesh textMesh;
	public SpriteRenderer arrow;
	CurrentLevel currentLevel = GameManager.Instance.currentLevel;
	bool touched = false;

	// Update is called once per frame
	void Update () {

		Color txtColor = textMesh.color;
		txtColor.a = 0;

		// The finished check runs after this one, so a finished level hides the hint even when
		// points were touched.
		if (touched == false && currentLevel.blastPointsTouched > 0) {
			txtColor.a = 1;
		} 

		if (this.currentLevel.finished) {
			txtColor.a = 0;
		}
		textMesh.color = Color.Lerp(textMesh.color, txtColor, Time.deltaTime * 5);
		arrow.color = Color.Lerp(textMesh.color, txtColor, Time.deltaTime * 5);
	}
}
