/*
 * Casting spawns one random world object through GameController and grows it into view with an
 * added WorldObjectScaler; expiry does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellPiece : SpellBase {
   
    public override void OnCastSpell()
    {
        GameObject g = MonoSingleton<GameController>.instance.CreateRandomWorldObject(true, true, true);

        WorldObjectScaler wos = g.AddComponent<WorldObjectScaler>();
        wos.Enlarge(0f, 0.5f, null);
    }

    public override void OnSpellExpires()
    {
        
    }
}
