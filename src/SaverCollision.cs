/*
 * Saves cubes that hit this object while the game state is Started, shows a pooled particle burst
 * tinted with the cube's colour, and supplies the Save sound key that SoundOnCollision uses.
 */
using UnityEngine;

public class SaverCollision : MonoBehaviour,IOverwriteCollisionSound {
	
	private void OnCollisionEnter(Collision col) {
		if (col.gameObject.tag == GameDefinitions.CUBE_TAG && MonoSingleton<GameController>.instance.currentGameState == GameState.Started) {
			CubeController cube = col.gameObject.GetComponent<CubeController>();
			if (cube != null) {
				// Disabling the collider and zeroing the velocity stop the cube from colliding or
				// moving on before Saved is called.
				col.collider.enabled = false;
				col.rigidbody.velocity = Vector3.zero;
				GameObject newParticle = MonoSingleton<ObjectPool>.instance.Borrow("Components/SaveParticleSystem",this.gameObject.transform);
				Vector3 particlePosition = col.transform.position;
				particlePosition.y -= 0.25f;
				newParticle.transform.position = particlePosition;
				ParticleSystem.MainModule par = newParticle.GetComponent<ParticleSystem>().main;
				par.startColor = cube.GetComponent<ColourSetter>().randCol;
				// The borrowed particle object is handed back to the pool after one second.
				newParticle.GetComponent<MonoPoolable>().ReleaseAfter(1f);
				cube.Saved();
			} else {
				Debug.LogError("Cube Controller missing!");
			}
		}
	}
	public string GetSFXKey() {
		return "Save";
	}
}
