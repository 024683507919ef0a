/*
 * Moves the camera to follow the player once loadNewLevel has activated it, pulling back as the
 * player speeds up. It uses a fixed distance instead when the level is finished or paused. Every
 * frame, even when the camera is not activated, it eases the camera's roll towards a fraction of
 * gravityPole's roll, adds 180° while gravityScale is -1, and mirrors the roll when inverted
 * camera is enabled in the saved settings.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    public GameObject gravityPole;
    public float cameraDistance;
    public float overviewDistance;
    public float finishDistance;
    private bool activated;
    public bool invertedCamera;

    private CurrentLevel levelManager = GameManager.Instance.currentLevel;
    private GameManager gameManager = GameManager.Instance;

    void Start() {
        // Set the position of the camera's transform to be the same as the object's.
        if (levelManager.player != null) {
            transform.position = new Vector3(levelManager.player.transform.position.x, levelManager.player.transform.position.y, -cameraDistance);
        }
    }

    void Update() {
        updatePosition();
    }

    public void reset() {
        activated = false;
    }

    public void loadNewLevel() {
        invertedCamera = gameManager.saveData.LoadInvertedCamera();
        print("loading new level");
        activated = true;
    }

    void updatePosition() {
        if (levelManager.player != null && activated) {
            // Zooms out by half the player's speed: with a cameraDistance of 10 and a speed of 8,
            // the camera sits 14 units back.
            float distance = cameraDistance + (levelManager.player.GetComponent<Rigidbody>().velocity.magnitude / 2);

            if (levelManager.finished) {
                distance = finishDistance;
            } else if (levelManager.paused) {
                distance = overviewDistance;
            }
            // The new position of the cameras transform will be the same as the object but with
            // the offsets.
            Vector3 newPos = new Vector3(levelManager.player.transform.position.x, levelManager.player.transform.position.y, -distance);
            // Before the level starts, the camera aims 1.5 units above the player and eases in
            // more slowly (3 per second against 4.5).
            if (!levelManager.started) {
                newPos.y += 1.5f;
                transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 3);
            } else {
                transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 4.5f);
            }
        }


        float zRotation = gravityPole.transform.rotation.eulerAngles.z;

        // eulerAngles.z lies in 0..360, so it is mapped to a signed angle: 350 becomes -10, which
        // gives a -2° tilt after the division instead of 70°.
        if (zRotation > 180) {
            zRotation = zRotation - 360;
        }

        int flip = 0;
        if (levelManager.gravityScale == -1) {
            flip = 180;
        }

        //invert camera
        if (invertedCamera) {
            zRotation = -zRotation;
        }

        // The camera follows only a fifth of the pole's roll, so a 30° pole gives a 6° camera
        // tilt.
        Vector3 cameraAngles = new Vector3(0, 0, zRotation / 5 + flip);

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(cameraAngles), Time.deltaTime * 5);
    }
}
