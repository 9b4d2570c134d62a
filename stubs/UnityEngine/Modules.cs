// Stand-in for the Unity engine (the host, not a rebuild): cameras, a plain physics step, animation clocks, sound lines and resources. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A square orthographic view: no renderer, just the mapping between world and viewport.</summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(v.x / (2f * orthographicSize) + 0.5f, v.y / (2f * orthographicSize) + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) =>
			transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * orthographicSize, (v.y - 0.5f) * 2f * orthographicSize, v.z);
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 velocity;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>No sound device: the clip's name is printed as it plays.</summary>
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
	}

	/// <summary>Plays a clip by name for the clip's length.</summary>
	public class Animation : Behaviour
	{
		public List<AnimationClip> clips;
		AnimationClip _playing;
		float _time;

		public bool Play(string animation)
		{
			_playing = clips.Find(c => c.name == animation);
			_time = 0f;
			if (_playing == null) Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
			return _playing != null;
		}

		public bool IsPlaying(string animation) => _playing != null && _playing.name == animation && _time < _playing.length;
		public void Stop() => _playing = null;
		void Update() => _time += Time.deltaTime;
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	/// <summary>Bodies with gravity fall; box colliders that overlap get OnTriggerEnter once, then OnTriggerStay.</summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!body.useGravity || body.isKinematic) { body.velocity = Vector3.zero; continue; }
				body.velocity += gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			// Extents follow the scale but not the rotation.
			var boxes = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled)
				.Select(c => (collider: c, body: Body(c.transform), center: c.transform.position, half: Half(c))).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					var a = boxes[i];
					var b = boxes[j];
					if (a.body == b.body || Math.Abs(a.center.x - b.center.x) >= a.half.x + b.half.x
						|| Math.Abs(a.center.y - b.center.y) >= a.half.y + b.half.y || Math.Abs(a.center.z - b.center.z) >= a.half.z + b.half.z) continue;
					string message = _touching.Contains((a.collider, b.collider)) ? "OnTriggerStay" : "OnTriggerEnter";
					now.Add((a.collider, b.collider));
					Trigger(a.collider, b.collider, message);
					Trigger(b.collider, a.collider, message);
				}
			_touching = now;
		}

		static Vector3 Half(BoxCollider c)
		{
			Vector3 s = c.size;
			for (Transform t = c.transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
		}

		/// <summary>Colliders under one body do not touch each other, nor do two without a body.</summary>
		static Rigidbody Body(Transform t)
		{
			for (; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
			return null;
		}

		static void Trigger(Collider self, Collider other, string message)
		{
			foreach (MonoBehaviour m in self.gameObject.comps.OfType<MonoBehaviour>().ToArray())
				if (m.isActiveAndEnabled) Engine.Send(m, message, other);
		}
	}

	public static class Resources
	{
		/// <summary>Not a Unity API: the prefabs the editor would keep under each Resources path; the start program registers them.</summary>
		public static readonly Dictionary<string, GameObject[]> prefabs = new Dictionary<string, GameObject[]>();

		public static T[] LoadAll<T>(string path) where T : Object =>
			prefabs.TryGetValue(path, out GameObject[] found) ? found.OfType<T>().ToArray() : new T[0];

		/// <summary>A text asset from the Resources folder that ships beside the game, found by its path without the extension.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length == 0 ? null : new TextAsset(File.ReadAllText(files[0])) as T;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Not a Unity API: what builds each scene, registered by the start program.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			scenes[sceneName]();
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Imported by the game; nothing in it is called.</summary>
	public static class Assert { }
}
