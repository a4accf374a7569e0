// Stand-in for Unity (which can't run here): bodies, colliders, renderers and the camera. It is no
// physics engine: a Rigidbody falls under gravity and collides with nothing, so balls fall out of
// a maze whether it is turned or not, and a collider only keeps its enabled flag.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;

		internal void Fall() {
			velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
			transform.position += velocity * Time.deltaTime;
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
	}

	public class Material {
		public Color color = new Color(1, 1, 1);
	}

	public class MeshRenderer : Component {
		public Material material { get; private set; } = new Material();

		internal override Component CloneFor(GameObject clone) {
			var copy = (MeshRenderer)base.CloneFor(clone);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class Camera : Behaviour {
	}
}
