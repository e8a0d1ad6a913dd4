using UnityEngine;

/// <summary>
/// Spell hold.
/// </summary>
public class SpellHold : SpellBase {
	#region implemented abstract members of SpellBase
	/// <summary>
	/// Cast the Spell
	/// </summary>
	public override void OnCastSpell ()
	{

	}
	
	/// <summary>
	/// Spell expires
	/// </summary>
	public override void OnSpellExpires ()
	{

	}
	#endregion
}
