/*
 * Shows the current level name from GameManager on Start.
 */
using UnityEngine;

public class LevelNameTutorial : MonoBehaviour {
	public TextMesh textMesh;
	private GameManager gameManager = GameManager.Instance;
	// Use this for initialization
	void Start () {
		textMesh.text = gameManager.currentLevelName;
	}
}
