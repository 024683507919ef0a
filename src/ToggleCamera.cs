/*
 * Switch for camera inversion. Start shows the saved setting, and Toggle saves a new value, plays
 * a click and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleCamera : MonoBehaviour 
{
    public Sprite toggle_on;
    public Sprite toggle_off;
    public Image toggleImage;
	public Toggle toggle;

    private GameManager gameManager = GameManager.Instance;

    private void Start()
    {
        bool inverted = gameManager.saveData.LoadInvertedCamera();
        toggle.isOn = inverted;
        setImage(toggle.isOn);
    }

    private void Update()
    {

    }

    public void Toggle(bool _inverted)
    {
		gameManager.saveData.SaveInvertedCamera(_inverted);
        gameManager.soundManager.PlayUISound(6);
        setImage(_inverted);
    }

    private void setImage(bool _inverted)
    {
        // The on sprite marks the inverted setting.
        if (_inverted)
        {
            toggleImage.sprite = toggle_on;
        }
        else
        {
            toggleImage.sprite = toggle_off;
        }
    }
}
