/*
 * Builds a level in the scene from a comma-separated text asset and tears the previous one down.
 * loadLevel clears the holders, registers itself with CurrentLevel and resets it, then parses the
 * file named by GameManager.currentLevelName. It spawns one prefab per non-zero grid cell under
 * staticHolder, and two frames later tells the main camera to take up the new level. Update
 * forwards each frame to CurrentLevel.update, which has no frame loop of its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader : MonoBehaviour {

	public Transform player;

	public GameObject directionalLight;
	public GameObject levelBounds;

	//Object holders in scene
	public GameObject RandomBgHolder;
	public GameObject staticHolder;
	public GameObject dynamicHolder;
	public GameObject recycleHolder;

	public Color[] levelColors = {new Color(1 , 0f, 0.434f), new Color(0,0.379f,1f), new Color(0, 0.5f, 0.092f), new Color(1, 0.062f, 0)};

	public Transform[] objects;
	public int[] objectRotations;

	/// <summary>
	/// Running x offset that each setupLevel adds to, so successive levels are placed further along
	/// x.
	/// </summary>
	int totalLength;

	GameManager gameManager = GameManager.Instance;

	int[,] loadedLevel;

	void Awake () {
		loadLevel();
	}

	/// <summary>
	/// On the main menu old objects are destroyed at once; otherwise they are moved to
	/// recycleHolder and destroyed 1.5 seconds later. Children are gathered into a list first
	/// because reparenting changes the child list being walked.
	/// </summary>
	public void unloadLevel() {
		if(gameManager.currentLevelName == "Main Menu") {
			List<GameObject> children = new List<GameObject>();
			foreach(Transform child in staticHolder.transform) {
				children.Add(child.gameObject);
			} foreach(GameObject child in children) {
				Destroy(child);
			}
			
			children = new List<GameObject>();
			foreach (Transform child in dynamicHolder.transform) {
				children.Add(child.gameObject);
			} foreach(GameObject child in children) {
				Destroy(child);
			}
		} else {
			List<GameObject> children = new List<GameObject>();
			foreach(Transform child in staticHolder.transform) {
				children.Add(child.gameObject);
			} foreach(GameObject child in children) {
				child.transform.parent = recycleHolder.transform;
			}

			children = new List<GameObject>();
			foreach (Transform child in dynamicHolder.transform) {
				children.Add(child.gameObject);
			} foreach(GameObject child in children) {
				child.transform.parent = recycleHolder.transform;
			}
			StartCoroutine(delayedDestroy());
		}
	}

	IEnumerator delayedDestroy () {
		yield return new WaitForSeconds(1.5f);
		List<GameObject> children = new List<GameObject>();
		foreach(Transform child in recycleHolder.transform) {
			children.Add(child.gameObject);
		} foreach(GameObject child in children) {
			Destroy(child);
		}
	}
	

	public void loadLevel() {
		Camera.main.SendMessage("reset");
		unloadLevel();
		gameManager.currentLevel.registerLevelLoader(this);
		gameManager.currentLevel.reset();

		loadLevel(gameManager.currentLevelName);

		if(loadedLevel != null) {
			setupLevel();
		}
		StartCoroutine(delayedReset());
	}

	/// <summary>
	/// Sends loadNewLevel to the camera only after two end-of-frame waits following loadLevel.
	/// </summary>
	IEnumerator delayedReset () {
		int frameCount = 2;
		for (int i = 0; i < frameCount; i++) {
			yield return new WaitForEndOfFrame();
		}
		Camera.main.SendMessage("loadNewLevel");
	}

	public void restart() {
		clearLevel();
		gameManager.currentLevel.reset();
		// Resets level state and sends reset to every object under dynamicHolder.
		dynamicHolder.BroadcastMessage("reset");
	}

	public void clearLevel() {
		
	}

	void Update () {
		gameManager.currentLevel.update();
	}

	void setupLevel() {
		//Create Static objects from loaded level data
		totalLength += Mathf.RoundToInt(loadedLevel.GetLength(1)*0.5f);
		levelBounds.transform.position = new Vector3(-0.5f + totalLength, 0.5f, 0);
		levelBounds.transform.localScale = new Vector3(loadedLevel.GetLength(1) + 7, loadedLevel.GetLength(0) + 7, 5);
		print("level width: " + totalLength);
		for (int row = 0; row < loadedLevel.GetLength(0); row++) {
			for (int column = 0; column < loadedLevel.GetLength(1); column++) {
				int lvlObj = loadedLevel[row, column];
				// Cell 0 is empty; a value v spawns objects[v - 1], turned by objectRotations[v -
				// 1] degrees about its local y after the -90 degree x tilt.
				if(lvlObj > 0) {
					Transform t = Instantiate(objects[lvlObj - 1], new Vector3(-loadedLevel.GetLength(1)/ 2f + column + totalLength, loadedLevel.GetLength(0)/ 2f - row, 0), Quaternion.Euler(new Vector3(-90, 0, 0)));
					int rot = objectRotations[lvlObj - 1];
					t.transform.Rotate(new Vector3(0, rot));
					t.parent = staticHolder.transform;
					t.gameObject.SetActive(true);
				}
			}
		} totalLength += Mathf.RoundToInt(loadedLevel.GetLength(1)*0.5f + 10);
	}

	void generateBg() {
		int levelWidth = 60;
		int levelHeight = 60;
		// Scatters 120 copies of objects[0] at x and y from -10 to 69 and depth from 10 to 49.
		int totalLength = levelWidth + levelHeight;
		for(int i = 0; i < totalLength; i++) {
			int x = Random.Range(-10, levelWidth + 10);
			int y = Random.Range(-10, levelHeight  + 10);
			int z = Random.Range(10,50);
			Transform t = Instantiate(objects[0], new Vector3(x, y, z), Quaternion.Euler(new Vector3(-90, 0, 0)));
			t.parent = RandomBgHolder.transform;
			t.gameObject.SetActive(true);
		}

	}

	// Load the level
	void loadLevel(string _levelName) {
		// Format: width, height, time to beat, 3-, 2- and 1-star thresholds, then width times
		// height cell values row by row from index 6. For example, 2,1,30,3,2,1,0,5 gives one row
		// with an empty cell and a type-5 cell.
		string _levelPath = "Levels/" + _levelName;
		TextAsset loadedLevelAsset = (TextAsset) Resources.Load(_levelPath, typeof(TextAsset));
		
		//Load from file
		if(loadedLevelAsset != null) {
			string[] levelData = loadedLevelAsset.text.Split(',');
			int levelWidth = int.Parse(levelData[0]);
			int levelHeight = int.Parse(levelData[1]);

			float time = float.Parse(levelData[2]);
			int bp_3star = int.Parse(levelData[3]);
			int bp_2star = int.Parse(levelData[4]);
			int bp_1star = int.Parse(levelData[5]);

			gameManager.currentLevel.registerTimeAndStars(time, bp_3star, bp_2star, bp_1star);

			loadedLevel = new int[levelHeight, levelWidth];
			int n = 6;
			for (int row = 0; row < levelHeight; row++) {
				for (int column = 0; column < levelWidth; column++) {
					loadedLevel[row, column] = int.Parse(levelData[n]);
					n++;
				}
			}
		}
	}

}
