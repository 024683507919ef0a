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
        // True means inverted; the toggle shows the on sprite for it.
        bool muted = gameManager.saveData.LoadInvertedCamera();
        toggle.isOn = muted;
        setImage(toggle.isOn);
    }

    private void Update()
    {

    }

    public void Toggle(bool _muted)
    {
		// Saved on every change, so the next Start restores it.
		gameManager.saveData.SaveInvertedCamera(_muted);
        gameManager.soundManager.PlayUISound(6);
        setImage(_muted);
    }

    private void setImage(bool _muted)
    {
        if (_muted)
        {
            toggleImage.sprite = toggle_on;
        }
        else
        {
            toggleImage.sprite = toggle_off;
        }
    }
}
