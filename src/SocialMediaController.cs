/*
 * Shares to Twitter or Facebook on request and reports the outcome through success and failure
 * callbacks. Awake starts both SDKs. Each Prepare method stores the message and callbacks in
 * shared fields, logs in if needed, then calls the matching Do method, whose completion handlers
 * invoke the stored actions. A second share started before the first one finishes replaces the
 * first one's message and callbacks. Progress and errors go to the UI log panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using TwitterKit.Unity;

public class SocialMediaController : MonoSingleton<SocialMediaController> {
	private const string AndroidStoreLink = "https://play.google.com/store/apps/details?id=quasavan.cuberush";
	private const string iOSStoreLink = "http://developer.example/";
	/// <summary>
	/// Set in Awake right after the Twitter init calls return.
	/// </summary>
	private bool _twitterReady = false;
	/// <summary>
	/// Becomes true after the first successful Twitter login and stays true.
	/// </summary>
	private bool _twitterLoggedIn = false;
	private System.Action onShareSuccess;
	private System.Action onShareFailure;

	public string ShareTitle = "Play Cube Rush for Free Now!";
	private string message = string.Empty;
	
	/// <summary>
	/// True when either service is ready, so callers still check each service before offering it.
	/// </summary>
	public bool SocialMediaReady { get { return (FacebookReady || TwitterReady); } }

	//FACEBOOK stuff
	public bool FacebookReady { get { return FB.IsInitialized; } }

	//TWITTER Stuff
	public bool TwitterReady { get { return _twitterReady; } }

	public bool FacebookLoggedIn { get { return FB.IsLoggedIn; } }
	
	public bool TwitterLoggedIn { get { return _twitterLoggedIn; } }
	
	protected override void Awake() {
		base.Awake ();
		// Twitter is initialised on every Awake; Facebook init runs only when it is not already
		// up, and ActivateApp is called otherwise.
		TwitterKit.Unity.Twitter.AwakeInit();
		TwitterKit.Unity.Twitter.Init ();
		_twitterReady = true;
		if (!FB.IsInitialized) {
			FB.Init (OnFacebookInitComplete);
		} else {
			FB.ActivateApp ();
		}
	}

	public void PrepareShareToTwitter(string message, System.Action onShareSuccess, System.Action onShareFailure) {
		this.message = message;
		this.onShareSuccess = onShareSuccess;
		this.onShareFailure = onShareFailure;
		MonoSingleton<UILogPanel>.instance.AddLog ("about to share to twitter");
		// Login runs before each tweet; on success the session goes straight to DoShareToTwitter,
		// and on error only the failure callback runs.
		TwitterKit.Unity.Twitter.LogIn(delegate(TwitterKit.Unity.TwitterSession session) {
			_twitterLoggedIn = true;
			DoShareToTwitter(session);
		},delegate(TwitterKit.Unity.ApiError error) {
			onShareFailure();
			MonoSingleton<UILogPanel>.instance.AddLog(error.message);
		});
	}

	public void DoShareToTwitter(TwitterKit.Unity.TwitterSession session) {

		ScreenCapture.CaptureScreenshot("Screenshot.png");
		Debug.Log ("Screenshot location="+Application.persistentDataPath+"/Screenshot.png");
		// The path is built from the persistent data path with the same file name given to
		// CaptureScreenshot, as a file URL for Compose.
		string imagePath = "file://"+Application.persistentDataPath+"/Screenshot.png";
		MonoSingleton<UILogPanel>.instance.AddLog ("about to compose to twitter");
		// Success, error and cancel each end in one stored callback, and a cancel counts as a
		// failure.
		TwitterKit.Unity.Twitter.Compose(session, imagePath, message, new string[]{ "#CubeRush" },
		                                 delegate(string tweetId) {onShareSuccess(); Debug.Log ("Tweet Success, tweetId=" + tweetId);},
		                                 delegate(TwitterKit.Unity.ApiError error) {onShareFailure(); MonoSingleton<UILogPanel>.instance.AddLog("Tweet Failed "+error.message);},
		                                 delegate() {onShareFailure(); MonoSingleton<UILogPanel>.instance.AddLog("Compose cancelled");}
		                                 );
	}

	#region FACEBOOK
	public void OnFacebookInitComplete() {
		string msg = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
		                           FB.IsLoggedIn,
		                           FB.IsInitialized);
		MonoSingleton<UILogPanel>.instance.AddLog(msg);
		// Only logs the login state and any current token; no share starts from init.
		if (AccessToken.CurrentAccessToken != null) {
			MonoSingleton<UILogPanel>.instance.AddLog(AccessToken.CurrentAccessToken.ToString());
		}
	}

	public void PrepareShareToFacebook(string message, System.Action onShareSuccess, System.Action onShareFailure) {
		this.message = message;
		this.onShareSuccess = onShareSuccess;
		this.onShareFailure = onShareFailure;

		List<string> permissions;

		// Three cases: not logged in, logged in with publish_actions, and logged in without it.
		// The first and third run the same read-permission login, whose callback goes on to the
		// share.
		if (!FacebookLoggedIn) {
			MonoSingleton<UILogPanel>.instance.AddLog("PrepareShareToFacebook - LogInWithPublishPermissions - 1");
			permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			FB.LogInWithReadPermissions (permissions, OnFacebookLoginPublishComplete);
		} else if (CheckFacebookPermissions ()) {
			DoShareToFacebook ();
		} else {
			MonoSingleton<UILogPanel>.instance.AddLog("PrepareShareToFacebook - LogInWithPublishPermissions - 2");
			permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			FB.LogInWithReadPermissions (permissions, OnFacebookLoginPublishComplete);
		}
	}

	public void DoShareToFacebook() {
		MonoSingleton<UILogPanel>.instance.AddLog("DoShareToFacebook");
		// Shares the store link with an empty title and description and no image; the outcome
		// arrives in OnFacebookShareComplete.
		FB.ShareLink (
			new Uri(AndroidStoreLink),
			string.Empty,
			string.Empty,
			null,
			OnFacebookShareComplete);
	}
	
	private void OnFacebookShareComplete(IShareResult result) {
		string resultString = string.Empty;
		
		if (result == null) { resultString = "Null Response\n";}
		
		// Checks run in order: an error, then a cancellation, then a non-empty raw result as
		// success; anything else counts as failure.
		if (!String.IsNullOrEmpty(result.Error))
		{
			onShareFailure ();
			resultString = "Error Response:\n" + result.Error;
		}
		else if (result.Cancelled)
		{
			onShareFailure ();
			resultString = "Cancelled Response:\n" + result.RawResult;
		}
		else if (!String.IsNullOrEmpty(result.RawResult))
		{
			onShareSuccess ();
			resultString = "Success Response:\n" + result.RawResult;
		}
		else
		{
			onShareFailure ();
			resultString = "Empty Response\n";
		}
		MonoSingleton<UILogPanel>.instance.AddLog("OnFacebookShareComplete " + resultString);
		MonoSingleton<UILogPanel>.instance.AddLog(result.ToString());
	}
	
	private bool CheckFacebookPermissions() {
		bool hasPublishPermissions = false;
		// Scans the current token's permissions for publish_actions; it needs an active token, so
		// it is called only after the logged-in check.
		foreach (string permission in AccessToken.CurrentAccessToken.Permissions) {
			if (permission == "publish_actions") {
				hasPublishPermissions = true;
			}
		}
		return hasPublishPermissions;
	}
	
	public void OnFacebookLoginPublishComplete (ILoginResult result)
	{
		// Success is judged by the SDK's logged-in state rather than by the result object; once
		// logged in, the share goes ahead without checking permissions again.
		if (FacebookLoggedIn) {
			MonoSingleton<UILogPanel>.instance.AddLog ("Login success: " + AccessToken.CurrentAccessToken.UserId);
			DoShareToFacebook ();
		} else {
			onShareFailure();
		}
	}
	#endregion
}
