/*
 * Ends the level with the reason "Spiked" whenever a collider tagged Player hits this object.
 */
using UnityEngine;

public class Spike : MonoBehaviour {
    protected CurrentLevel levelManager = GameManager.Instance.currentLevel;

    void Awake() {
    }

    //if something touches plat
    public void OnCollisionEnter(Collision collision) {
        if (collision.collider.CompareTag("Player")) {
            levelManager.gameOverLevel("Spiked");
        }
    }
}
