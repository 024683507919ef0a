using UnityEngine;

public class GravityManager : MonoBehaviour {

	public float gravityMultiplier;
	public float maxAngle = 50f;

	CurrentLevel levelManager = GameManager.Instance.currentLevel;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//Controlls Gravity rotation
		float zRot = Mathf.Clamp(Input.acceleration.x * 200, -maxAngle, maxAngle);
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, zRot);
		// The gravity scale flips the direction; at 0 gravity is zero whatever the tilt.
		Vector3 gravity = new Vector3(0, -gravityMultiplier * levelManager.gravityScale, 0);

		Physics.gravity = transform.rotation * gravity;
	}
}
