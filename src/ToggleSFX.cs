/*
 * Sound-effects switch whose on state means muted. Start restores the saved choice, and Toggle
 * stores a new one, requests the click sound and swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSFX : MonoBehaviour 
{
    public Sprite toggle_on;
    public Sprite toggle_off;
    public Image toggleImage;
	public Toggle toggle;

    private GameManager gameManager = GameManager.Instance;

    private void Start()
    {
        // The saved muted flag goes straight into isOn, so on means muted here and in setImage.
        toggle.isOn = gameManager.saveData.LoadSoundMuted();
        setImage(toggle.isOn);
    }

    private void Update()
    {

    }

    public void Toggle(bool _muted)
    {
        gameManager.soundManager.PlayUISound(6);
        gameManager.saveData.SaveSoundMuted(_muted);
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
