/*
 * Shows an integer in a Text component and can count it from one value to another over a set time,
 * with fixed text added before and after it. SetValue jumps straight to a value. The
 * SetValueOverTime overloads record a start and a target, show the start at once, and then run a
 * coroutine. That coroutine can wait in real time, fire a callback, count in unscaled time, and
 * hide the object at the end. prevValue and nextValue carry over between calls, so each new count
 * starts from the previous target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISetIntOverTime : MonoBehaviour
{
    private Text text;

    private int prevValue;
    private int nextValue;
    private float curTime;
    private float maxTime = 1f;
    private string prefix = string.Empty;
    private string suffix = string.Empty;
    private float waitTime;
    private System.Action onWaitComplete;
    private Coroutine setCo;

    private void Awake()
    {
        text = GetComponent<Text>();
        if(text == null)
        {
            Debug.LogError("UISetIntOverTime required a Text component");
        }
    }

    public void SetValue(int value, string prefix = "", string suffix = "")
    {
        // Setting both fields to the same value makes a later single-value SetValueOverTime count
        // from this number.
        this.prevValue = value;
        this.nextValue = value;
        this.suffix = suffix;
        this.prefix = prefix;
        Set(value);
    }

    public void SetValueOverTime(int prevValue, int nextValue, float time = 0.5f, float waitTime = 0f, bool disableOnEnd = false, System.Action onWaitComplete = null, string prefix = "", string suffix = "")
    {
        // The start value is parked in nextValue so the overload below copies it into prevValue as
        // the count's starting point.
        this.nextValue = prevValue;
        SetValueOverTime(nextValue, time, waitTime, disableOnEnd, onWaitComplete, prefix, suffix);
    }

    public void SetValueOverTime(int value, float time = 0.5f, float waitTime = 0f, bool disableOnEnd = false, System.Action onWaitComplete = null, string prefix = "", string suffix = "")
    {
        if (setCo != null)
            StopCoroutine(setCo);
        // The object is activated first because a coroutine cannot start on an inactive object. If
        // a parent is still inactive, only the start value is shown.
        gameObject.SetActive(true);
        prevValue = nextValue;
        nextValue = value;
        curTime = 0f;
        maxTime = time;
        this.waitTime = waitTime;
        this.onWaitComplete = onWaitComplete;
        this.suffix = suffix;
        this.prefix = prefix;
        Set(prevValue);
        if(gameObject.activeInHierarchy)
            setCo = StartCoroutine(DoSetOverTime(disableOnEnd));
    }

    private void Set(int value)
    {
        // Set can run before Awake if a count starts while the object is inactive, so the Text
        // lookup is done on demand here.
        if (text == null)
            Awake();
        text.text = prefix + value + suffix;
    }

    private IEnumerator DoSetOverTime(bool disableOnEnd = false)
    {
        // The callback fires only when there is a wait to complete.
        if (waitTime > 0f)
        {
            yield return new WaitForSecondsRealtime(waitTime);
            if (onWaitComplete != null)
                onWaitComplete();
        }
        while (curTime < maxTime)
        {
            // Unscaled time keeps the count running while the game's time scale is zero.
            curTime += Time.unscaledDeltaTime;
            int diff = nextValue - prevValue;
            // The cast truncates toward zero. Counting from 10 to 20 over 0.5 s, at curTime 0.25
            // this gives 10 + (int)(10 * 0.5) = 15. Counting from 20 to 10 at 0.55 of the time
            // gives 20 + (int)(-5.5) = 15.
            int val = prevValue + (int)(diff * (curTime / maxTime));
            Set(val);
            yield return new WaitForEndOfFrame();
        }
        // Truncation can stop short of the target, and a zero or negative time skips the loop, so
        // the final value is set explicitly.
        Set(nextValue);
        if (disableOnEnd)
            gameObject.SetActive(false);
    }
}
