/*
 * Keeps a UI Button's normal and highlighted colors equal to each color that ColorManager
 * broadcasts.
 */
using UnityEngine;

public class ButtonNode : MonoBehaviour {

	UnityEngine.UI.Button uiButton;

	void Awake() {
		uiButton = GetComponent<UnityEngine.UI.Button> ();
		// Subscribes to a static event; OnDestroy unsubscribes.
		ColorManager.onColorUpdated += changeColor;
	}

	void OnDestroy() {
		ColorManager.onColorUpdated -= changeColor;
	}

	void changeColor(Color _color) {
		// ColorBlock is a struct, so the block is copied, edited and assigned back as a whole for
		// the button to pick up the change.
		UnityEngine.UI.ColorBlock buttonColors = uiButton.colors;
		buttonColors.highlightedColor = _color;
		buttonColors.normalColor = _color;
		uiButton.colors = buttonColors;
	}
}
