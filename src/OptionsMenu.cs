/*
 * Runs a tabbed options panel. Each tab button calls StageButtonClicked, which sets the button
 * colours and the selected and animating flags. Update then slides OptionsContainer 600 units to
 * the right and back, and switches the active option screen partway through the slide. Clicking
 * the open tab again closes it and leaves the container off to the right.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour 
{
    public RectTransform OptionsContainer;
    public RectTransform[] OptionScreens;
    public Text[] Buttons;
    public OnlineOptions OnlineOptions;
    public UIManager uiManager;

    public Color StageNrColor;
    public Color StageNrSelectedColor;

    private Vector3 optionsContainerStartPosition;
    private int currentScreen;
	private bool selected = false;
    private bool animating = false;

    private GameManager gameManager = GameManager.Instance;

	void Awake()
	{
		ColorManager.onColorUpdated += colorUpdated;
		
		// Captured once so every slide target is an offset from where the container was laid out.
		optionsContainerStartPosition = OptionsContainer.transform.localPosition;
	}

    public void ResetStage()
    {
        currentScreen = 0;
    }

    public void Reset()
    {
        // With a tab open, passing the same index takes the deselect branch, so this closes it.
        if (selected)
        {
            StageButtonClicked(currentScreen);
        }
        OnlineOptions.Reset();
    }

	void Update () 
	{
        Vector3 targetPosition;
        
        if (!animating && selected)
        {
            targetPosition = optionsContainerStartPosition;
        }
        else if (animating && selected)
        {
            targetPosition = optionsContainerStartPosition;
            targetPosition.x = targetPosition.x + 600;

            // The screens change once the container is within 300 units of the hidden position.
            // From rest at 60 fps the gap goes 600, 400, then about 267, so the change happens on
            // the second frame. Because animating is then false, later frames ease the container
            // back in.
            if (Vector3.Distance(OptionsContainer.transform.localPosition, targetPosition) < 300)
            {
                animating = false;
                gameManager.soundManager.PlayUISound(7, 0.2f);
                foreach (RectTransform OptionScreen in OptionScreens)
                {
                    OptionScreen.gameObject.SetActive(false);
                }
                OptionScreens[currentScreen].gameObject.SetActive(true);
            }
        }
        else if (!selected)
        {
            targetPosition = optionsContainerStartPosition;
            targetPosition.x = targetPosition.x + 600;
        }
        else
        {
            targetPosition = optionsContainerStartPosition;
        }
        if (Vector3.Distance(OptionsContainer.transform.localPosition, targetPosition) > 0.005f)
        {
            // A factor of 20*deltaTime closes about a third of the remaining gap per frame at 60
            // fps, and Lerp clamps the factor at 1 on long frames.
            OptionsContainer.transform.localPosition = Vector3.Lerp(OptionsContainer.transform.localPosition, targetPosition, 20*Time.deltaTime);
        }  
	}

    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed component.
        ColorManager.onColorUpdated -= colorUpdated;
    }

    void colorUpdated(Color _color)
    {
		StageNrSelectedColor = _color;

		if (selected)
		{
			Buttons[currentScreen].color = _color;
		}
    }

    public void StageButtonClicked(int _number)
    {
        print(_number);
		foreach (Text Button in Buttons)
		{
			Button.color = StageNrColor;
		}

        // True when switching tabs or reopening after a close. A repeat click on the open tab goes
        // to the else branch and leaves every button in the normal colour.
        if (currentScreen != _number || !selected)
        {
			Buttons[_number].color = StageNrSelectedColor;
            
            // Reopening the last shown tab activates its screen at once, and the slide in Update
            // activates it again.
            if (currentScreen == _number)
            {
                foreach (RectTransform OptionScreen in OptionScreens)
                {
                    OptionScreen.gameObject.SetActive(false);
                }
                OptionScreens[_number].gameObject.SetActive(true);
            }

            if (selected)
            {
                gameManager.soundManager.PlayUISound(8, 0.2f);
            }
            else
            {
                gameManager.soundManager.PlayUISound(7, 0.2f);
            }

            currentScreen = _number;

            animating = true;
			selected = true;
        }
        else
        {
			gameManager.soundManager.PlayUISound(8, 0.2f);
            selected = false;
        }
    }
}
