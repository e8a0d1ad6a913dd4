/*
 * Offers a Twitter and a Facebook share of the player's level result and rewards gems when the
 * share succeeds. Buttons are shown only for networks SocialMediaController reports ready. A click
 * disables both buttons and starts the share with success and failure callbacks. Success awards
 * the gems and leaves the buttons disabled. Failure re-enables them. Each step is reported to
 * analytics with the chosen network and the current gem total.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UISharePanel :MonoBehaviour
{
    private const string ACTIVE_MESSAGE = "WIN XXX GEMS";
    private const string INACTIVE_MESSAGE = "SHARE SUCCESS!";
    public Button twitterButton;
    public Button facebookButton;
    public Text gemText;
    public UIResultPanel resultPanel;
    public int gemsToReward = 5;
    /// <summary>
    /// Remembers which button was clicked so the shared success and failure callbacks can report
    /// the right network.
    /// </summary>
    private SocialNetwork selectedNetwork = SocialNetwork.Facebook;

    public void SetReadyState()
    {
        SetInteraction(true);
        twitterButton.gameObject.SetActive(SocialMediaController.instance.TwitterReady);
        facebookButton.gameObject.SetActive(SocialMediaController.instance.FacebookReady);
    }

    string GenerateShareMessage()
    {
        // Built from the cubes saved, the level's three-star cube requirement, and the world and
        // level numbers.
        return "I rescued " + GameController.instance.cubesSaved + " out of " + GameController.instance.currentLevel.ThreeStarCubesRequired + " cubes on Level "
            + GameController.instance.World + ":" + GameController.instance.Level + " of Cube Rush";
    }

    public void OnClickTwitter()
    {
        SetInteraction(false);
        selectedNetwork = SocialNetwork.Twitter;
        SocialMediaController.instance.PrepareShareToTwitter(GenerateShareMessage(), OnShareSuccess, OnShareFailure);
        AnalyticsController.instance.ShareStart(selectedNetwork, PlayerDataManager.instance.GemsCollected);
    }

    public void OnClickFacebook()
    {
        SetInteraction(false);
        selectedNetwork = SocialNetwork.Facebook;
        SocialMediaController.instance.PrepareShareToFacebook(GenerateShareMessage(), OnShareSuccess, OnShareFailure);
        AnalyticsController.instance.ShareStart(selectedNetwork, PlayerDataManager.instance.GemsCollected);
    }

    void OnShareSuccess()
    {
        // Passing false for showGemMessage swaps the reward prompt for the success text and keeps
        // both buttons disabled, so one result cannot be shared again for more gems.
        SetInteraction(false, false);
        PlayerDataManager.instance.AwardGems(gemsToReward);
        // The gems go both to the saved total and to the result panel's on-screen tally.
        resultPanel.AwardAdditionalGems(gemsToReward);
        AnalyticsController.instance.ShareSuccess(selectedNetwork, gemsToReward, PlayerDataManager.instance.GemsCollected);
    }

    void OnShareFailure()
    {
        SetInteraction(true);
        AnalyticsController.instance.ShareFailure(selectedNetwork, PlayerDataManager.instance.GemsCollected);
    }

    void SetInteraction(bool interaction, bool showGemMessage = true)
    {
        // With gemsToReward at 5, the prompt reads "WIN 5 GEMS".
        if(showGemMessage)
            gemText.text = ACTIVE_MESSAGE.Replace("XXX", gemsToReward.ToString());
        else
            gemText.text = INACTIVE_MESSAGE;
        twitterButton.interactable = interaction;
        facebookButton.interactable = interaction;
    }
}
