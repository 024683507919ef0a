/*
 * Acts as the level's finish zone. If the player enters while finishActivated is set and the level
 * is not yet finished, it freezes the player's rigidbody, calls finishLevel, and marks touched
 * 0.15 s later. Update eases the diamond out two units along its forward axis while the finish is
 * active and untouched, and back to its start faster otherwise.
 */
using UnityEngine;
using System.Collections;

public class FinishTrigger : MonoBehaviour {
    public GameObject diamond;
    public GameManager gameManager = GameManager.Instance;
    private bool touched;
    private Vector3 startPosition;

    private CurrentLevel levelManager = GameManager.Instance.currentLevel;

    void Awake() {
        startPosition = diamond.transform.position;
    }

    private void reset() {
        touched = false;
    }

    void OnTriggerEnter(Collider collision) {
        // The finished check stops a second entry from finishing the level again.
        if (collision.GetComponent<Collider>().CompareTag("Player") && levelManager.finishActivated && !levelManager.finished) {
            collision.GetComponent<Collider>().GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            levelManager.finishLevel();
            StartCoroutine(delayedAnim());
        }
    }

    void Update() {
            if (levelManager.finishActivated) {
                if (touched) {
                    diamond.transform.position = Vector3.Lerp(diamond.transform.position, startPosition, Time.deltaTime * 15);
                } else {
                    // The target is two units along the diamond's current forward direction,
                    // approached at rate 5; returning uses rate 15.
                    diamond.transform.position = Vector3.Lerp(diamond.transform.position, startPosition + diamond.transform.forward * 2, Time.deltaTime * 5);
                }
            } else {
                diamond.transform.position = Vector3.Lerp(diamond.transform.position, startPosition, Time.deltaTime * 15);
            }
        }

    System.Collections.IEnumerator delayedAnim() {
        gameManager.soundManager.PlaySound(9, 0.2f);
        yield return new WaitForSeconds(0.15f);
        touched = true;
    }
}
