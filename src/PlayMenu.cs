/*
 * Builds one StageButton per StageList entry inside a scrolling container and tracks which stage
 * is selected. Selecting a stage turns off the ScrollRect so Update can ease the container to that
 * stage. When it arrives, Update turns scrolling back on and refreshes LevelSelector. The level
 * selector sits beside the list while a stage is selected and 600 units to the right when none is.
 * Level buttons call LevelButtonClicked, which loads the level through GameManager and opens the
 * game menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayMenu : MonoBehaviour 
{
	public StageList StageList;
	public RectTransform MenuContainer;
	public RectTransform StageContainer;
    public ScrollRect StageScroll;
	public LevelSelector LevelSelector;
	public RectTransform StageBtnSpawn;
	public RectTransform StageBtnPrefab;
	public LevelMenu LevelMenu;
    public int StageBtnOffset;
    public UIManager uiManager;

    public Color StageNrColor;
    public Color StageNrSelectedColor;

	private RectTransform[] Container;
	private RectTransform[] stageButtons;

    private Vector3 levelSelectorStartPosition;
    private Vector3 stageContainerStartPosition;

	private int currentStage;
	private int currentLevel;
    private bool animating = false;
    private bool stageAnimating = false;
	private bool showingLevel = false;
	private bool selected = true;

    /// <summary>
    /// Read when the component is constructed, before Awake, which already uses it through
    /// updateStageButtons.
    /// </summary>
    private GameManager gameManager = GameManager.Instance;

	private void Awake()
	{
		ColorManager.onColorUpdated += colorUpdated;
		
		levelSelectorStartPosition = LevelSelector.transform.localPosition;
        stageContainerStartPosition = StageContainer.transform.localPosition;
		
        // The button array has to exist before updateStageButtons walks it.
        spawnStageButtons();
        updateStageButtons();
    }

    public void Reset()
    {
        LevelSelector.UpdateButtons(currentStage);
        updateStageButtons();

        showingLevel = false;
        // Clearing selected first makes the next call take the selecting branch even for the same
        // stage, so the list scrolls to the saved stage without the switch sound.
        selected = false;
        currentStage = gameManager.saveData.LoadLastStage();
        StageButtonClicked(currentStage);
    }

	private void Update()
	{
        Vector3 targetPosition = levelSelectorStartPosition;
        // Keeps the selected stage one slot below the top. With StageBtnOffset 100, stage 3 gives
        // y 200, and stages 0 and 1 both give 0.
        Vector3 targetScrollposition = Vector3.up * (Mathf.Clamp(currentStage - 1, 0, float.PositiveInfinity) * StageBtnOffset);
     
        // Scrolling is off only while a selection animation runs. Once the container is within 0.1
        // units of the target, the level selector is refreshed and scrolling resumes.
        if (!StageScroll.enabled)
        {
            targetPosition.x = targetPosition.x + 600;
            if (Vector3.Distance(StageContainer.localPosition, targetScrollposition) > 0.1f)
            {
                StageContainer.localPosition = Vector3.Lerp(StageContainer.localPosition, targetScrollposition, Time.deltaTime*20);
            }
            else
            {
                gameManager.soundManager.PlayUISound(7, 0.2f);
                LevelSelector.UpdateButtons(currentStage);
                StageScroll.enabled = true;
            }
        }
        else if (selected && Vector3.Distance(StageContainer.localPosition, targetScrollposition) > StageBtnOffset * 0.5f)
        {
            StageButtonClicked(currentStage);
        }

        if (!selected)
        {
            targetPosition.x = targetPosition.x + 600;
        }

        // Stages 0 and 1 share scroll position 0. Stage 0's button sits one slot higher, so the
        // selector is raised by 0.75 of an offset for it.
        if (currentStage == 0)
        {
            targetPosition.y = targetPosition.y + StageBtnOffset*0.75f;
        }

        if (Vector3.Distance(LevelSelector.transform.localPosition, targetPosition) > 0.005f)
        {
            LevelSelector.transform.localPosition = Vector3.Lerp(LevelSelector.transform.localPosition, targetPosition, 20 * Time.deltaTime);
		}
	}

    private int findClosestMenu()
    {
        // Gives the index of the stage button nearest this object in world space. Ties keep the
        // earlier index, and an empty array gives 0.
        int result = 0;
        float distance = float.PositiveInfinity;

        int i = 0;
        foreach (RectTransform button in stageButtons)
        {
            float d = Vector3.Distance(transform.position, button.position);
            if (d < distance)
            {
                distance = d;
                result = i;
            }
            i++;
        }

        return result;
    }

    void OnDestroy()
    {
        ColorManager.onColorUpdated -= colorUpdated;
    }

    void colorUpdated(Color _color)
    {
        StageNrSelectedColor = _color;

        if (selected)
        {
            stageButtons[currentStage].GetComponent<StageButton>().StageNumberText.color = _color;
        }
    }

	void spawnStageButtons()
	{
        stageButtons = new RectTransform[StageList.List.Length];
        // The height fits every button, one extra slot and 76 units: 5 stages at offset 100 give
        // 676.
        StageContainer.sizeDelta = new Vector2(StageContainer.sizeDelta.x, StageBtnOffset * (StageList.List.Length + 1) + 76);
        RectTransform tempBtn;

        int nr = 0;
        int i = 0;
        Vector3 pos = Vector3.zero;
        foreach (StageList.Stage stage in StageList.List)
		{
            tempBtn = Instantiate(StageBtnPrefab, Vector3.zero, StageBtnSpawn.rotation);
			tempBtn.transform.SetParent(StageContainer);
            // Buttons stack downward from 26 units below the top, one offset apart, so at offset
            // 100 index 2 sits at y -226.
            pos = Vector3.down * 26;
            pos.y -= StageBtnOffset * i;
            tempBtn.transform.localPosition = pos;
            tempBtn.transform.localScale = Vector3.one;
            tempBtn.GetComponent<StageButton>().SetButton(i, stage.StageName, stage.RequiredStars);
            // Each button reports its own index back to StageButtonClicked.
            tempBtn.GetComponent<StageButton>().StageButtonPressed += StageButtonClicked;
            stageButtons[i] = tempBtn;
            i++;
            nr += StageBtnOffset;
		}
	}

    void updateStageButtons()
    {
        // Lock state compares against the stars summed over all stages, so every button is checked
        // against the same total.
        int totalStars = gameManager.saveData.LoadTotalStars(StageList.List.Length);
        foreach (RectTransform button in stageButtons)
        {
            button.GetComponent<StageButton>().UpdateButton(totalStars);
        }

    }

    public void StageButtonClicked(int _number)
    {
        Color col = StageNrColor;
        // Only the previously selected button is dimmed here; the last line colours the current
        // one.
        if (currentStage != _number)
        {
            stageButtons[currentStage].GetComponent<StageButton>().StageNumberText.color = col;
        }

        if (currentStage != _number || !selected)
        {
            // Turning the ScrollRect off hands the container to the easing in Update until it
            // reaches the stage.
            StageScroll.enabled = false;
            stageAnimating = true;

            if (selected)
            {
                gameManager.soundManager.PlayUISound(8, 0.2f);
            }

            currentStage = _number;

            selected = true;

            col = StageNrSelectedColor;
        }
        else
        {
            gameManager.soundManager.PlayUISound(8, 0.2f);

            selected = false;
        }

        stageButtons[currentStage].GetComponent<StageButton>().StageNumberText.color = col;
    }

	public void LevelButtonClicked(int _number)
	{
        print("open level " + _number);

        currentLevel = _number;
        // Stage and level go in 1-based, so indices 0 and 2 become 1 and 3, along with that
        // level's data from StageList.
        LevelMenu.Setup(currentStage + 1, _number + 1, StageList.List[currentStage].Levels[_number]);

        gameManager.LoadLevelFromStage(currentStage, _number);

        uiManager.OpenGameMenu();
        gameManager.soundManager.PlayUISound(7, 0.2f);
    }

	public void BackButtonClicked()
	{
        print("back button");

        gameManager.soundManager.PlayUISound(8, 0.2f);

		showingLevel = false;
    }

    public void StartLevel()
    {
        // Loads the level picked by the last LevelButtonClicked again within the current stage.
        gameManager.LoadLevelFromStage(currentStage, currentLevel);
    }
}
