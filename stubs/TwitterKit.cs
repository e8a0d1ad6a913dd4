// Stand-in for TwitterKit.Unity (the Twitter Kit for Unity, an outside SDK): logging in and composing a tweet succeed at once; nothing goes over the network.
using System;

namespace TwitterKit.Unity
{
	/// <summary>A signed-in user.</summary>
	public class TwitterSession
	{
	}

	/// <summary>A failed call's reason.</summary>
	public class ApiError
	{
		public string message;
	}

	public static class Twitter
	{
		static int tweets;

		public static void AwakeInit()
		{
		}

		public static void Init()
		{
		}

		/// <summary>Calls success with a new session at once.</summary>
		public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
		{
			if (success != null)
			{
				success(new TwitterSession());
			}
		}

		/// <summary>Calls success with a new tweet id at once.</summary>
		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
			Action<string> success, Action<ApiError> failure, Action cancelled)
		{
			tweets++;
			if (success != null)
			{
				success(tweets.ToString());
			}
		}
	}
}
