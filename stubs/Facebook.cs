// Stand-in for Facebook.Unity (the Facebook SDK for Unity, an outside SDK): initialising, logging in and sharing succeed on the next frame, as the SDK answers later; nothing goes over the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	/// <summary>The outcome of a call: an error text, whether the user cancelled, and the raw reply.</summary>
	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	/// <summary>The sign-in the stand-in hands out.</summary>
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }

		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			Permissions = new List<string>(permissions);
		}

		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal static void Set(AccessToken token)
		{
			CurrentAccessToken = token;
		}

		public override string ToString()
		{
			return "AccessToken UserId=" + UserId + " Permissions=" + string.Join(",", Permissions);
		}
	}

	/// <summary>A successful result.</summary>
	class SuccessResult : ILoginResult, IShareResult
	{
		public SuccessResult(string rawResult)
		{
			RawResult = rawResult;
		}

		public string Error { get { return null; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get; private set; }

		public override string ToString()
		{
			return "Result RawResult=" + RawResult;
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		/// <summary>Initialises and calls onInitComplete on the next frame.</summary>
		public static void Init(Action onInitComplete)
		{
			EngineLoop.nextFrame.Add(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void ActivateApp()
		{
		}

		/// <summary>Logs in as a stand-in user holding exactly the permissions asked for, then calls back, on the next frame.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			EngineLoop.nextFrame.Add(() =>
			{
				IsLoggedIn = true;
				AccessToken.Set(new AccessToken("stand-in-user", permissions ?? new string[0]));
				if (callback != null)
				{
					callback(new SuccessResult("{\"logged_in\":true}"));
				}
			});
		}

		/// <summary>Calls back with a successful share of contentURL on the next frame.</summary>
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL,
			FacebookDelegate<IShareResult> callback)
		{
			if (callback != null)
			{
				EngineLoop.nextFrame.Add(() => callback(new SuccessResult("{\"shared\":\"" + contentURL + "\"}")));
			}
		}
	}
}
