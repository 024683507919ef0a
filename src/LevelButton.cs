/*
 * Shows a level's button either locked, not clickable with the lock image and no stars, or
 * unlocked with its first stars shown.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public UnityEngine.UI.Image lockImage;
	public UnityEngine.UI.Image[] stars;

	public void Lock () {
		GetComponent<UnityEngine.UI.Button>().interactable = false;
		lockImage.enabled = true;
		foreach(UnityEngine.UI.Image star in stars) {
			star.enabled = false;
		}
	}

	/// <summary>
	/// A count of 0 or less hides every star, and one above stars.Length shows them all.
	/// </summary>
	public void Unlock (int _stars) {
		GetComponent<UnityEngine.UI.Button>().interactable = true;
		lockImage.enabled = false;
		for(int i = 0; i < stars.Length; i++) {
			stars[i].enabled = i < _stars;
		}
	}
}
