/*
 * Once cast, this spell spawns a stream of short-lived random world objects from its per-frame
 * Update, one every spawnInterval seconds. Each object enlarges, then shrinks and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellShape : SpellBase {
    float timer = 0f;
    int numToSpawn = 15;
    float spawnInterval = 0.33f;

    public override void OnCastSpell()
    {
        // The spell spawns three objects per unit of Duration, so a Duration of 5 gives 15.
        // Because the timer starts at 0, the first object appears on the next frame, and the
        // fifteenth appears about 4.6 seconds later.
        numToSpawn = spell.Duration * 3;
    }

    public override void OnSpellExpires()
    {
        
    }


    protected override void Update()
    {
        base.Update();
        if (numToSpawn > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = spawnInterval;
                numToSpawn--;
                GameObject g = MonoSingleton<GameController>.instance.CreateRandomWorldObject(false, false, false);
                WorldObjectScaler wOS = g.AddComponent<WorldObjectScaler>();
                // Enlarge's completion callback starts the Shrink, and the Shrink's callback
                // renames and destroys the object.
                wOS.Enlarge(0f, 0.25f, delegate
                {
                    wOS.Shrink(2f, 0.25f, delegate
                    {
                        wOS.gameObject.name = GameController.DESTROY_KEY;
                        Destroy(wOS.gameObject);
                    });
                });
            }
        }
    }
   
}
