using UnityEngine;

public class CurrentLevel {

	GameManager gameManager;
	public float timeToBeat; //The target time
	public bool finishActivated; //Activates the finish portal

	public CurrentLevel (GameManager _gameManager) {
		gameManager = _gameManager; //Gets the Game Manager
	}

	//Level States
	public int blastPointsTouched { get; private set; } //How many checkpoints the player touched
	public float levelTime { get; private set; } //The actual time in the level, counts down from the target time
	public bool started { get; private set; } //Has the level started
	public bool ready { get; private set; } //Is the player close enough to the camera for the level to start
	public bool finished { get; private set; } //Has the player finished the level
	public bool gameOver { get; private set; } //Has the player died
	public string gameOverText { get; private set; } //The cause of death if any
	public int totalBlastpoints {get; private set; } //The total number of blastpoints in the level
	public float blastPoints_3Star { get; private set; } //How many checkpoints the player has to collect for 3 stars
	public float blastPoints_2Star { get; private set; } //How many checkpoints the player has to collect for 2 stars
	public float blastPoints_1Star { get; private set; } //How many checkpoints the player has to collect for 1 star

	public int gravityScale { get; private set; } //The current gravity scale 1 is down, -1 is up, 0 is no gravity
	public bool paused { get; private set; } //Is the game paused?

	public Player player {get; private set; } //Gets the player
	public LevelLoader levelLoader { get; private set; } //Gets the LevelLoader

	//Level Event delegates, Called when the level changes state
	public delegate void LevelEvent();
	public event LevelEvent OnReset;
	public event LevelEvent OnStart;
	public event LevelEvent OnPause;
	public event LevelEvent OnResume;
	public event LevelEvent OnGameOver;
	public event LevelEvent OnBlastPoint;
	//Level finish event
	public delegate void FinishEvent(int _stars, int _blastPoints, float _time);
	public event FinishEvent OnFinish;

	public void reset() { //Resets all the level variables
		gameOverText = string.Empty; //Resets the game over text
		levelTime = timeToBeat; //Reset the level time to the target
		blastPointsTouched = 0; //Reset the blastpoints touched to 0
		// The total is counted again from zero by RegisterBlastpoint as the level's objects
		// register themselves.
		totalBlastpoints = 0; //Reset the max blastpoints possible back to 0
		paused = false; //Remove the pause
		gravityScale = 1; //Make the gravity default
		started = false; //Make the level not started
		gameOver = false; //Make the level not over
		finishActivated = false; //As the level has not been started or finished the finish point will not be activated
		finished = false; //Make the level not finished
		// Resume and blast point events fire before OnReset, so listeners clear pause state and
		// refresh the checkpoint count before the level resets.
		if(OnResume != null) { OnResume(); } //Send a messages to resume game
		if(OnBlastPoint != null) { OnBlastPoint(); } //Send a message to update the UI about the blast point
		if(OnReset != null) { OnReset(); } //Send a message to reset the level
	}

