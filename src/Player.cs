/*
 * Drives the player ball. It registers itself with CurrentLevel on Awake, records its start pose,
 * and stays hidden and kinematic until spawn launches it. Contact normals, measured against the
 * current gravity direction, mark it as touching ground or wall. Once the level has started, each
 * physics step grows it toward full size and tries a jump, which needs enableJump to have been
 * called and uses it up. playDestroyAnim plays the burst, hides the ball and freezes it.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public float jumpForce;
	public float maxJumpAngle;
	public float maxWallJumpAngle;
	public ParticleSystem followParticles;
	public GameObject burstParticles;

	bool touchingGround = false;
	bool touchingWall = false;
	bool jumpEnabled = false;
	bool wallJumped = false;
	Vector3 jumpAngle;
	bool inJumpPadTrigger;

	Vector3 startPosition;
	Quaternion startRotation;

	CurrentLevel levelManager = GameManager.Instance.currentLevel;
	public GameManager gameManager = GameManager.Instance;

	void Awake () {
		levelManager.registerPlayer(this);
	}

	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
		reset();
	}

	void reset () {
		// Moves the burst effect off the player so that returning the player to the start does not
		// drag it along.
		burstParticles.transform.parent = transform.parent;
		// A visible ball is exploded first, so resetting mid-run shows the burst.
		if(GetComponent<Renderer>().enabled) {
			playDestroyAnim();
			GetComponent<Renderer>().enabled = false;
		}
		inJumpPadTrigger = false;
		GetComponent<Rigidbody>().isKinematic = true;
		transform.position = startPosition;
		transform.rotation = startRotation;
		transform.localScale = Vector3.one * 0.3f;
		touchingGround = false;
		touchingWall = false;
		jumpEnabled = false;
		wallJumped = false;
	}

	public void enableJump () {
		jumpEnabled = true;
	}
	
	public void disableJump () {
		jumpEnabled = false;
	}

	void OnCollisionStay (Collision collision) {
		checkJumpAngles(collision);
	}

	void OnCollisionEnter (Collision collision) {
		// Impact sound scales with impact speed: 4 units per second gives 0.05, clamped to 0.01 to
		// 0.08.
		float volume = collision.relativeVelocity.magnitude / 80;
		volume = Mathf.Clamp(volume, 0.01f, 0.08f);
		if(!inJumpPadTrigger) {
			gameManager.soundManager.PlaySound(3, volume);
		}
		checkJumpAngles(collision);


		if(collision.collider.gameObject.name.Equals("FinishDiamond") && levelManager.finished) {
			playDestroyAnim();
		}
	}
	

	void OnCollisionExit (Collision collision) {
		touchingGround = false;
		touchingWall = false;
	}

	void checkJumpAngles(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			// Angle from gravity's up, so with gravity flipped a ceiling counts as ground. Under
			// maxJumpAngle counts as ground and clears the wall jump, and under maxWallJumpAngle
			// counts as wall. The last such contact's normal is kept for wall jumps.
			float angle = Vector3.Angle(Vector3.up * levelManager.gravityScale, contact.normal);
			if(angle < maxWallJumpAngle) {
				if(angle < maxJumpAngle) {
					wallJumped = false;
					touchingGround = true;
				} else {
					touchingWall = true;
				}
				jumpAngle = contact.normal;
			}
		}
	}

	void checkJump () {
		if(jumpEnabled && !inJumpPadTrigger && !levelManager.paused && !levelManager.finished && !levelManager.gameOver) {
			if(touchingGround) {
				gameManager.soundManager.PlaySound(4, 0.3f);
				jumpEnabled = false;
				GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, jumpForce * levelManager.gravityScale, GetComponent<Rigidbody>().velocity.z);
			} else if (touchingWall && !wallJumped) {
				gameManager.soundManager.PlaySound(4, 0.3f);
				wallJumped = true;
				jumpEnabled = false;
				// Example: jumpForce 8 off a wall with normal (1,0,0) under normal gravity gives
				// velocity (2,8,0); only one wall jump is allowed until ground is touched again.
				GetComponent<Rigidbody>().velocity = jumpAngle * jumpForce / 4 + Vector3.up * jumpForce * levelManager.gravityScale;
			}
		}
	}

	public void spawn () {
		gameManager.soundManager.PlaySound(4, 0.2f);
		// Keeps the ball in its depth plane, spinning only about z.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		GetComponent<Renderer>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = false;
		Vector3 force = new Vector3(250,400);
		GetComponent<Rigidbody>().AddForce(Vector3.Scale(transform.up, force) + Vector3.up * 100);
		GetComponent<Rigidbody>().AddTorque(Vector3.one * Random.Range(-40, 40));
	}

	public void playDestroyAnim() {
		gameManager.soundManager.PlaySound(2, 1f);
		gameManager.soundManager.PlaySound(13, 1f);
		burstParticles.transform.position = transform.position;
		burstParticles.SetActive(true);
		burstParticles.GetComponent<ParticleSystem>().Clear();
		burstParticles.GetComponent<ParticleSystem>().Play();
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Renderer>().enabled = false;
	}

	public void enterJumpTrigger () {
		inJumpPadTrigger = true;
	}

	public void exitJumpTrigger() {
		inJumpPadTrigger = false;
	}

	void FixedUpdate () {
		// Trail emission follows speed: 10 units per second gives 15.
		int emissionRate = Mathf.RoundToInt(GetComponent<Rigidbody>().velocity.magnitude * 1.5f);
		followParticles.emissionRate = emissionRate;
		if(levelManager.started) {
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 3f);
			GetComponent<Rigidbody>().WakeUp();
			checkJump();
		}
	}
}
