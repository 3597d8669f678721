// Stand-in for the engine's own loop, the part of Unity that the host (example/, tests/) drives:
// it holds the scene and the assets, steps frames and keeps the saved-progress file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject> ();
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object> ();
		internal static readonly List<Object> s_Pending = new List<Object> ();
		static HashSet<(BoxCollider2D, BoxCollider2D)> s_Touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

		// What Debug.Log printed and which materials were blitted.
		public static readonly List<string> Logged = new List<string> ();
		public static readonly List<Material> Blits = new List<Material> ();

		// The source texture each OnRenderImage gets.
		public static RenderTexture Source = new RenderTexture (1280, 720);

		public static IEnumerable<GameObject> Objects { get { return s_Objects; } }

		// Sets the saved-progress file and loads what it holds.
		public static string PrefsPath {
			set {
				PlayerPrefs.s_Path = value;
				PlayerPrefs.s_Values = File.Exists (value) ? File.ReadAllLines (value).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			}
		}

		// Empties the scene, the assets and the records, as a fresh start of the game.
		public static void Reset ()
		{
			foreach (GameObject go in s_Objects.ToArray ()) {
				Object.DestroyImmediate (go);
			}
			s_Assets.Clear ();
			s_Pending.Clear ();
			s_Touching.Clear ();
			Logged.Clear ();
			Blits.Clear ();
			SceneManager.s_Active = new Scene ();
		}

		// Puts an asset under a Resources path; a GameObject put there leaves the scene.
		public static void Put (string path, Object asset)
		{
			s_Assets [path] = asset;
			if (asset is GameObject go) {
				go.m_InScene = false;
				s_Objects.Remove (go);
			}
		}

		// A prefab under a Resources path, made out of the scene so that none of its parts gets Awake.
		public static GameObject Prefab (string path, params Type[] components)
		{
			GameObject prefab = new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
			Put (path, prefab);
			foreach (Type type in components) {
				prefab.AddComponent (type);
			}
			return prefab;
		}

		// One frame: Start, Update, contacts, rendering, then the pending Destroys.
		public static void Step (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b && b.enabled && !b.m_Started) {
					b.m_Started = true;
					b.Send ("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b && b.enabled && b.m_Started) {
					b.Send ("Update");
				}
			}
			Contacts ();
			RenderTexture destination = new RenderTexture (1280, 720);
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b && b.enabled) {
					b.Send ("OnRenderImage", Source, destination);
				}
			}
			foreach (Object o in s_Pending.ToArray ()) {
				Object.DestroyImmediate (o);
			}
			s_Pending.Clear ();
		}

		public static void Steps (int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++) {
				Step (deltaTime);
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return s_Objects.Where (o => o.activeInHierarchy).SelectMany (o => o.m_Components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static List<BoxCollider2D> Colliders ()
		{
			return s_Objects.Where (o => o.activeInHierarchy).SelectMany (o => o.m_Components.OfType<BoxCollider2D> ()).Where (c => c.enabled).ToList ();
		}

		// Two box colliders, one with a Rigidbody2D, that start to overlap both get OnCollisionEnter2D.
		static void Contacts ()
		{
			List<BoxCollider2D> boxes = Colliders ();
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider2D a = boxes [i], b = boxes [j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					if ((a.GetComponent<Rigidbody2D> () != null || b.GetComponent<Rigidbody2D> () != null)
						&& Math.Abs (pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs (pa.y - pb.y) < (a.size.y + b.size.y) / 2) {
						touching.Add ((a, b));
						if (!s_Touching.Contains ((a, b))) {
							Touch (a, b);
							Touch (b, a);
						}
					}
				}
			}
			s_Touching = touching;
		}

		static void Touch (Component self, Component other)
		{
			foreach (MonoBehaviour b in self.gameObject.m_Components.OfType<MonoBehaviour> ().ToArray ()) {
				b.Send ("OnCollisionEnter2D", new Collision2D { transform = other.transform });
			}
		}
	}
}
