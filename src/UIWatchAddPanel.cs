/*
 * Shows an advert through UIStoreButton and passes the gems it awards to the result panel.
 */
using UnityEngine;

public class UIWatchAddPanel : MonoBehaviour
{
    public UIResultPanel resultPanel;

    public void OnClickWatchAdButton()
    {
        UIStoreButton.ShowAdd((gems) =>
        {
            resultPanel.AwardAdditionalGems(gems);
        });
    }
}
