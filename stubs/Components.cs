// A plain stand-in for Unity's engine, written for this project: renderers, sound, colliders and navigation.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play()
		{
			if (clip != null) {
				Engine.Log("sound: " + clip.name);
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Engine.Log("sound: " + clip.name);
		}
	}

	/// <summary>
	/// A sphere of the given radius around its object's position.
	/// </summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// Walks its object in a straight line toward destination, at speed units a second of scaled time.
	/// </summary>
	public class NavMeshAgent : Component
	{
		public float speed;
		Vector3 target;
		bool walking;

		public Vector3 destination {
			get { return target; }
			set { target = value; walking = true; }
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		internal override void Step()
		{
			if (walking) {
				transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
			}
		}
	}
}
