/*
 * One entry in the stage list. SetButton stores the index, name and star requirement, UpdateButton
 * shows the entry as unlocked or locked against a star total, and a click raises
 * StageButtonPressed with the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour 
{
	public delegate void StageButtonPressedEvent(int _stageNr);
	public event StageButtonPressedEvent StageButtonPressed;

	public Text StageNumberText;
	public Text NameText;
	public Image StarImage;
    public Text medalText;

    public Image unlockedStarImage;

	public Color normalColor;
	public Color disabledColor;

	private int stageNr;
	private int requiredStars;
	private string stageName;

    private GameManager gameManager = GameManager.Instance;

	private void Start()
	{
	}

	private void Update()
	{
	}

    public void UpdateButton(int _totalStars)
    {
        // Unlocked once the total reaches the requirement; a requirement of 0 unlocks the stage
        // for any non-negative total.
        if (_totalStars >= requiredStars)
        {
          unlockedStarImage.enabled = true;
          medalText.enabled = true;
          // Shows this stage's stars out of 30, e.g. 12/30. The label is 1-based, so index 0 reads
          // Stage1.
          medalText.text = gameManager.saveData.LoadStageStars(stageNr) + "/30";
          StarImage.enabled = false;

            GetComponent<Button>().interactable = true;
            StageNumberText.color = normalColor;
            NameText.color = normalColor;
            NameText.text = stageName;
            StageNumberText.text = "Stage" + (stageNr+1);
        }
        else
        {
            unlockedStarImage.enabled = false;
            medalText.enabled = false;
            StarImage.enabled = true;


            GetComponent<Button>().interactable = false;
            StageNumberText.color = disabledColor;
            NameText.color = disabledColor;
            StageNumberText.text = "Locked";
            // Locked entries show progress, so a total of 7 against 20 reads as three spaces then
            // 7/20.
            NameText.text = "   " + _totalStars + "/" + requiredStars;
        }
    }

    public void SetButton(int _stageNr, string _name, int _requriedStars)
    {
        stageNr = _stageNr;
        requiredStars = _requriedStars;
        stageName = _name;
    }

    public void ButtonClicked()
    {
        gameManager.soundManager.PlayUISound(6);
        // Passes the stored stage index, not the displayed number.
        StageButtonPressed(stageNr);
    }
}
