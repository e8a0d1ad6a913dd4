// Stand-in for UnityEngine.Analytics (Unity Analytics standard events, an outside SDK): each event is printed as one line on the console instead of being sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
	/// <summary>
	/// Only Soft is defined here, unlike Unity Analytics, whose AcquisitionType also has Premium.
	/// </summary>
	public enum AcquisitionType
	{
		Soft
	}

	public enum AdvertisingNetwork
	{
		UnityAds
	}

	public enum ShareType
	{
		TextOnly
	}

	public enum SocialNetwork
	{
		Facebook,
		Twitter
	}

	/// <summary>
	/// Prints "Analytics: Event name=value ... {key=value, ...}" to standard output: every argument
	/// by name in call order (null as "null"), then the event data in its order.
	/// </summary>
	public static class AnalyticsEvent
	{
		/// <summary>
		/// Returns nothing, unlike Unity Analytics, where this method and the other AnalyticsEvent
		/// methods here return an AnalyticsResult and send the event to the analytics service.
		/// </summary>
		public static void LevelStart(string levelName, int levelIndex, IDictionary<string, object> eventData)
		{
			Print("LevelStart", eventData, "name", levelName, "index", levelIndex);
		}

		public static void LevelComplete(string levelName, int levelIndex, IDictionary<string, object> eventData)
		{
			Print("LevelComplete", eventData, "name", levelName, "index", levelIndex);
		}

		public static void LevelFail(string levelName, int levelIndex, IDictionary<string, object> eventData)
		{
			Print("LevelFail", eventData, "name", levelName, "index", levelIndex);
		}

		public static void LevelQuit(string levelName, int levelIndex, IDictionary<string, object> eventData)
		{
			Print("LevelQuit", eventData, "name", levelName, "index", levelIndex);
		}

		public static void ItemAcquired(AcquisitionType currency, string context, float amount, string itemId,
			string itemType, string level, string transactionId, IDictionary<string, object> eventData)
		{
			Print("ItemAcquired", eventData, "currency", currency, "context", context, "amount", amount, "item", itemId,
				"itemType", itemType, "level", level, "transaction", transactionId);
		}

		public static void ItemSpent(AcquisitionType currency, string context, float amount, string itemId,
			string itemType, string level, string transactionId, IDictionary<string, object> eventData)
		{
			Print("ItemSpent", eventData, "currency", currency, "context", context, "amount", amount, "item", itemId,
				"itemType", itemType, "level", level, "transaction", transactionId);
		}

		public static void AdStart(bool rewarded, AdvertisingNetwork network, string placementId, IDictionary<string, object> eventData)
		{
			Print("AdStart", eventData, "rewarded", rewarded, "network", network, "placement", placementId);
		}

		public static void AdComplete(bool rewarded, AdvertisingNetwork network, string placementId, IDictionary<string, object> eventData)
		{
			Print("AdComplete", eventData, "rewarded", rewarded, "network", network, "placement", placementId);
		}

		public static void AdSkip(bool rewarded, AdvertisingNetwork network, string placementId, IDictionary<string, object> eventData)
		{
			Print("AdSkip", eventData, "rewarded", rewarded, "network", network, "placement", placementId);
		}

		public static void SocialShare(ShareType shareType, SocialNetwork network, string senderId, string recipientId,
			IDictionary<string, object> eventData)
		{
			Print("SocialShare", eventData, "type", shareType, "network", network, "sender", senderId, "recipient", recipientId);
		}

		/// <summary>namesAndValues alternates a name and its value.</summary>
		static void Print(string eventName, IDictionary<string, object> eventData, params object[] namesAndValues)
		{
			StringBuilder line = new StringBuilder("Analytics: ").Append(eventName);
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
			{
				line.Append(' ').Append(namesAndValues[i]).Append('=').Append(Format(namesAndValues[i + 1]));
			}
			line.Append(" {");
			if (eventData != null)
			{
				bool first = true;
				foreach (KeyValuePair<string, object> entry in eventData)
				{
					line.Append(first ? string.Empty : ", ").Append(entry.Key).Append('=').Append(Format(entry.Value));
					first = false;
				}
			}
			line.Append('}');
			Console.Out.WriteLine(line.ToString());
		}

		static string Format(object value)
		{
			if (value == null)
			{
				return "null";
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
	}
}
