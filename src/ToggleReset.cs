/*
 * Plays a click and swaps between the on and off sprites. It saves nothing, so its state lives
 * only in the Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleReset : MonoBehaviour 
{
    public Sprite toggle_on;
    public Sprite toggle_off;
    public Image toggleImage;
    public Toggle toggle;

    private GameManager gameManager = GameManager.Instance;

    public void Toggle(bool _isOn)
    {
        gameManager.soundManager.PlayUISound(6);
        setImage(_isOn);
    }

    private void setImage(bool _isOn)
    {
        if (_isOn)
        {
            toggleImage.sprite = toggle_on;
        }
        else
        {
            toggleImage.sprite = toggle_off;
        }
    }
}
