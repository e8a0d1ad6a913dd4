// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, PhysicMaterial, Rigidbody and Collision (the Unity engine physics): they hold values only; nothing is simulated, contacts come from the player's collide command.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The surface's friction and bounce, kept only.</summary>
		public PhysicMaterial material;
	}

	/// <summary>A physics surface asset known by its name.</summary>
	public class PhysicMaterial : Object
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		/// <summary>Moved by scripts, not by forces; kept only.</summary>
		public bool isKinematic;

		/// <summary>No simulation: the torque is taken as an impulse on a unit body and added to angularVelocity.</summary>
		public void AddTorque(Vector3 torque)
		{
			angularVelocity = angularVelocity + torque;
		}
	}

	/// <summary>One contact as the receiving side sees it: the parts of the other object.</summary>
	public class Collision
	{
		public Collision(GameObject other)
		{
			gameObject = other;
			transform = other.transform;
			collider = other.GetComponent<Collider>();
			rigidbody = other.GetComponent<Rigidbody>();
		}

		public GameObject gameObject { get; private set; }
		public Transform transform { get; private set; }
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
	}
}
