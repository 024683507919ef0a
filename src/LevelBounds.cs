/*
 * Ends the running, unfinished level as out of bounds when the player leaves this trigger.
 */
using UnityEngine;

public class LevelBounds : MonoBehaviour {
	
	CurrentLevel levelManager = GameManager.Instance.currentLevel;

	void OnTriggerExit (Collider other) {
		if(other.gameObject.tag == "Player" && levelManager.started && !levelManager.finished) {
			levelManager.gameOverLevel("Out of Bounds");
		}
	}
}
