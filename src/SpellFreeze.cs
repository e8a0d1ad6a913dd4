using UnityEngine;

/// <summary>
/// Spell freeze.
/// 
/// This spell will slow down time, it will take a while for the level to end
/// </summary>
public class SpellFreeze : SpellBase {

	#region implemented abstract members of SpellBase

	/// <summary>
	/// Cast the Spell
	/// </summary>
	public override void OnCastSpell ()
	{
		// Speed is near zero but not zero, so scaled time still moves a little.
		MonoSingleton<GameController>.instance.SetGameSpeed (0.0001f);
	}

	/// <summary>
	/// Spell expires
	/// </summary>
	public override void OnSpellExpires ()
	{
		// Expiry sets speed back to 1, not to whatever it was before the cast.
		MonoSingleton<GameController>.instance.SetGameSpeed (1f);
	}

	#endregion

}
