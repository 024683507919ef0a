/*
 * Slides an achievement panel between its resting position and a spot menuDistance units below it.
 * Start parks it below, ShowAchievement and HideAchievement move the target, and Update eases
 * toward that target and hides the panel after a while.
 */
using UnityEngine;

public class AchievementMenu : MonoBehaviour {

	public Transform achievement;
	Vector3 achievementStartPosition;
	Vector3 achievementGotoPosition;
	bool opened = false;
	float openedTime = 0;
	int menuDistance = 200;

	// Use this for initialization
	void Start () {
		achievementStartPosition = achievement.localPosition;
		achievementGotoPosition = achievementStartPosition;
		achievementGotoPosition.y -= menuDistance;
		achievement.localPosition = achievementGotoPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if (Vector3.Distance (achievement.localPosition, achievementGotoPosition) > 0.005) {
			achievement.localPosition = Vector3.Lerp(achievement.localPosition, achievementGotoPosition, Time.unscaledDeltaTime * 10);
		}

		if (opened) {
			// Adds a fixed 1/60 each frame instead of elapsed time, so the limit of 3 means three
			// seconds only at 60 frames per second; at 30 fps it takes six.
			openedTime += 1f / 60;
			if(openedTime > 3)
				HideAchievement();
		}
	}

	public void ShowAchievement() {
		opened = true;
		openedTime = 0;
		achievementGotoPosition = achievementStartPosition;
	}

	public void HideAchievement() {
		opened = false;
		achievementGotoPosition = achievementStartPosition;
		achievementGotoPosition.y -= menuDistance;
	}
}
