// Stand-in for the Unity engine: the built-in components that the scripts use, without drawing or sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// An axis-aligned box of the given size around the object's world position.
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				Vector3 half = size * 0.5f;
				return new Bounds { min = transform.position - half, max = transform.position + half };
			}
		}
	}

	// Moves axis by axis; a step that runs into a collider that is not a trigger is taken back.
	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			List<Collider> solids = GameObject.Live().Select(g => g.GetComponent<Collider>()).Where(c => c && c != this && !c.isTrigger).ToList();
			foreach(Vector3 step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
			{
				transform.position += step;
				foreach(Collider c in solids)
				{
					Vector3 toward = c.transform.position - transform.position;
					if(bounds.Intersects(c.bounds) && step.x * toward.x + step.y * toward.y + step.z * toward.z > 0)
					{
						transform.position -= step;
						break;
					}
				}
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
	}

	public class Material
	{
		public Color color;
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public void SetVector(string propertyName, Vector4 vector)
		{
			vectors[propertyName] = vector;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
		public int particleCount;

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays a clip for its length.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationClip playing;
		float start;

		public bool isPlaying { get { return playing != null && Time.time - start < playing.length; } }

		public void Play()
		{
			Play(clip.name);
		}

		public void Play(string animation)
		{
			AnimationClip next = clips.Prepend(clip).FirstOrDefault(c => c != null && c.name == animation);
			if(next != playing || !isPlaying)
			{
				playing = next;
				start = Time.time;
			}
		}

		public void Stop()
		{
			playing = null;
		}
	}

	// Plays its clip for the clip's length, and at once when it enters the scene.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float start = float.NegativeInfinity;

		public bool isPlaying { get { return clip != null && Time.time - start < clip.length; } }

		internal override void Awaken()
		{
			if(clip != null)
				Play();
		}

		public void Play()
		{
			start = Time.time;
		}
	}
}
