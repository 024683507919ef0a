/*
 * Spawns the player prefab at this block's position and rotation on Awake, tipped 90° around x.
 * Its particles emit 5 per second until the level starts and then stop.
 */
using UnityEngine;

public class StartBlock : MonoBehaviour {
    public Transform player;
    public ParticleSystem particleSystem;
    private GameManager gameManager = GameManager.Instance;

    void Awake() {
        Transform playerTransform = Instantiate(player, transform.position, transform.rotation);
        playerTransform.transform.Rotate(new Vector3(90, 0, 0));
    }

    void Update() {
        if (gameManager.currentLevel.started) {
            particleSystem.emissionRate = 0f;
        } else {
            particleSystem.emissionRate = 5f;
        }
    }
}
