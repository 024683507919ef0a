/*
 * Makes a block that breaks shortly after the player lands on it. A collision sets touched, Update
 * counts the time, and after half a second destroy makes the child pieces physical, blows them
 * apart and hides the centre. Update then shrinks the pieces until they are switched off. Start
 * records the piece positions before the first reset, and reset puts the pieces back, kinematic,
 * at full scale.
 */
using UnityEngine;

public class CrackedBlock : MonoBehaviour {
    public GameObject center;
    public GameObject blockHolder;
    protected CurrentLevel levelManager = GameManager.Instance.currentLevel;
    private GameManager gameManager = GameManager.Instance;

    private bool destroyed, touched;
    private float touchTime, blockSize = 0.5f;
    /// <summary>
    /// Holds eight entries, filled and read in blockHolder's child order by Start and reset.
    /// </summary>
    private Vector3[] startPositions = new Vector3[8];

    void Start() {
        int nextPos = 0;
        foreach (Transform block in blockHolder.transform) {
            startPositions[nextPos] = block.position;
            nextPos++;
        }
        reset();
    }

    public void reset() {
        touched = false;
        destroyed = false;
        transform.localPosition = Vector3.zero;
        center.GetComponent<Renderer>().enabled = true;
        blockSize = 0.5f;
        touchTime = 0;
        int nextPos = 0;
        foreach (Transform block in blockHolder.transform) {
            block.GetComponent<Rigidbody>().isKinematic = true;
            block.position = startPositions[nextPos];
            block.localScale = Vector3.one * blockSize;
            block.localRotation = Quaternion.Euler(Vector3.zero);
            nextPos++;
            block.gameObject.SetActive(true);
        }
    }

    //if something touches plat
    public void OnCollisionExit(Collision collision) {
        if (!destroyed && collision.collider.CompareTag("Player")) {
        }
    }

    public void OnCollisionEnter(Collision collision) {
        if (!destroyed && collision.collider.CompareTag("Player")) {
            touched = true;
        }
    }

    private void destroy() {
        if (!destroyed) {
            gameManager.soundManager.PlaySound(16, 0.4f);
            gameManager.soundManager.PlaySound(0, 0.1f);
            destroyed = true;
            foreach (Transform block in blockHolder.transform) {
                block.GetComponent<Rigidbody>().isKinematic = false;
                block.GetComponent<Rigidbody>().AddExplosionForce(Random.value * 9, transform.position, 1);
                block.GetComponent<Rigidbody>().AddTorque(0, 0, Random.value * 400 - 200);
            }
            // The block is raised one unit while destroyed; reset returns it to zero.
            transform.localPosition = Vector3.up;
            center.GetComponent<Renderer>().enabled = false;
        }
    }

    public void Update() {
        //Touch Timing
        if (touched && !destroyed) {
            touchTime += Time.deltaTime;
            // Time runs from the first contact, and leaving the block does not stop it: only reset
            // clears touched.
            if (touchTime > 0.5f) {
                destroy();
            }
        } else if (destroyed) { //Fade out
            foreach (Transform block in blockHolder.transform) {
                if (block.gameObject.activeSelf) {
                    // blockSize is shared by all pieces and is stepped once for each active piece,
                    // so with 8 pieces it falls by 8 × deltaTime / 20 per frame, taking about 1.25
                    // s to go from 0.5 to 0. When it reaches 0, that piece and every later one are
                    // deactivated.
                    blockSize = Mathf.MoveTowards(blockSize, 0, Time.deltaTime / 20);
                    if (blockSize != 0) {
                        block.localScale = Vector3.one * blockSize;
                    } else {
                        block.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
