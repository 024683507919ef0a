/*
 * Music switch whose on state means muted. Start restores the saved choice and starts the music
 * only when it is not muted. Toggle saves the choice, plays a click, swaps the sprite, and plays
 * or pauses the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleMusic : MonoBehaviour 
{
    public AudioSource music;

    public Sprite toggle_on;
    public Sprite toggle_off;
    public Image toggleImage;
	public Toggle toggle;

    private GameManager gameManager = GameManager.Instance;

    private void Start()
    {
        bool muted = gameManager.saveData.LoadMusicMuted();
        // The toggle shows muted as on, which matches setImage.
        toggle.isOn = muted;
        setImage(toggle.isOn);

        if (!muted)
        {
            music.Play();
        }
    }

    public void Toggle(bool _muted)
    {
		gameManager.saveData.SaveMusicMuted(_muted);
        gameManager.soundManager.PlayUISound(6);
        setImage(_muted);

        if (!_muted)
        {
            music.Play();
        }
        else
        {
            music.Pause();
        }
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
