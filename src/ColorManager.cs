/*
 * Holds the theme color and passes it to materials and listeners. Awake registers with GameManager
 * and loads the saved color index, and SetColor saves a new index and sets the target color.
 * Update blends gameColor toward gotoColor and raises the static onColorUpdated event in any frame
 * where the value changed; updateMaterial is one of its own listeners.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {

	public Material gameMaterial;
	public Material uiMaterial;
	public Material uiTextMaterial;
	public Material tutorialMaterial;
	public Material tutorialTextMaterial;
	public GameColor[] gameColors;

	public Color gameColor;
	public Color gotoColor;

	public GameObject uiRenderer;
	Color lastColor;

	public delegate void ColorUpdateEvent(Color _color);
	public static event ColorUpdateEvent onColorUpdated;

	GameManager gameManager = GameManager.Instance;

	// Use this for initialization
	void Awake () {
		this.gameManager.SetColorManager (this);

		gameColor = this.gameColors[this.gameManager.saveData.GetCurrentColor ()].color;
		gotoColor = gameColor;
	}

	// Use this for initialization
	void Start () {

		onColorUpdated += updateMaterial;
		// The event cannot be null here because updateMaterial was just added, so every listener
		// gets the starting color once.
		onColorUpdated (gameColor);
	}
	
	// Update is called once per frame
	void Update () {

		if(!gameColor.Equals(gotoColor)) {
			// At 60 fps the factor is 20/60, so each frame closes about a third of the remaining
			// gap.
			gameColor = Color.Lerp(gameColor, gotoColor, Time.deltaTime * 20);
		}

		checkColorUpdated ();
	}

	public void SetColor(string _colorName) {

		// Finds the position of the first entry whose name equals _colorName; the save data stores
		// that position, not the name.
		int index = 0;
		foreach(var _gameColor in gameColors) {
			
			if(_gameColor.name.Equals (_colorName)){
				break;
			}
			index++;
		}
		this.gameManager.saveData.SetCurrentColor (index);
		gotoColor = gameColors[this.gameManager.saveData.GetCurrentColor ()].color;
	}

	void checkColorUpdated () {
		// Update update event on color change
		if (!gameColor.Equals(lastColor)) {
			if (onColorUpdated != null) {
				uiRenderer.SetActive(false);
				uiRenderer.SetActive(true);
				onColorUpdated(gameColor);
			}
		}
		// lastColor is updated every frame, so the event fires in each frame while the blend is
		// still moving and stops once gameColor stops changing.
		lastColor = gameColor;
	}

	void OnDestroy () {
		onColorUpdated -= updateMaterial;
	}

	void updateMaterial (Color _color) {
		gameMaterial.color = _color;
		uiMaterial.color = _color;
		uiTextMaterial.color = _color;
		tutorialMaterial.color = _color;
		tutorialTextMaterial.color = _color;
	}

	/// <summary>
	/// Finds the entry whose AndroidProductID equals _inAppID, sets its purchased flag and returns
	/// it; GameColor is a class, so the change lands in the array entry itself. Returns null when
	/// no entry has that ID.
	/// </summary>
	public GameColor SetPurchasedColor(string _inAppID, bool _purchased) {

		foreach(var _gameColor in gameColors) {
			if(_gameColor.AndroidProductID.Equals(_inAppID)) {
				_gameColor.isPurchased = _purchased;
				return _gameColor;
			}
		}
		return null;
	}

	/// <summary>
	/// HighScoreList uses score entries' badge values as indices into the gameColors array of this
	/// type.
	/// </summary>
	[System.Serializable]
	public class GameColor {
		public string name;
		public Color color;
		public string price;
		public Sprite icon;
		public bool isPurchased;
		public bool isFree;

		public string AndroidProductID;
	}
}
