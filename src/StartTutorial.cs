/*
 * Fades the tap prompt fully in while the level has not started and out once it has, easing the
 * alpha at rate 5.
 */
using UnityEngine;

public class StartTutorial : MonoBehaviour {
	public TextMesh tap;
	private CurrentLevel currentLevel = GameManager.Instance.currentLevel;
	
	// Update is called once per frame
	void Update () {
		Color tapColor = tap.color;
		tapColor.a = 0;
		if (!currentLevel.started) {
			tapColor.a = 1;
		} else {
			tapColor.a = 0;
		}
		tap.color = Color.Lerp(tap.color,tapColor,Time.deltaTime*5);
	}
}
