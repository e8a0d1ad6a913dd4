/*
 * Slides a RectTransform between its resting position and that position plus positionOffset over
 * moveTime seconds of unscaled time, then calls an optional callback. MoveOut goes from rest to
 * the offset and MoveIn goes back to rest; Reset and SnapOut jump there without animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMover : MonoBehaviour {
	#region Fields
	public float moveTime = 0.1f;
	public Vector3 positionOffset;
	private Vector3 positionStart;
	private Vector3 positionEnd;
	
	private Action onMoveComplete;
	private float moveTimer;
	private RectTransform rectTransform;
	private bool moveIn;
    public bool startDisabled;
	#endregion

	#region MonoBehaviour LifeCycle
	void Awake () {
		Init();
	}
	
	/// <summary>
	/// Runs once, on the first call from Awake or any public method. The anchored position at that
	/// moment becomes the rest position.
	/// </summary>
	void Init () {
		if (rectTransform == null) {
			rectTransform = GetComponent<RectTransform>();
			positionStart = rectTransform.anchoredPosition;
			positionEnd = positionStart + positionOffset;

            gameObject.SetActive(!startDisabled);
		}
	}
	#endregion

	#region PUBLIC FUNCTIONS
	public void MoveOut(Action onMoveComplete = null) {
		Init();
		
		this.onMoveComplete = onMoveComplete;
		
		moveTimer = 0;
		moveIn = false;
		
		// A second move started during one replaces it; Cancel stops it.
		StopAllCoroutines();
		StartCoroutine(DoMove());
	}

	public void MoveIn(Action onMoveComplete = null) {
		Init();

		this.onMoveComplete = onMoveComplete;
		
		moveTimer = 0;
		moveIn = true;
		
		StopAllCoroutines();
		StartCoroutine(DoMove());
	}

	public void Cancel() {
		StopAllCoroutines();
		Reset();
	}

	public void Reset() {
		Init();
		
		rectTransform.anchoredPosition = positionStart;
	}

	public void SnapOut() {
		Init();
		
		rectTransform.anchoredPosition = positionEnd;
	}
	#endregion
	
	#region "private" FUNCTIONS
	IEnumerator DoMove() {
		// The move starts from its fixed origin, not from wherever the rect currently is. Unscaled
		// time keeps it running when timeScale is 0.
		rectTransform.anchoredPosition = moveIn ? positionEnd : positionStart;
		while (moveTimer < moveTime) {
			moveTimer += Time.unscaledDeltaTime;
			
			rectTransform.anchoredPosition = moveIn ? Vector3.Lerp(positionEnd, positionStart, moveTimer / moveTime) : Vector3.Lerp(positionStart, positionEnd, moveTimer / moveTime);
			
			yield return new WaitForEndOfFrame();
		}

		// The timer usually overshoots moveTime on the last frame, so the end position is set
		// exactly before the callback runs.
		rectTransform.anchoredPosition = moveIn ? positionStart : positionEnd;

		if (onMoveComplete != null) {
			onMoveComplete();
		} 
	}
	#endregion
}
