/*
 * Makes a one-use gravity switch whose diamond spins until it is touched. The first player
 * collision plays two sounds, hides the diamond, starts the particles, pushes the player away from
 * the contact point and calls flipGravity. reset re-arms it.
 */
using UnityEngine;

public class GravityBlock : MonoBehaviour {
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
    }

    void Update() {
        // Scaled by deltaTime, so the diamond turns 128° per second around y and 720° per second
        // around z.
        if(!touched)
            diamond.transform.Rotate(new Vector3(0, 128, 720) * Time.deltaTime);
    }
    //if something touches plat
    private void OnCollisionEnter(Collision collision) {
        if (collision.collider.CompareTag("Player") && !touched) {
            touched = true;
            gameManager.soundManager.PlaySound(5, 0.4f);
            gameManager.soundManager.PlaySound(0, 0.3f);
            diamond.SetActive(false);
            particles.GetComponent<ParticleSystem>().Play();
            collision.collider.gameObject.GetComponent<Rigidbody>().AddForce(-collision.contacts[0].normal * 250);
            levelManager.flipGravity();
        }
    }
}
