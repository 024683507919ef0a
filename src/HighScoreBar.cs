/*
 * Holds the UI references of one leaderboard row; HighScoreList clones the row and fills these
 * fields.
 */
using UnityEngine;

public class HighScoreBar : MonoBehaviour {

	public UnityEngine.UI.Text rank;
	public UnityEngine.UI.Image badge;
	public UnityEngine.UI.Text name;
	public UnityEngine.UI.Text time;
	public UnityEngine.UI.Text blastPoints;
	public UnityEngine.UI.Image[] stars;
}
