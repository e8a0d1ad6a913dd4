/*
 * Reports gameplay, store, ad and share activity to Unity Analytics as standard events. Each
 * public method builds a fresh dictionary of custom parameters under the key constants below and
 * passes it along with the event's fixed arguments. Most methods also send the running gem total,
 * and level events name the level by one numeric code from GetLevelCode. The class holds no state
 * between calls, so they can be made in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AnalyticsController : MonoSingleton<AnalyticsController>
{
	
	/// <summary>
	/// Custom parameter names sent with the events; each method adds a given key at most once,
	/// since Dictionary.Add throws on a repeated key.
	/// </summary>
	private const string cubesSavedKey = "cubedSaved";
	private const string starsWonKey = "starsWon";
	private const string gemsWonKey = "gemsWon";
	private const string gemsRewardedKey = "gemsRewarded";
	private const string gemsSpentKey = "gemsSpent";
	private const string totalStarsKey = "totalStars";
	private const string totalGemsKey = "totalGems";
	private const string remainingSpellChargesKey = "remainingSpellCharges";
	private const string newSpellChargesKey = "newSpellCharges";

	/// <summary>
	/// Packs world and level into one number, e.g. world 3, level 7 gives 307; codes stay distinct
	/// only while level is between 0 and 99, since world 1, level 107 also gives 207, the same as
	/// world 2, level 7.
	/// </summary>
	private int GetLevelCode(int world, int level)
	{
		return (world * 100) + level;
	}

	public void LevelStart(int world, int level, string name, int totalStars, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalStarsKey, totalStars);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.LevelStart(name, GetLevelCode(world, level), param);
	}

	public void LevelComplete(int world, int level, string name, int cubesSaved, int starsWon, int gemsWon, int totalStars, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(cubesSavedKey, cubesSaved);
		param.Add(starsWonKey, starsWon);
		param.Add(gemsWonKey, gemsWon);
		param.Add(totalStarsKey, totalStars);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.LevelComplete(name, GetLevelCode(world, level), param);
	}

	public void LevelFail(int world, int level, string name, int cubesSaved, int gemsWon, int totalStars, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(cubesSavedKey, cubesSaved);
		param.Add(gemsWonKey, gemsWon);
		param.Add(totalStarsKey, totalStars);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.LevelFail(name, GetLevelCode(world, level), param);
	}

	public void LevelQuit(int world, int level, string name, int totalStars, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalStarsKey, totalStars);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.LevelQuit(name, GetLevelCode(world, level), param);
	}

	/// <summary>
	/// Sends an item-acquired event for one charge bought with soft currency in the "store"
	/// context, with the spell id as the item id.
	/// </summary>
	public void PurchaseSpell(string spellID, int newSpellCharges, int gemsSpent, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(newSpellChargesKey, newSpellCharges);
		param.Add(gemsSpentKey, gemsSpent);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.ItemAcquired(AcquisitionType.Soft, "store", 1, spellID, null, null, null, param);
	}

	public void CastSpell(int world, int level, string spellID, int remainingSpellCharges)
	{
		var param = new Dictionary<string, object>();
		param.Add(remainingSpellChargesKey, remainingSpellCharges);
		// The level code goes in as a string in the level argument, e.g. "307"; item type and
		// transaction id are left null.
		AnalyticsEvent.ItemSpent(AcquisitionType.Soft, "game", 1, spellID, null, GetLevelCode(world, level).ToString(), null, param);
	}

	/// <summary>
	/// The ad events all report a rewarded Unity Ads placement by passing true for the rewarded
	/// flag.
	/// </summary>
	public void AdStart(string placementID, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.AdStart(true, AdvertisingNetwork.UnityAds, placementID, param);
	}

	public void AdComplete(string placementID, int gemsRewarded, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(gemsRewardedKey, gemsRewarded);
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.AdComplete(true, AdvertisingNetwork.UnityAds, placementID, param);
	}

	public void AdSkip(string placementID, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalGemsKey, totalGems);
		AnalyticsEvent.AdSkip(true, AdvertisingNetwork.UnityAds, placementID, param);
	}

	/// <summary>
	/// All three share methods send the same text-only share event with no sender or recipient id,
	/// so the "stage" parameter ("start", "success" or "failure") is what tells them apart.
	/// </summary>
	public void ShareStart(SocialNetwork network, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalGemsKey, totalGems);
		param.Add("stage", "start");
		AnalyticsEvent.SocialShare(ShareType.TextOnly, network, null, null, param);
	}

	public void ShareSuccess(SocialNetwork network, int gemsRewarded, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(gemsRewardedKey, gemsRewarded);
		param.Add(totalGemsKey, totalGems);
		param.Add("stage", "success");
		AnalyticsEvent.SocialShare(ShareType.TextOnly, network, null, null, param);
	}

	public void ShareFailure(SocialNetwork network, int totalGems)
	{
		var param = new Dictionary<string, object>();
		param.Add(totalGemsKey, totalGems);
		param.Add("stage", "failure");
		AnalyticsEvent.SocialShare(ShareType.TextOnly, network, null, null, param);
	}
}
