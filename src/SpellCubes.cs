using UnityEngine;

/// <summary>
/// Spell cubes.
/// 
/// This spell gives the player extra cube spawns around the world
/// 
/// The bigger the power of the spell, the more cubes that will spawn
/// 
/// </summary>
public class SpellCubes : SpellBase {
	
	#region implemented abstract members of SpellBase
	/// <summary>
	/// Cast the Spell
	/// </summary>
	public override void OnCastSpell ()
	{
		// get all cube spawner's and tell them to spawn some, power level determines how many
		foreach(Spawner spawner in MonoSingleton<GameController>.instance.WorldObjectParent.GetComponentsInChildren<Spawner>()) {
			// Effect is read as a percentage, so an Effect of 150 passes 1.5 to each spawner.
			spawner.SpawnAdditionalCubes(this.spell.Effect / 100f);
		}
	}
	
	/// <summary>
	/// Spell expires
	/// </summary>
	public override void OnSpellExpires ()
	{

	}

	#endregion

}
