/*
 * Announces a spell when it starts by showing its name and playing an animation chosen by the
 * spell's type. The animations are built from UIMover slides, a canvas fade, pulses, a typewriter
 * reveal or timed blinking. Each step is chained to the next through completion callbacks and
 * real-time waits from WaitAndAction, and the last step hides the text. A colour pulse in the
 * spell's colour runs from the start event until the end event. Starting a new spell cancels any
 * slides still running on the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISpellEffectPanel : MonoBehaviour
{
    public Text spellText;
    public CanvasGroup faderCanvas;
    private UIFader fader;
    private UIPulse textPulse;
    private UITypewriterText textTypewriter;
    private UIMover slowUpDown;
    private UIMover hasteLeftIn;
    private UIMover hasteRightOut;
    private UIMover unmoveLeft;
    private UIMover unmoveRight;
    public UIColourPulse colourPulse;



    // Use this for initialization
    void Awake ()
    {
		SpellBase.SpellStart += SpellBase_SpellStart;
		SpellBase.SpellEnd += SpellBase_SpellEnd;
		// The five movers are picked by their order on the text object, so the component order
		// there decides which mover plays which role.
		UIMover[] movers = spellText.GetComponents<UIMover>();
        if(movers.Length >= 5)
        {
            slowUpDown = movers[0];
            hasteLeftIn = movers[1];
            hasteRightOut = movers[2];
            unmoveLeft = movers[3];
            unmoveRight = movers[4];
        }
        else
        {
            Debug.LogError("Not enough movers!");
        }
        fader = faderCanvas.GetComponent<UIFader>();
        textPulse = spellText.GetComponent<UIPulse>();
        textTypewriter = spellText.GetComponent<UITypewriterText>();
        spellText.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		SpellBase.SpellStart -= SpellBase_SpellStart;
		SpellBase.SpellEnd -= SpellBase_SpellEnd;
	}

	void SpellBase_SpellStart(SpellBase baseObject, Spell spell)
    {
        // Only the UIMover components are cancelled here. Fades, pulses, the typewriter and
        // pending waits already queued keep running.
        CancelCurrentSpellEffects();
        spellText.gameObject.SetActive(true);
        spellText.text = spell.Name;
        spellText.rectTransform.Translate(0f, -1f, 0f);
        spellText.rectTransform.Translate(0f, 1f, 0f);
        // Restores full opacity in case an earlier fade left the canvas transparent.
        faderCanvas.alpha = 1f;
       

        colourPulse.StartPulsing(ColourSetter.GetUIColourBySpell(spell.Type));

        switch(spell.Type)
        {
            case SpellType.Freeze:
                // Freeze: slide in, hold 0.4 s, slide out, then hide.
                slowUpDown.MoveIn(new Action(() =>
                {
                    WaitAndAction(0.4f, new Action(()=>
                    {
                        slowUpDown.MoveOut(new Action(() =>
                        {
                            spellText.gameObject.SetActive(false);
                        }));
                    }));
                }));
                break;
            case SpellType.Haste:
                // Haste enters with one mover and leaves with a different one, holding for 1 s in
                // between.
                hasteLeftIn.MoveIn(new Action(()=>
                {
                    WaitAndAction(1f, new Action(() =>
                    {
                        hasteRightOut.MoveOut(new Action(()=>
                        {
                            spellText.gameObject.SetActive(false);
                        }));
                    }));
                }));
                break;
            case SpellType.Hold:
                // Hold: fade the canvas in, hold 1 s, fade out, then hide.
                fader.FadeIn(new Action(() =>
                {
                    WaitAndAction(1f, new Action(() =>
                    {
                        fader.FadeOut(new Action(()=>
                        {
                            spellText.gameObject.SetActive(false);
                        }), true);
                    }));
                }), true);
                break;
            case SpellType.Cubes:
                // Cubes: reveal the name letter by letter, then hide it 0.5 s after the reveal
                // finishes.
                textTypewriter.TypewriterText(new Action(() =>
                {
                    WaitAndAction(0.5f, new Action(() =>
                    {
                        spellText.gameObject.SetActive(false);
                    }));
                }));
                break;
            case SpellType.Piece:
                // Piece blinks the text: visible 0.5 s, hidden 0.25 s, visible 0.5 s, hidden 0.25
                // s, visible 0.5 s, then hidden, taking 2 s in total.
                WaitAndAction(0.5f, new Action(()=>
                {
                    spellText.gameObject.SetActive(false);
                    WaitAndAction(0.25f, new Action(()=>
                    {
                        spellText.gameObject.SetActive(true);
                        WaitAndAction(0.5f, new Action(()=>
                        {
                            spellText.gameObject.SetActive(false);
                            WaitAndAction(0.25f, new Action(()=>
                            {
                                spellText.gameObject.SetActive(true);
                                WaitAndAction(0.5f, new Action(()=>
                                {
                                    spellText.gameObject.SetActive(false);
                                }));
                            }));
                        }));
                    }));
                }));
                break;
            case SpellType.Shape:
                // Shape: four pulses run back to back before the text is hidden.
                textPulse.Pulse(0.25f, 0.25f, new Action(()=>
                {
                    textPulse.Pulse(0.25f, 0.25f, new Action(()=>
                    {
                        textPulse.Pulse(0.25f, 0.25f, new Action(()=>
                        {
                            textPulse.Pulse(0.25f, 0.25f, new Action(()=>
                            {
                                spellText.gameObject.SetActive(false);
                            }));
                        }));
                    }));
                }));
                break;
            case SpellType.Move:
                // Move: the left and right movers each go out and back in twice in turn, then the
                // text hides after 0.8 s. Spell types without a case here leave the text showing
                // with no hide scheduled.
                unmoveLeft.MoveOut(new Action(()=>
                {
                    unmoveLeft.MoveIn(new Action(()=>
                    {
                        unmoveRight.MoveOut(new Action(()=>
                        {
                            unmoveRight.MoveIn(new Action(()=>
                            {
                                unmoveLeft.MoveOut(new Action(()=>
                                {
                                    unmoveLeft.MoveIn(new Action(()=>
                                    {
                                        unmoveRight.MoveOut(new Action(()=>
                                        {
                                            unmoveRight.MoveIn(new Action(()=>
                                            {
                                                WaitAndAction(0.8f, new Action(()=>
                                                {
                                                    spellText.gameObject.SetActive(false);
                                                }));
                                            }));
                                        }));
                                    }));
                                }));
                            }));
                        }));
                    }));
                }));
                break;
        }
    }

    void SpellBase_SpellEnd(SpellBase baseObject, Spell spell)
    {
        // Only the colour pulse is tied to the spell's end. The text animation finishes on its own
        // schedule.
        colourPulse.StopPulsing();
	}

    void CancelCurrentSpellEffects()
    {
        UIMover[] movers = spellText.GetComponents<UIMover>();
        foreach(var move in movers)
        {
            move.Cancel();
        }
    }

    public void WaitAndAction(float time, Action action)
    {
        StartCoroutine(DoWaitAndAction(time, action));
    }

    private IEnumerator DoWaitAndAction(float time, Action action)
    {
        // Real-time waiting keeps these steps timed the same when the game's time scale is
        // changed.
        yield return new WaitForSecondsRealtime(time);
        action.Invoke();
    }
}
