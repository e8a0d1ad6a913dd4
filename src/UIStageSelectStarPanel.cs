/*
 * Draws three stars cloned from a hidden template, created lazily on the first SetScore call. The
 * stars are filled either by whole stars won or by a fractional score split into thirds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageSelectStarPanel : MonoBehaviour {
    public GameObject StarBaseObject;

    const float SCORE_PER_STAR = 0.33f;
    bool initialised = false;

    UnityEngine.UI.Image[] fillImages = new Image[3];

    private void Init()
    {
        if (initialised)
        {
            return;
        }

        StarBaseObject.SetActive(false);
        for (int i = 0; i < fillImages.Length; i++)
        {
            GameObject starObject = Instantiate(StarBaseObject, transform, true);
            starObject.SetActive(true);
            foreach(UnityEngine.UI.Image im in starObject.GetComponentsInChildren<UnityEngine.UI.Image>(true)){
                // The child Image of Filled type becomes that star's fill; if several match, the
                // last one found is kept.
                if(im.type == Image.Type.Filled)
                {
                    fillImages[i] = im;
                    fillImages[i].fillAmount = 0f;
                }
            }
        }
        initialised = true;
    }

    public void SetScore(int num, int max)
    {
        // The cast avoids integer division, so 2 of 3 gives about 0.667 rather than 0.
        SetScore((float)num / max);
    }

    public void SetScore(float score = 0f)
    {
        Init();

        // Each star covers one band 0.33 wide. A score of 0.5 fills star one fully, star two to
        // about 0.52 and star three not at all.
        fillImages[0].fillAmount = Mathf.Clamp(score / SCORE_PER_STAR, 0f, 1f);
        fillImages[1].fillAmount = Mathf.Clamp((score - SCORE_PER_STAR) / SCORE_PER_STAR, 0f, 1f);
        fillImages[2].fillAmount = Mathf.Clamp((score - 0.66f) / SCORE_PER_STAR, 0f, 1f);
    }

    public void SetScore(int num)
    {
        Init();
        Reset();


        // Whole-star mode: 2 fills the first two stars, values above 3 stop at three, and zero or
        // less leaves every star empty after Reset.
        for(int i = 0; i < Mathf.Min(num, fillImages.Length); i++)
        {
            fillImages[i].fillAmount = 1f;
        }
        
    }

    void Reset()
    {
        for (int i = 0; i < fillImages.Length; i++)
        {
            fillImages[i].fillAmount = 0f;
        }
    }
}
