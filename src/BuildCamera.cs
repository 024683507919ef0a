/*
 * Level-editor camera: it turns mouse clicks on grid cells into paint or erase messages, pans and
 * zooms the orthographic view, and draws two IMGUI panels. The left panel picks the block id to
 * paint and the right panel holds save, load, test, clear, timer, medal and level-size controls.
 * All commands go by SendMessage to the scene object tagged "Builder/BuildHolder", while names,
 * sizes, timer, medals and the saved flag are shared through static fields of the BuildHolder
 * class. Start must find that object before Update or OnGUI send anything.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// script used for building a level.
/// </summary>
public class BuildCamera : MonoBehaviour{

	/// <summary>
	/// Receiver of every SendMessage in this class; it is set once in Start by tag lookup.
	/// </summary>
	GameObject buildHolder;
	/// <summary>
	/// Block id sent with each left-click paint; it starts at 1, the id of the "Default Block"
	/// button, and the palette sets it anywhere from 1 to 35.
	/// </summary>
	int currentBlock = 1;
	/// <summary>
	/// Contents of the save-name field, seeded from BuildHolder.levelName in Start and copied back
	/// to it on Save or after Load.
	/// </summary>
	string newLevelName = "New Level";
	/// <summary>
	/// Contents of the load-name field, passed as the argument of the loadLevel message.
	/// </summary>
	string loadLevel = "Level To Load";
	/// <summary>
	/// Length and height are kept as strings so the text fields can hold raw typing; OnGUI filters
	/// them to digits and clamps them to 0..50 on every pass.
	/// </summary>
	string levelLength;
	string levelHeight;

	// Use this for initialization
	void Start () {
		// With no shared name yet, the field keeps its "New Level" default.
		if (BuildHolder.levelName != null) {
			this.newLevelName = BuildHolder.levelName;
		}
		buildHolder = GameObject.FindWithTag ("Builder/BuildHolder");
		// Concatenation with an empty string turns the shared int into text for the field.
		levelLength = "" + BuildHolder.levelLength;
		levelHeight = "" + BuildHolder.levelHeight;
	}
	
	// Update is called once per frame
	void Update () {

		// Clicks only paint when the cursor is between one fifth and five sixths of the screen
		// width, the widths of the left and right panels. This keeps clicks on the side panels
		// from also painting cells behind them.
		if ( Input.mousePosition.x > Screen.width/5 &&
		    Input.mousePosition.x < Screen.width - Screen.width/6 ) {
			// GetMouseButton stays true while a button is held, so dragging paints or erases every
			// cell the cursor crosses, once per frame.
			if( Input.GetMouseButton(0) || Input.GetMouseButton(1)){
				RaycastHit hit;
				Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast (ray, out hit)) {
					// A cell's grid coordinates are read from the name of the object the ray hits.
					var theHit = hit.transform.gameObject.name;
					if( theHit.Contains("grid: ")){
						// The parsing assumes the name begins with the six-character "grid: "
						// prefix. Three characters are taken after it and cut at the comma, so
						// "grid: 12,7" gives "12," and then 12, and "grid: 123,4" gives "123".
						var theHitX = int.Parse (theHit.Substring(6,3).Split(","[0])[0]);
						// Y is the text after the first comma, so "grid: 12,7" gives 7; int.Parse
						// throws if that part is not a plain integer.
						var theHitY = int.Parse (theHit.Split(","[0])[1]);
						// Payload is [x, y, block id].
						var data = new int[] { theHitX, theHitY, currentBlock };
						// The right button erases by sending id 0, and when both buttons are held
						// the erase wins.
						if( Input.GetMouseButton(1) ){
							data[2] = 0;
						}
						buildHolder.SendMessage("registerObject",data);
					}
				}
			}
		}
		Vector3 pan = Vector3.zero;
		// Pan speed scales with zoom: a full axis at size 20 moves 0.5 units per frame, at size 4
		// only 0.1. It is per frame, not scaled by frame time.
		pan.x = Input.GetAxis ("Horizontal") * GetComponent<Camera>().orthographicSize /40 ;
		pan.y = Input.GetAxis ("Vertical") * GetComponent<Camera>().orthographicSize /40 ;
		transform.Translate (pan);
		// Scrolling up lowers the size, which zooms in, by 5 per scroll unit.
		GetComponent<Camera>().orthographicSize -= Input.GetAxis ("Mouse ScrollWheel") * 5;
		// Size is held between 4 and 25, so zoom cannot invert or grow without limit.
		GetComponent<Camera>().orthographicSize =Mathf.Clamp (GetComponent<Camera>().orthographicSize, 4, 25);



	}

	/// <summary>
	/// OnGUI runs for several events per frame; a button returns true only on the event of its
	/// click, while the field filtering below runs on every pass.
	/// </summary>
	void OnGUI(){
		// Left panel is one fifth of the screen wide, the same bound Update uses to ignore clicks;
		// Rects inside a group are relative to its corner.
		GUI.BeginGroup (new Rect (0, 0, Screen.width / 5f, Screen.height));
		GUI.Box (new Rect (0, 0, Screen.width/5f, Screen.height),"blocks");
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.05f, Screen.width * 0.1f, Screen.height * 0.05f),"Default Block");
		// Each palette button sets currentBlock and tells the holder through selectObject. Ids run
		// row by row and rotations take consecutive ids, so "Start Block" at 90 is 7 and "Spike"
		// at 270 is 28.
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.08f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 1;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.13f, Screen.width * 0.1f, Screen.height * 0.05f),"Default Slope Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.16f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 2;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.16f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 3;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.16f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 4;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.16f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 5;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.21f, Screen.width * 0.1f, Screen.height * 0.05f),"Start Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.24f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 6;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.24f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 7;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.24f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 8;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.24f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 9;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.29f, Screen.width * 0.1f, Screen.height * 0.05f),"Finish Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.32f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 10;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.32f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 11;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.32f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 12;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.32f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 13;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.37f, Screen.width * 0.1f, Screen.height * 0.05f),"CheckPoint Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.40f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 14;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.45f, Screen.width * 0.1f, Screen.height * 0.05f),"Jump Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.48f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 15;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.48f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 16;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.48f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 17;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.48f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 18;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.53f, Screen.width * 0.1f, Screen.height * 0.05f),"Jump Slope Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.56f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 19;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.56f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 20;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.56f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 21;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.56f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 22;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.61f, Screen.width * 0.1f, Screen.height * 0.05f),"Gravity Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.64f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 23;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.69f, Screen.width * 0.1f, Screen.height * 0.05f),"Cracked Block");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.72f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 24;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.77f, Screen.width * 0.1f, Screen.height * 0.05f),"Spike");
		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.80f,Screen.width*0.03f,Screen.height*0.05f),"0") ) {
			currentBlock = 25;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.05f,Screen.height*0.80f,Screen.width*0.03f,Screen.height*0.05f),"90") ) {
			currentBlock = 26;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.08f,Screen.height*0.80f,Screen.width*0.03f,Screen.height*0.05f),"180") ) {
			currentBlock = 27;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.11f,Screen.height*0.80f,Screen.width*0.03f,Screen.height*0.05f),"270") ) {
			currentBlock = 28;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.85f, Screen.width * 0.1f, Screen.height * 0.05f),"Tutorial");
		// Tutorial buttons, labelled 1 to 7, map to ids 29 to 35.
		if (GUI.Button(new Rect (Screen.width*0.00f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"1") ) {
			currentBlock = 29;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.03f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"2") ) {
			currentBlock = 30;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.06f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"3") ) {
			currentBlock = 31;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.09f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"4") ) {
			currentBlock = 32;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.12f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"5") ) {
			currentBlock = 33;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.15f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"6") ) {
			currentBlock = 34;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		if (GUI.Button(new Rect (Screen.width*0.18f,Screen.height*0.88f,Screen.width*0.03f,Screen.height*0.05f),"7") ) {
			currentBlock = 35;
			buildHolder.SendMessage("selectObject",currentBlock);
		}
		GUI.EndGroup ();
		// Right panel starts at 0.833 of the width and is one sixth wide, matching Update's right
		// bound.
		GUI.BeginGroup (new Rect (Screen.width * 0.833f, 0, Screen.width / 6, Screen.height));
		GUI.Box (new Rect (0, 0, Screen.width/6, Screen.height),"Functions");
		// Names are limited to 30 characters.
		newLevelName = GUI.TextField (new Rect (Screen.width * 0.02f, Screen.height * 0.05f, Screen.width * 0.13f, Screen.height * 0.03f), newLevelName, 30);
		if( GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.08f,Screen.width*0.13f,Screen.height*0.05f),"Save") ) {
			// The shared name is set before saveLevel is sent, so it is already in place when the
			// holder handles the message.
			BuildHolder.levelName = newLevelName;
			buildHolder.SendMessage("saveLevel");
		}
		loadLevel = GUI.TextField (new Rect (Screen.width * 0.02f, Screen.height * 0.17f, Screen.width * 0.13f, Screen.height * 0.03f), loadLevel, 30);
		if( GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.20f,Screen.width*0.13f,Screen.height*0.05f),"Load") ) {
			// SendMessage runs the receiver's method before returning, so the next line reads
			// whatever name loadLevel left in BuildHolder.levelName.
			buildHolder.SendMessage("loadLevel",loadLevel);
			newLevelName = BuildHolder.levelName;
		}
		if( GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.30f,Screen.width*0.13f,Screen.height*0.05f),"Test Level") ) {
			// Sends testLevel to the holder.
			buildHolder.SendMessage("testLevel");
		}
		
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.40f, Screen.width * 0.06f, Screen.height * 0.03f), "Timer");
		// Timer text is edited straight from the shared value and then filtered to digits and
		// dots, so "1a2.5" becomes "12.5".
		var time = GUI.TextField (new Rect (Screen.width * 0.06f, Screen.height * 0.40f, Screen.width * 0.06f, Screen.height * 0.03f), BuildHolder.timeToBeat, 30);
		time = System.Text.RegularExpressions.Regex.Replace(time, "[^0-9.]", "");
		// The saved flag is cleared only when the text actually changed, so redraws without typing
		// leave it alone.
		if (BuildHolder.timeToBeat != time) {
			BuildHolder.timeToBeat = time;
			BuildHolder.saved = false;
		}
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.45f, Screen.width * 0.06f, Screen.height * 0.03f),"Gold");
		// Medal thresholds keep digits only. As with the timer, changing them clears the saved
		// flag.
		string medals = BuildHolder.goldBlocks + "," + BuildHolder.silverBlocks + "," + BuildHolder.bronzeBlocks;
		BuildHolder.goldBlocks = GUI.TextField (new Rect (Screen.width * 0.06f, Screen.height * 0.45f, Screen.width * 0.02f, Screen.height * 0.03f), BuildHolder.goldBlocks, 30);
		BuildHolder.goldBlocks = System.Text.RegularExpressions.Regex.Replace(BuildHolder.goldBlocks, "[^0-9]", "");
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.48f, Screen.width * 0.06f, Screen.height * 0.03f),"Silver");
		BuildHolder.silverBlocks = GUI.TextField (new Rect (Screen.width * 0.06f, Screen.height * 0.48f, Screen.width * 0.02f, Screen.height * 0.03f), BuildHolder.silverBlocks, 30);
		BuildHolder.silverBlocks = System.Text.RegularExpressions.Regex.Replace(BuildHolder.silverBlocks, "[^0-9]", "");
		GUI.Label (new Rect (Screen.width * 0.02f, Screen.height * 0.51f, Screen.width * 0.06f, Screen.height * 0.03f),"Bronze");
		BuildHolder.bronzeBlocks = GUI.TextField (new Rect (Screen.width * 0.06f, Screen.height * 0.51f, Screen.width * 0.02f, Screen.height * 0.03f), BuildHolder.bronzeBlocks, 30);
		BuildHolder.bronzeBlocks = System.Text.RegularExpressions.Regex.Replace(BuildHolder.bronzeBlocks, "[^0-9]", "");
		if (medals != BuildHolder.goldBlocks + "," + BuildHolder.silverBlocks + "," + BuildHolder.bronzeBlocks) {
			BuildHolder.saved = false;
		}

		if (GUI.Button(new Rect (Screen.width*0.02f,Screen.height*0.60f,Screen.width*0.13f,Screen.height*0.05f),"Clear Level") ) {
			// Sends clearLevel to the holder.
			buildHolder.SendMessage("clearLevel");
		}
		// Length field allows up to 50 characters before filtering.
		levelLength = GUI.TextField (new Rect (Screen.width * 0.03f, Screen.height * 0.77f, Screen.width * 0.04f, Screen.height * 0.03f), levelLength, 50);
		// An emptied field becomes "0", so it never shows blank.
		if (levelLength == "") { levelLength = "0"; }
		levelLength = System.Text.RegularExpressions.Regex.Replace(levelLength, "[^0-9]", "");
		int levelLengthInt;
		// A failed parse, such as on a value too large for int, leaves 0, which the clamp keeps.
		int.TryParse (levelLength, out levelLengthInt);
		// Sizes are held to 0..50, so "99" becomes 50.
		levelLengthInt = Mathf.Clamp (levelLengthInt, 0, 50);
		// Writing the int back normalizes the text, so "007" shows as "7".
		levelLength = "" + levelLengthInt;
		// Height gets the same filtering, parsing and clamping as length.
		levelHeight = GUI.TextField (new Rect (Screen.width * 0.09f, Screen.height * 0.77f, Screen.width * 0.04f, Screen.height * 0.03f), levelHeight, 50);
		if (levelHeight == "") { levelHeight = "0"; }
		levelHeight = System.Text.RegularExpressions.Regex.Replace(levelHeight, "[^0-9]", "");
		int levelHeightInt;
		int.TryParse (levelHeight, out levelHeightInt);
		levelHeightInt = Mathf.Clamp (levelHeightInt, 0, 50);
		levelHeight = "" + levelHeightInt;
		if (GUI.Button (new Rect (Screen.width * 0.02f, Screen.height * 0.80f, Screen.width * 0.13f, Screen.height * 0.05f), "New Level")) {
			// Only the New Level button copies the clamped sizes to the shared fields, just before
			// sending setNewLevel; editing the fields alone changes nothing there.
			BuildHolder.levelLength = levelLengthInt;
			BuildHolder.levelHeight = levelHeightInt;
			buildHolder.SendMessage("setNewLevel");
		}
		GUI.EndGroup();
	}
}
