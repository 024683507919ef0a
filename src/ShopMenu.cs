/*
 * A tabbed shop panel. ShopButtonClicked picks a shop tab, and Update slides ShopContainer 600
 * units to the right and back, switching the active shop screen partway through. A repeat click on
 * the open tab closes it. colorShop's buttons are refreshed on Reset, on every tab selection, and
 * whenever the application regains focus after the first Reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : MonoBehaviour 
{
    public RectTransform ShopContainer;
    public RectTransform[] ShopScreens;
    public Text[] Buttons;
    public UIManager uiManager;

    public Color ShopButtonColor;
    public Color ShopButtonSelectedColor;

    private Vector3 ShopContainerStartPosition;
    private int CurrentShop; 
    private bool selected = false;
    private bool animating = false;
	
	/// <summary>
	/// Stays false until Reset first runs, so focus events before then do not refresh colorShop.
	/// </summary>
	private bool firstReset = false;

    public ColorShop colorShop;

    private GameManager gameManager = GameManager.Instance;

	void Awake()
	{
		ColorManager.onColorUpdated += colorUpdated;

		ShopContainerStartPosition = ShopContainer.transform.localPosition;
	}

    public void ResetStage()
    {
        CurrentShop = 0;
    }

    public void Reset()
	{
        print("ShopMenu: Reset");
		firstReset = true;
		// With a tab open, passing the same index takes the deselect branch and closes it.
		if (selected)
        {
            ShopButtonClicked(CurrentShop);
        }
        colorShop.UpdateButtons();
    }

	void OnApplicationFocus(bool focusStatus)
	{
		if(firstReset && focusStatus)
		{
			colorShop.UpdateButtons();
		}
	}

	void Update () 
	{
        Vector3 targetPosition;
        
        if (!animating && selected)
        {
            targetPosition = ShopContainerStartPosition;
        }
        else if (animating && selected)
        {
            targetPosition = ShopContainerStartPosition;
            targetPosition.x = targetPosition.x + 600;

            // The screens change within 300 units of the hidden position. animating then clears,
            // so later frames ease the container back to its start.
            if (Vector3.Distance(ShopContainer.transform.localPosition, targetPosition) < 300)
            {
                animating = false;

                gameManager.soundManager.PlayUISound(7, 0.2f);
                foreach (RectTransform ShopScreen in ShopScreens)
                {
                    ShopScreen.gameObject.SetActive(false);
                }
                ShopScreens[CurrentShop].gameObject.SetActive(true);
            }
        }
        else if (!selected)
        {
            targetPosition = ShopContainerStartPosition;
            targetPosition.x = targetPosition.x + 600;
        }
        else
        {
            targetPosition = ShopContainerStartPosition;
        }
        if (Vector3.Distance(ShopContainer.transform.localPosition, targetPosition) > 0.005f)
        {
            // Each frame closes 20*deltaTime of the remaining gap, and movement stops within 0.005
            // units.
            ShopContainer.transform.localPosition = Vector3.Lerp(ShopContainer.transform.localPosition, targetPosition, 20 * Time.deltaTime);
        }  
	}

    void OnDestroy()
    {
        ColorManager.onColorUpdated -= colorUpdated;
    }

    void colorUpdated(Color _color)
    {
		ShopButtonSelectedColor = _color;

		if (selected)
		{
			Buttons[CurrentShop].color = _color;
		}
    }

	public void ShopButtonClicked(int _number)
    {
        foreach (Text Button in Buttons)
        {
            Button.color = ShopButtonColor;
        }

        // A new tab, or any tab while closed, is selected. Repeating the open tab deselects it and
        // leaves all buttons in the normal colour.
        if (CurrentShop != _number || !selected)
        {
			colorShop.UpdateButtons();
            Buttons[_number].color = ShopButtonSelectedColor;

            // Reopening the last tab activates its screen at once, and the slide in Update
            // activates it again.
            if (CurrentShop == _number)
            {
                foreach (RectTransform ShopScreen in ShopScreens)
                {
                    ShopScreen.gameObject.SetActive(false);
                }
                ShopScreens[_number].gameObject.SetActive(true);
            }

            if (selected)
            {
                gameManager.soundManager.PlayUISound(8, 0.2f);
            }
            else
            {
                gameManager.soundManager.PlayUISound(7, 0.2f);
            }

            CurrentShop = _number;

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
