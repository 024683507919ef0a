/*
 * Makes a launch pad. Any rigidbody that enters the trigger gets a velocity of 20 along the
 * block's up axis, and the player is also notified on entering and leaving. The pad graphic jumps
 * up 0.4 units on each launch and eases back to the position recorded in Start.
 */
using UnityEngine;

public class JumpBlock : MonoBehaviour {
    public GameObject jumpPad;
    private GameManager gameManager = GameManager.Instance;
    private Vector3 padStartPos;
    private CurrentLevel levelManager = GameManager.Instance.currentLevel;

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<Rigidbody>()) {
            if (other.gameObject.tag == "Player") {
                levelManager.player.enterJumpTrigger();
            }
            Rigidbody rigidbody = other.GetComponent<Rigidbody>();
            Vector3 force = transform.up * 20;

            gameManager.soundManager.PlaySound(13, 0.25f);
            gameManager.soundManager.PlaySound(4, 0.1f);

            // Rounding to two decimals treats tiny float leftovers as zero. On those axes the body
            // keeps its own speed: an upright pad with up = (0, 1, 0) turns a velocity (vx, vy,
            // vz) into (vx, 20, vz).
            if (Mathf.Round(force.x * 100) / 100 == 0) {
                force.x = rigidbody.velocity.x;
            }
            if (Mathf.Round(force.y * 100) / 100 == 0) {
                force.y = rigidbody.velocity.y;
            }
            if (Mathf.Round(force.z * 100) / 100 == 0) {
                force.z = rigidbody.velocity.z;
            }
            rigidbody.velocity = force;
            jumpPad.transform.localPosition = new Vector3(padStartPos.x, padStartPos.y + 0.4f, padStartPos.z);
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Player") {
            levelManager.player.exitJumpTrigger();
        }
    }
    void Start() {
        padStartPos = jumpPad.transform.localPosition;
    }
    void Update() {
        jumpPad.transform.localPosition = Vector3.Lerp(jumpPad.transform.localPosition, padStartPos, Time.deltaTime * 3);
    }
}
