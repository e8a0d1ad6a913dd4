/*
 * Shows a countdown at level start, driven by GameController's StartCountdownEvent.
 * ShowAndStartCountdown loads the length and shows the text. Update counts down in scaled time and
 * plays a tick whenever the shown second changes. The colour blends from start to middle over the
 * first half and from middle to end over the second. At zero it plays the start sound once and
 * hides the text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown panel that displays at the start of a level.
/// </summary>
public class UICountDownPanel : MonoSingleton<UICountDownPanel>
{
    public Text countdownText;
    public Color startColour = new Color(1,0,0,0.25f);
    public Color middleColour = new Color(1,1,0,0.75f);
    public Color endColour = Color.green;

    private float halfTime;
    private float curTime;
    private int curVal = 0;

    protected override void Awake()
    {
        base.Awake();
        countdownText.gameObject.SetActive(false);
        // Removed in OnDestroy so the static event does not call a destroyed panel.
        GameController.StartCountdownEvent += ShowAndStartCountdown;
    }

    protected override void OnDestroy()
    {
        GameController.StartCountdownEvent -= ShowAndStartCountdown;
        base.OnDestroy();
    }

    private void Start()
    {
        startColour = ColourSetter.GetUIColour(ColourDefs.Red);
        middleColour = ColourSetter.GetUIColour(ColourDefs.Yellow);
        endColour = ColourSetter.GetUIColour(ColourDefs.Green);
    }

    public void ShowAndStartCountdown()
    {
        curTime = GameController.instance.startCountdownTime;
        // Zero never equals a shown second, so the first Update plays the tick.
        curVal = 0;
        halfTime = curTime / 2;
        countdownText.gameObject.SetActive(true);
        countdownText.color = startColour;
        countdownText.text = ((int)(curTime+0.9999f)).ToString(); //Bit of fuzzyness to make it appear on the first frame
    }

    private void Update()
    {
        curTime -= Time.deltaTime;
        if (curTime > 0)
        {
            // Adding 0.9999 rounds up: 2.5 seconds left shows 3, and 0.2 shows 1.
            var shownSeconds = (int)(curTime+0.9999f);
            if (curVal != shownSeconds)
            {
                SoundController.instance.PlaySFX("Countdown");
                curVal = shownSeconds;
            }

            countdownText.text = shownSeconds.ToString();
            var colour = startColour;

            if (curTime > halfTime)
            {
                var time = curTime - halfTime;
                // With 3 seconds, halfTime is 1.5: at 3.0 the blend is 0 (start colour), and at
                // 1.5 it reaches 1 (middle colour).
                colour = Color.Lerp(startColour, middleColour, (halfTime - time) / halfTime);
            }
            else
            {
                colour = Color.Lerp(middleColour, endColour, (halfTime - curTime) / halfTime);
            }

            countdownText.color = colour;
        }
        else
        {
            // The text stays active only until the first frame past zero, so the start sound plays
            // once per countdown.
            if (countdownText.gameObject.activeSelf)
            {
                SoundController.instance.PlaySFX("Start");
            }
            countdownText.gameObject.SetActive(false);
        }
    }
}
