/*
 * Fades the text and arrow in once the level starts and out again after the first blast point is
 * touched. The arrow is eased towards the text's colour, not only its alpha.
 */
using UnityEngine;

public class TouchTutorial : MonoBehaviour {
	public TextMesh textMesh;
	public SpriteRenderer arrow;
	private CurrentLevel currentLevel = GameManager.Instance.currentLevel;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		Color touchColor = textMesh.color;
		touchColor.a = 0;
		if (currentLevel.started) {
			touchColor.a = 1;
		} 
		if(currentLevel.blastPointsTouched>0) {
			touchColor.a = 0;
		}
		textMesh.color = Color.Lerp(textMesh.color,touchColor,Time.deltaTime*3);
		arrow.color = Color.Lerp(arrow.color,touchColor,Time.deltaTime*3);
	}
}
