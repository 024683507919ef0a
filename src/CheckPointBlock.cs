/*
 * Acts as a checkpoint. On Awake and on every reset it re-arms, stops its particles, shows its
 * diamond and calls RegisterBlastpoint on the level. On the first player collision after that, it
 * plays a sound, hides the diamond, starts the particles, reports the touch to the level and
 * pushes the player away.
 */
using UnityEngine;

public class CheckPointBlock : MonoBehaviour {
    public GameObject diamond;
    public GameObject particles;
    public GameManager gameManager = GameManager.Instance;
    private bool touched;
    private CurrentLevel levelManager = GameManager.Instance.currentLevel;

    void Awake() {
        reset();
    }

    public void reset() {
        touched = false;
        particles.GetComponent<ParticleSystem>().Stop();
        diamond.SetActive(true);
        levelManager.RegisterBlastpoint();
    }

    //if something touches plat
    public void OnCollisionEnter(Collision collision) {
        if (!touched && collision.collider.CompareTag("Player")) {
            gameManager.soundManager.PlaySound(0, 0.6f);
            touched = true;
            diamond.SetActive(false);
            particles.GetComponent<ParticleSystem>().Play();
            levelManager.checkPointTouched();
            // The push runs opposite the first contact normal, with a magnitude of 250.
            collision.collider.gameObject.GetComponent<Rigidbody>().AddForce(-collision.contacts[0].normal * 250);
        }
    }
}