	public void update () {
		if(!started && player != null) { //If the player and level have not started
			Vector2 cameraPosition = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y); //Get the position of the camera
			Vector2 playerPosition = new Vector2(player.transform.position.x, player.transform.position.y); //Get the position of the player
			float distance = Vector2.Distance(cameraPosition, playerPosition); //Get the distance from the camera to the player
			float zdistance = Mathf.Abs(Camera.main.transform.position.z - player.transform.position.z); //Get the depth distance from the camera to the player
			// Ready needs both checks: within 4 units in the XY plane and within 12 units in depth
			// of the main camera.
			if(zdistance < 12 && distance < 4) { //If the player is close enough, 
				ready = true; //Set the level state to ready
			} else { //Otherwise
				ready = false; //Keep it at not ready
			}
		}
		if(finished) { //If the level is finished
			// The lerp factor is divided by the current timeScale, so the approach does not slow
			// down as time slows down; without it the game would take ever longer to settle near
			// zero.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.000005f, (Time.deltaTime * 1f) / Time.timeScale); //Slow the game down almost to a stop
		} else if(paused) { //If the level is paused
			// Pausing uses the same target as finishing but four times the rate, so the stop
			// reaches near zero quickly.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.000005f, (Time.deltaTime * 4f) / Time.timeScale); //Slow the game down faster
		} else if(gameOver) { //If the level is game over
			// Game over settles at 0.01 rather than near zero, so the death animation keeps
			// playing slowly.
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.01f, (Time.deltaTime * 1f) / Time.timeScale); //Slow the game down to a near stop
		} else { //Otherwise
			Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, (Time.deltaTime * 3f) / Time.timeScale); //Speed the game back up to normal
		}

		if(started && !finished && !gameOver) { //If the level has started and not finished and not game over
			levelTime -= Time.deltaTime; //Count the timer down

			// The game over fires before the clamp, so a negative time is seen here once; after
			// the clamp the timer shows 0. The gameOver flag stops this block on later frames.
			if(levelTime < 0) { gameOverLevel("Time Up"); } //If level time it passed the time allocated, make the level game over
			
			levelTime = Mathf.Clamp(levelTime, 0f, 999.999f); //Clamp the level between 0 and 999.999
		}
	}

	public void startLevel() { //Start the level
		// OnStart is raised before started is set, so listeners still see the level as not
		// started.
		if(OnStart != null) { OnStart(); } //Send message to start the level
		started = true; //Mark the level as started
		player.spawn(); //Spawn the player
		gameManager.soundManager.PlaySound(15, 0.3f);
	}

	public void gameOverLevel(string _gameOverText) {
		// Unpausing raises OnResume before OnGameOver, so pause UI closes first.
		pause(false);
		gameOver = true;
		gameOverText = _gameOverText;
		// Setting timeScale to 1 at once lets update ease it down to 0.01 from full speed, even
		// when the game was paused.
		Time.timeScale = 1;
		player.playDestroyAnim();
		if(OnGameOver != null) { OnGameOver(); }
	}

	public void finishLevel() {
		Debug.Log("FINISHE LEVEL");
		pause(false);
		finished = true;
		// Star thresholds are checked from highest to lowest; touching fewer than the 1 star
		// threshold gives 0 stars.
		Time.timeScale = 1;
		//Calculate Stars awarded
		int stars = 0;
		if(blastPointsTouched >= blastPoints_3Star) {
			stars = 3;
		} else if(blastPointsTouched >= blastPoints_2Star) {
			stars = 2;
		} else if(blastPointsTouched >= blastPoints_1Star) {
			stars = 1;
		}
		//Save Stars awarded if it's beter than before
		int stageNumber = gameManager.currentStageNumber;
		int levelNumber = gameManager.currentLevelNumber;
		Debug.Log("LEVEL BLASTPOINTS : " + gameManager.saveData.LoadLevelStars(stageNumber, levelNumber));
		// Only a higher star count is saved, so replaying with fewer stars never lowers the stored
		// result.
		if(stars > gameManager.saveData.LoadLevelStars(stageNumber, levelNumber)) {
			gameManager.saveData.SaveLevelStars(stageNumber, levelNumber, stars);
		}

		// The time passed is the time left on the countdown, not the time taken.
		if(OnFinish != null) { OnFinish(stars, blastPointsTouched, levelTime); }
	}

	public void flipGravity() {
		// Negating gives 1 or -1; a scale of 0 stays 0.
		gravityScale = -gravityScale;
	}

	public void pause(bool _pause) {
		paused = _pause;
		if(_pause) {
			if(OnPause != null) { OnPause(); }
		} else {
			if(OnResume != null) { OnResume(); }
		}
	}

	public void registerTimeAndStars(float _levelTime, int _3star, int _2star, int _1star) {
		Debug.Log("Time: " + _levelTime + ", BlastPoints Required, 3Star: " + _3star + ", 2Star: " + _2star + ", 1Star: " + _1star);
		levelTime = _levelTime;
		timeToBeat = _levelTime;
		blastPoints_3Star = _3star;
		blastPoints_2Star = _2star;
		blastPoints_1Star = _1star;
	}

	public void RegisterBlastpoint () {
		totalBlastpoints ++;
	}

	public void registerLevelLoader(LevelLoader _loader) {
		levelLoader = _loader;
	}

	public void registerPlayer(Player _player) {
		player = _player;
	}

	public void checkPointTouched () {
		Debug.Log("checkpoitn touched");
		blastPointsTouched ++;
		if(OnBlastPoint != null) { OnBlastPoint(); }
		// The finish opens as soon as the 1 star threshold is met; with a threshold of 0 or less
		// the first touch opens it.
		if(blastPointsTouched >= blastPoints_1Star) {
			activateFinish();
		}
	}

	void activateFinish() {
		finishActivated = true;
	}

}
