using UnityEngine;

/// <summary>
/// Cast and expiry both do nothing here; only the timer and start and end events run.
/// </summary>
public class SpellMove : SpellBase {
	public override void OnCastSpell ()
	{

	}
	
	/// <summary>
	/// Spell expires
	/// </summary>
	public override void OnSpellExpires ()
	{
		
	}
}
