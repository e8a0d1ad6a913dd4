using UnityEngine;

public abstract class SpellBase : MonoBehaviour {
	/// <summary>
	/// An event emitted when a spell starts/ends
	/// </summary>
	public delegate void SpellAction(SpellBase baseObject, Spell spell);
	
	/// <summary>
	/// The time remaining on the spell
	/// </summary>
	public float timeRemaining;

	/// <summary>
	/// Contains the spell data
	/// </summary>
	public Spell spell { get; private set; }
	
	/// <summary>
	/// The fraction of the spell's time that has passed
	/// </summary>
	public float percentElapsed {
		get {
			if (spell == null) {
				return 1f;
			}
			// 0 at cast, 1 at expiry; with no spell cast it returns 1.
			return ((spell.Duration - timeRemaining) / spell.Duration);
		}
	}
	
	/// <summary>
	/// Notifies listeners when a spell starts
	/// </summary>
	public static event SpellAction SpellStart;
	
	/// <summary>
	/// Notifies listeners when a spell ends
	/// </summary>
	public static event SpellAction SpellEnd;
	
	/// <summary>
	/// Casts the spell, will invoke the OnCastSpell method as well as the SpellStart event
	/// </summary>
	public void CastSpell(Spell spell) {
		this.spell = spell;
		this.timeRemaining = spell.Duration;
		// call static event SpellStart
		SpellStart (this, spell);
		MonoSingleton<SoundController>.instance.PlaySFX("Spell_"+spell.Type);
		// call local event OnCastSpell
		OnCastSpell ();
	}
	
	public void SpellExpires() {
		// call local event OnSpellExpires
		OnSpellExpires ();
		// call static event SpellEnd
		SpellEnd (this, spell);
		// The spell object destroys itself, so it expires only once.
		Object.Destroy (this.gameObject);
	}

	public abstract void OnCastSpell();

	public abstract void OnSpellExpires();
	protected virtual void Update() {
		if (timeRemaining > 0 && !MonoSingleton<GameController>.instance.Paused) {
			// Unscaled time is used so freeze and haste, which change game speed, do not change
			// how long the spell lasts.
			timeRemaining -= Time.unscaledDeltaTime;
			if (timeRemaining <= 0) {
				SpellExpires();

			}
		}
	}

}
