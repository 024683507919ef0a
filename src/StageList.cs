using UnityEngine;

public class StageList : MonoBehaviour {

	/// <summary>
	/// Hands this list to the game manager in Awake, so it is registered before any Start runs.
	/// </summary>
	public StageList.Stage[] List;
	GameManager gameManager = GameManager.Instance;

	// Use this for initialization
	void Awake () {
		this.gameManager.SetStageList (List);
	}

	// Update is called once per frame
	void Update () {

	}

	[System.Serializable]
	public class Stage {
		public string StageName = string.Empty;
		public int RequiredStars;
		/// <summary>
		/// Ten level slots per stage by default.
		/// </summary>
		public TextAsset[] Levels = new TextAsset[10];
	}
}
