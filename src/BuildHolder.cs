/*
 * Runs a grid-based level editor: it lays out one clickable cell per grid position, stores each
 * cell's block type in a 2D array, and places block prefabs under the cells. It also writes the
 * grid to a comma-separated text file and reads that file back. The static fields keep the level's
 * name, size, time and block counts across scene loads. Start always builds a grid first; when the
 * game manager is in testing mode, Start then reloads the current level by name. Edits clear the
 * static saved flag, saving or loading sets it, and testLevel refuses to run until it is set.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;

public class BuildHolder : MonoBehaviour {
	public int standardLevelLength;
	public int standardLevelHeight;

	/// <summary>
	/// Static so they outlive this component; setupLevel replaces them with the inspector standards
	/// only when they are zero or negative.
	/// </summary>
	public static int levelLength;
	public static int levelHeight;
	public static string levelName;

	public static string timeToBeat; 
	public static string goldBlocks = "0";
	public static string silverBlocks = "0";
	public static string bronzeBlocks = "0";

	public Transform clickCatcher;
	public GameObject bgLines;
	public GameObject blockCamera;
	public Transform[] objects;
	public int[] objectRotations;

	/// <summary>
	/// Indexed [row, column] with row 0 drawn highest; 0 means empty and a value k &gt; 0 means
	/// objects[k - 1].
	/// </summary>
	private int[,] level;
	public static bool saved;

	/// <summary>
	/// Captured when the component is constructed; Start swaps it for whatever GameManager.Reset()
	/// returns after testing mode is switched off.
	/// </summary>
	private GameManager gameManager = GameManager.Instance;
	
	// Use this for initialization
	void Start () {
		setupLevel();
		if (gameManager.testingLevel) {
			loadLevel(gameManager.currentLevelName);
			gameManager.SetTesting(false);
			gameManager = GameManager.Reset();
		}
	}

	void setupLevel() {
		if (levelName == null) {
			levelName = "New Level";
		}
		if (timeToBeat == null) {
			timeToBeat = "50";
		}
		if (levelLength <= 0) {
			levelLength = standardLevelLength;
		}
		if (levelHeight <= 0) {
			levelHeight = standardLevelHeight;
		}
		
		level = new int[levelHeight,levelLength];

		//Setup clickable grid
		for (int i = 0; i < levelHeight; i++) {
			for (int j = 0; j < levelLength; j++) {
				level[i,j] = 0; 
				// Cell (j, i) sits at x = j, y = levelHeight - i, and its "grid: j,i" name is the
				// key registerObject later passes to GameObject.Find.
				Transform blockCatcher = Instantiate (clickCatcher, new Vector3(j,levelHeight - i, 1), Quaternion.identity);
				blockCatcher.parent = gameObject.transform;
				blockCatcher.name = "grid: " + j + "," + i;
			}
		}
		
		//Set camera to center
		float centerX = levelLength / 2;
		// The integer division happens before the float conversion, so odd and even sizes are
		// corrected separately: length 10 gives 5 - 0.5 = 4.5, the middle of x 0..9; height 6
		// gives 3 + 0.5 = 3.5, and height 7 gives 3 + 1 = 4, the middle of y 1..6 and 1..7.
		float centerY = levelHeight / 2;
		//Find center of level
		if(levelLength % 2 == 0) {
			centerX-=0.5f;
		} 
		if(levelHeight % 2 == 0) {
			centerY+=0.5f;
		} else {
			centerY++;
		}
		Vector3 camPos = new Vector3(centerX, centerY, -50);
		//Set size of camera for larger levels
		Camera.main.GetComponent<Camera>().orthographicSize = levelHeight / 2 + 2;
		Camera.main.transform.position = camPos;
		//Set UI background lines
		camPos.z = 1;
		bgLines.transform.position = camPos;
		bgLines.transform.localScale = new Vector3((levelLength + 1)/10f,1,(levelHeight + 1)/10f);
	}

	/// <summary>
	/// Expects [column, row, type]. Any block already under the cell is destroyed first, so a type
	/// of 0 simply empties the cell.
	/// </summary>
	void registerObject(int[] _objectPos) {
		int length = _objectPos[0];
		int height = _objectPos[1];
		int type = _objectPos[2];

		level[height, length] =  type;

		// Finds the cell by the name setupLevel gave it, so the name format in the two methods
		// must stay the same.
		GameObject gridCatcher = GameObject.Find("grid: " + length + "," + height);
		if ( gridCatcher.transform.childCount > 0) {
			Destroy(gridCatcher.transform.GetChild(0).gameObject);
		}
		if (type > 0 ) {
			Transform block = Instantiate (objects[type - 1], Vector3.zero , Quaternion.Euler(new Vector3(-90,0,0)));
			block.parent = gridCatcher.transform;
			block.localPosition = new Vector3(0,0, -1f);
			// objectRotations runs parallel to objects, so each prefab type gets its own extra
			// turn around the local y axis.
			block.transform.Rotate(new Vector3(0, objectRotations[type - 1]));
		}
		saved = false;
	}

	/// <summary>
	/// Shows a preview of the chosen block under blockCamera, using the same numbering as
	/// registerObject; 0 only removes the current preview.
	/// </summary>
	void selectObject(int _objectNum) {
		if (blockCamera.transform.childCount > 0) {
			Destroy(blockCamera.transform.GetChild(0).gameObject);
		}
		if (_objectNum > 0) {
			Transform block = Instantiate (objects[_objectNum - 1], Vector3.zero, Quaternion.Euler(new Vector3(-90,0,0)));
			block.parent = blockCamera.transform;
			block.localPosition = new Vector3(0,0, 1f);
			block.transform.Rotate(new Vector3(0, objectRotations[_objectNum - 1]));
		}
	}

	/// <summary>
	/// Writes six header values, each followed by ",\n", then one line per row with every value
	/// comma-terminated; a 2x1 grid holding 0 and 3 gives "2,\n1,\n50,\n0,\n0,\n0,\n0,3,\n". The
	/// file goes under Resources/Levels so that loadLevel's Resources.Load("Levels/" + name) can
	/// find it.
	/// </summary>
	void saveLevel() {
		//File convert
		String saveFile = levelLength +",\n"+ levelHeight +",\n";
		saveFile += timeToBeat + ",\n";
		saveFile += goldBlocks + ",\n";
		saveFile += silverBlocks + ",\n";
		saveFile += bronzeBlocks + ",\n";
		for (int i = 0; i < levelHeight; i++) {
			for (int j = 0; j < levelLength; j++) {
				saveFile += level[i,j] + ",";
			}
			saveFile+="\n";
		}
		File.WriteAllText(Application.dataPath + "/Resources/Levels/" + levelName + ".txt", saveFile);
		saved = true;
	}

	void loadLevel(string _levelName) {
		string loadPath = "Levels/" + _levelName;

		TextAsset textAsset = (TextAsset)Resources.Load(loadPath, typeof(TextAsset));
		if (textAsset != null) {
			// Splitting on commas only, so tokens keep the newline that follows each comma, e.g.
			// "\n50". int.Parse and float.Parse accept surrounding whitespace, while timeToBeat is
			// cleaned by the regex that follows.
			string[] level = textAsset.text.Split(',');
			
			//Set and store level parameters
			levelLength = int.Parse(level[0]);
			levelHeight = int.Parse(level[1]);
			timeToBeat = level[2];
			//remove non numbers from string
			timeToBeat = Regex.Replace(timeToBeat, "[^0-9.]", string.Empty);

			// Parsing and re-formatting turns a token such as "\n3" into "3".
			goldBlocks = float.Parse(level[3]).ToString();
			silverBlocks = float.Parse(level[4]).ToString();
			bronzeBlocks = float.Parse(level[5]).ToString();

			levelName = _levelName;
			// Must come after the size fields are parsed, because setNewLevel rebuilds the grid
			// and the array with the new dimensions before the cells are filled.
			setNewLevel();
			
			//Register all objects by parsing them from the .txt
			int cnt = 6;
			for (int i = 0; i < levelHeight; i++) {
				for (int j = 0; j < levelLength; j++) {
					registerObject(new[] {j,i, int.Parse(level[cnt])});
					cnt++;
				}
			}
			// Set last, because every registerObject call above cleared it.
			saved = true;
		} else {
			Debug.LogError("Level not found");
		}
	}

	/// <summary>
	/// Requires a save so that the level loaded for play matches the file on disk.
	/// </summary>
	void testLevel() {
		if (saved) {
			gameManager.LoadLevel(levelName, true);
		} else {
			Debug.LogError("Please save your level before play testing");
		}
	}

	void setNewLevel() {
		foreach (Transform child in gameObject.transform) {
			if (child.name.Contains("grid")) {
				// Destroy only takes effect at the end of the frame, so the cells are renamed to
				// keep GameObject.Find in the following registerObject calls from returning old
				// cells during this same frame.
				child.name = "destroy";
				Destroy(child.gameObject);
			}
		}
		saved = false;
		setupLevel();
	}

	/// <summary>
	/// Keeps the current size and sends type 0 to every cell, which empties both the array and the
	/// placed blocks.
	/// </summary>
	void clearLevel() {
		saved = false;
		for (int i = 0; i < levelHeight; i++) {
			for (int j = 0; j < levelLength; j++) {
				registerObject(new int[] { j, i, 0 });
			}
		}
	}
	
	void Update () {
	}
}
