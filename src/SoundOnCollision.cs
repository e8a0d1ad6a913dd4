/*
 * Plays a sound when a cube hits this object, using Bounce unless another component on the same
 * object supplies its own key.
 */
using UnityEngine;

public class SoundOnCollision : MonoBehaviour {
	private string defaultSound = "Bounce";
	
	private void OnCollisionEnter(Collision col) {
		if (col.gameObject.tag == GameDefinitions.CUBE_TAG) {
			string useSound = defaultSound;
            // When several components supply a sound, the last one returned wins.
            foreach (IOverwriteCollisionSound collisionSoundNotifier in GetComponents<IOverwriteCollisionSound>()) {
				useSound = collisionSoundNotifier.GetSFXKey();
            }
			MonoSingleton<SoundController>.instance.PlaySFX(useSound);
		}
	}
}
