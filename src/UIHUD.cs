/*
 * Singleton in-game HUD with the level timer, cube score, pause button and one button per spell.
 * It fades in on GameController's StartGame and out on the end, cancel and launch events, and
 * updates the pause button whenever pause changes. Start clones a hidden spell template once per
 * spell from SpellLoader. While the game state is Started, Update refreshes the timer and score
 * and reacts when they change: the last five seconds bring warning sounds and pulses, and a new
 * cube count pulses the score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD that overlaps the game during gameplay.
/// </summary>
public class UIHUD : MonoSingleton<UIHUD>
{
    public Sprite PlaySprite;
    public Sprite PauseSprite;
    public Button PausePlayButton;
    public Image PlayPauseIcon;

    public Text TimerText;
    public Text CubesText;

    public UIPulse TimerPulse;
    public UIPulse CubePulse;

    public UIMover TimeWarningMover;
    public UIPulse TimeWarningPulse;

    public GameObject SpellObjectBase;
    public GameObject SpellBlocker;

    private UIFader fader;
    private int prevCube;
    /// <summary>
    /// One entry per spell cloned in Start; UpdateSpellButtons refreshes them together.
    /// </summary>
    private List<UISpellButton> spellButtons = new List<UISpellButton>();

    /// <summary>
    /// Starts at int.MaxValue so the first timer value always counts as a change.
    /// </summary>
    private int prevTime = int.MaxValue;

    protected override void Awake()
    {
        base.Awake();
        SpellObjectBase.gameObject.SetActive(false);
        fader = GetComponent<UIFader>();
        // Each subscription here is removed in OnDestroy, so the static events never call a
        // destroyed HUD.
        GameController.EndGame += FadeOut;
        GameController.CancelGame += FadeOut;
        GameController.StartLaunchEvent += FadeOut;
        GameController.StartGame += FadeIn;
        GameController.PauseEvent += GameController_PauseEvent;
        GameController.UnPauseEvent += GameController_UnPauseEvent;
    }


    protected override void OnDestroy()
    {
        GameController.EndGame -= FadeOut;
        GameController.CancelGame -= FadeOut;
        GameController.StartLaunchEvent -= FadeOut;
        GameController.StartGame -= FadeIn;
        GameController.PauseEvent -= GameController_PauseEvent;
        GameController.UnPauseEvent -= GameController_UnPauseEvent;
        base.OnDestroy();
    }

    private void Start()
    {
        var allSpells = SpellLoader.instance.GetAllSpells();
        foreach (var spell in allSpells)
        {
            // Clones go under the template's parent, and passing true keeps their world position.
            var goSpell = Instantiate(SpellObjectBase, SpellObjectBase.transform.parent, true);
            var spellButton = goSpell.GetComponent<UISpellButton>();
            spellButton.Init(spell);
            spellButtons.Add(spellButton);
            goSpell.SetActive(true);
        }
    }

    /// <summary>
    /// Update spell button counts.
    /// </summary>
    public void UpdateSpellButtons()
    {
        foreach (var item in spellButtons)
        {
            item.RefreshSpellCounts();
            item.CheckSpellUnlockStatus();
        }
    }

    /// <summary>
    /// Pause and resume game using HUD button.
    /// </summary>
    public void OnClickPlayResume()
    {
        // Clicks are ignored while the HUD is mid-fade or hidden.
        if (fader.FadedIn)
        {
            UILaunchPanel.instance.Toggle(LaunchMode.InGame);
            GameController.instance.TogglePause();
        }
    }

    private void GameController_UnPauseEvent(bool tipsPause)
    {
        UpdatePausePlayButton();
    }

    private void GameController_PauseEvent(bool tipsPause)
    {
        UpdatePausePlayButton();
    }

    public void FadeIn()
    {
        UpdatePausePlayButton();
        UpdateSpellButtons();
        fader.FadeIn();
        // Refreshes the score text without a pulse when a level begins.
        UpdateCubeScore(false);

        TimeWarningMover.SnapOut();
        // Resetting makes a new level treat its first timer value as a change, even if it matches
        // the last level's final value.
        prevTime = int.MaxValue;
    }

    public void FadeOut()
    {
        fader.FadeOut(() =>
        {
            // Once faded out, any running time warning is cancelled.
            TimeWarningMover.Cancel();
        });
    }

    private void UpdatePausePlayButton()
    {
        // When paused, the button is green with the play icon and SpellBlocker covers the spells.
        // When running, it is red with the pause icon.
        PausePlayButton.image.color = GameController.instance.Paused ? ColourSetter.GetUIColour(ColourDefs.Green) : ColourSetter.GetUIColour(ColourDefs.Red);
        PlayPauseIcon.sprite = GameController.instance.Paused ? PlaySprite : PauseSprite;
        SpellBlocker.SetActive(GameController.instance.Paused);
    }

    private void Update()
    {
        if (GameController.instance.currentGameState == GameState.Started)
        {
            // Adding 0.9 rounds up unless the fraction is 0.1 or less: 4.2 shows 5, and 4.05 shows
            // 4.
            int timer = (int)(GameController.instance.currentGameTime+0.9f);

            TimerText.text = timer.ToString();

            if (timer != prevTime)
            {
                // Each new value from 5 down to 1 plays Hurry and 0 plays Timeout, both with a
                // timer pulse.
                if (timer <= 5)
                {
                    if (timer > 0)
                    {
                        SoundController.instance.PlaySFX("Hurry");
                    }
                    else
                    {
                        SoundController.instance.PlaySFX("Timeout");
                    }

                    TimerPulse.Pulse(0.35f);

                    // At 5 the warning slides in, pulses twice through chained callbacks, then
                    // slides out.
                    if (timer == 5)
                    {
                            TimeWarningMover.MoveIn(() =>
                            {
                                TimeWarningPulse.Pulse(0.25f, 0, () =>
                                {
                                    TimeWarningPulse.Pulse(0.25f, 0.5f, () =>
                                    {
                                        TimeWarningMover.MoveOut();
                                    });
                                });
                            });
                    }
                }
            }
            prevTime = timer;

            var curCube = GameController.instance.cubesScore;
            if (curCube != prevCube)
            {
                UpdateCubeScore();
            }
            prevCube = curCube;
        }
    }

    /// <summary>
    /// Update the HUD for the current cube score.
    /// </summary>
    /// <param name="pulse">if set to <c>true</c> [pulse].</param>
    private void UpdateCubeScore(bool pulse = true)
    {
        // Shown as current cubes over the cubes needed for three stars, for example 7/10.
        CubesText.text = GameController.instance.cubesScore + "/" + GameController.instance.currentLevel.ThreeStarCubesRequired;
        if (pulse)
        {
            CubePulse.Pulse(0.35f);
        }
    }
}
