// Stand-in for TwitterKit.Unity (the Twitter Kit for Unity, an outside SDK): logging in and composing a tweet succeed on the next frame, as the SDK answers later; nothing goes over the network.
using System;
using UnityEngine;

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

		/// <summary>Calls success with a new session on the next frame.</summary>
		public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
		{
			if (success != null)
			{
				EngineLoop.nextFrame.Add(() => success(new TwitterSession()));
			}
		}

		/// <summary>Calls success with a new tweet id on the next frame.</summary>
		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
			Action<string> success, Action<ApiError> failure, Action cancelled)
		{
			string id = (++tweets).ToString();
			if (success != null)
			{
				EngineLoop.nextFrame.Add(() => success(id));
			}
		}
	}
}
