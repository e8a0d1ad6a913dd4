/*
 * Shows one level's entry in a stage list. Init copies the level's name, stars won and saved-cube
 * score from a LevelContainer. It locks the start button while more stars are still required.
 * Clicking start hands that LevelContainer back to the owning UIStageSelectPanel. InitRandom fills
 * the same controls with random values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageSelectButton : MonoBehaviour {
    UIStageSelectPanel parent;
    LevelContainer levelContainer;

    public Text titleText;
    public Text scoreText;
    public UIStageSelectStarPanel starPanel;
    public Text starsRequiredText;
    public Image starsRequiredPanel;
    public Button startButton;

    private void Start()
    {
        startButton.gameObject.SetActive(false);
    }

    public void Init(UIStageSelectPanel owner, LevelContainer levelContainer)
    {
        parent = owner;
        this.levelContainer = levelContainer;
        titleText.text = levelContainer.Name;
        starPanel.SetScore(levelContainer.StarsWon);

        int starsRequired = levelContainer.RemainingStarsRequired;
        starsRequiredPanel.gameObject.SetActive(starsRequired > 0);
        // The plural is used only above one, so 1 reads "You need 1 more star" and 3 reads
        // "stars". The text is set even when the panel is hidden because nothing is required.
        starsRequiredText.text = "You need " + starsRequired + " more star" + (starsRequired > 1 ? "s" : string.Empty);

        // Start becomes clickable once the requirement is zero or below.
        startButton.interactable = starsRequired <= 0;
        scoreText.text = levelContainer.CubesSaved.ToString() + "/" + levelContainer.Level.ThreeStarCubesRequired;
    }

    void InitRandom()
    {
        titleText.text = "LEVEL " + Random.Range(1, 6) + ":" + Random.Range(1, 10) + "\n" + "Blahasdada";
        int total = Random.Range(1, 10) * 10;
        int score = Random.Range(0, total);

        starsRequiredPanel.gameObject.SetActive(false);

        // This uses the fraction overload, so a score of 30 out of 60 becomes 0.5 across the three
        // stars.
        starPanel.SetScore(score, total);
        scoreText.text = score.ToString() + "/" + total.ToString();
    }
    
    public void OnClickStart()
    {
        parent.StageButtonClicked(levelContainer);
    }

    public void OnToggleChanged()
    {
        
    }
}
