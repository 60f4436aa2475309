// Stand-in for the Unity engine (not Unity): the components and assets that the game's scripts call.
// Nothing is drawn or heard; sounds and animations only keep time.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		Material m_Material;

		// Each renderer gets its own copy of its shared material on first use.
		public Material material { get { return m_Material ?? (m_Material = new Material(sharedMaterial)); } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public static void ForceUpdateCanvases() { }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		// A silent placeholder clip.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// Plays its clip for clip.length seconds of game time; a looping one starts over.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, spatialBlend, minDistance = 1;
		bool playing;
		float start;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - start < clip.length); } }
		public void Play() { playing = true; start = Time.time; }
		public void Stop() { playing = false; }
	}

	public class AnimationClip : Object
	{
		public float length;

		public void SampleAnimation(GameObject go, float time)
		{
			foreach (AnimationState s in go.GetComponent<Animation>().states.Values.Where(s => s.clip == this)) s.time = time;
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		public AnimationClip clip;
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name] { get { return states[name]; } }
		public bool isPlaying { get { return playing != null; } }
		public void AddClip(AnimationClip c, string newName) { states[newName] = new AnimationState { clip = c }; }
		public AnimationClip GetClip(string n) { return states.ContainsKey(n) ? states[n].clip : null; }

		public bool Play()
		{
			playing = states.Values.FirstOrDefault(s => s.clip == clip);
			return playing != null;
		}

		public void Stop() { playing = null; }

		void Update()
		{
			if (playing == null) return;
			playing.time += Time.deltaTime;
			if (playing.time < playing.clip.length) return;
			playing.time = playing.clip.length;
			playing = null;
		}
	}

	// In UnityEngine, as in Unity 5. Moves straight toward the destination at speed, unless stopped.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public int avoidancePriority;
		Vector3 destination;
		bool hasPath, stopped;

		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasPath ? (destination - transform.position).magnitude : 0; } }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Resume() { stopped = false; }
		public void Stop() { stopped = true; }

		void Update()
		{
			if (hasPath && !stopped) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.VR
{
	// No headset on these machines: a device stand-in.
	public static class VRSettings
	{
		public static bool enabled;
	}

	public static class InputTracking
	{
		public static void Recenter() { }
	}
}
