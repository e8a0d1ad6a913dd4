using UnityEngine;

/// <summary>
/// Spell haste.
/// 
/// This spell will make all the cubes move faster than usual
/// </summary>
public class SpellHaste : SpellBase {
	
	#region implemented abstract members of SpellBase
	/// <summary>
	/// Cast the Spell
	/// </summary>
	public override void OnCastSpell ()
	{
		// Cubes run at three times normal speed for the spell's duration.
		MonoSingleton<GameController>.instance.SetGameSpeed (3f);
	}
	
	/// <summary>
	/// Spell expires
	/// </summary>
	public override void OnSpellExpires ()
	{
		// Expiry sets speed back to 1, not to the speed held before.
		MonoSingleton<GameController>.instance.SetGameSpeed (1f);
	}
	#endregion
}
