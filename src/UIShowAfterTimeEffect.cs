/*
 * Hides this object's direct children, then shows them again once a delay counted in unscaled time
 * has passed, and runs an optional callback at that point. With a delay of zero or less, nothing
 * is hidden and Update never runs the callback.
 */
using UnityEngine;

public class UIShowAfterTimeEffect : MonoBehaviour
{
    private float timer;
    private System.Action onShowComplete;

    public void ShowAfter(float time, System.Action onShowComplete = null)
    {
        timer = time;
        if (timer > 0)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        this.onShowComplete = onShowComplete;
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0f)
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
                if (onShowComplete != null)
                    onShowComplete();
            }
        }
    }
}
