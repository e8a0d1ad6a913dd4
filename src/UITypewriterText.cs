/*
 * Reveals a Text component's existing string one character at a time over timeToDisplayText
 * seconds, then runs an optional callback; TypewriterText captures and clears the text and sets
 * the letter delay, and the coroutine shows growing prefixes until all of it is visible.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITypewriterText : MonoBehaviour
{
	private Text text;

	private float timer;

	private Action onTextComplete;

	private string cachedText;

	public float timeToDisplayText = 1f;

	private float timeBetweenLetters = 0.05f;

	private int numToShow;

	private void Awake()
	{
		text = GetComponent<Text>();
	}

	public void TypewriterText(Action onTextComplete = null)
	{
		this.onTextComplete = onTextComplete;
		cachedText = text.text;
		text.text = string.Empty;
		numToShow = 0;
		timer = 0f;
		// For example, 1 second over 20 characters gives 0.05 s per letter; Max avoids dividing by
		// zero on an empty string.
		timeBetweenLetters = timeToDisplayText / Mathf.Max(1, cachedText.Length);
		StartCoroutine(DoTypewriterText());
	}

	private IEnumerator DoTypewriterText()
	{
		while (timer < timeBetweenLetters && numToShow <= cachedText.Length)
		{
			// Unscaled time keeps typing while timeScale is zero.
			timer += Time.unscaledDeltaTime;
			if (timer >= timeBetweenLetters)
			{
				text.text = cachedText.Substring(0, numToShow);
				numToShow++;
				timer = 0f;
			}
			yield return new WaitForEndOfFrame();
		}
		onTextComplete?.Invoke();
	}
}
