// Stand-in for the Unity engine: the members that the game's scripts and the example call.
// Objects, components, activation, frames on a game clock, Invoke, coroutines, PlayerPrefs in memory.
using System ;
using System.Collections ;
using System.Collections.Generic ;
using System.Linq ;
using System.Reflection ;

namespace UnityEngine {

	public class Object {
		public string name ;
		/// <summary>
		/// Only null converts to false here, whereas Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool (Object o) { return o != null ; }
	}

	public class GameObject : Object {
		List<Component> components = new List<Component> () ;
		bool live ;
		public Transform transform ;
		public bool activeSelf { get ; private set ; } = true ;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy) ;

		public GameObject (string name) {
			this.name = name ;
			transform = AddComponent<Transform> () ;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault () ; }

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this } ;
			components.Add (component) ;
			if (component is MonoBehaviour behaviour) {
				MonoBehaviour.all.Add (behaviour) ;
				if (live) behaviour.Enable () ;
			}
			return component ;
		}

		// Each behaviour of each object that this activates gets Awake (the first time) and OnEnable.
		public void SetActive (bool value) {
			activeSelf = value ;
			Refresh () ;
		}

		void Refresh () {
			if (live == activeInHierarchy) return ;
			live = ! live ;
			// Deactivation calls no OnDisable here, unlike Unity, which calls it.
			if (live) foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) behaviour.Enable () ;
			foreach (Transform child in transform.children) child.gameObject.Refresh () ;
		}
	}

	public class Component : Object {
		public GameObject gameObject ;
		public Transform transform => gameObject.transform ;
		public T GetComponent<T> () { return gameObject.GetComponent<T> () ; }
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform> () ;
		Vector3 angles ;
		public Transform parent { get ; private set ; }
		public int childCount => children.Count ;
		public Quaternion rotation => new Quaternion (eulerAngles) ;
		public Vector3 eulerAngles {
			get { return new Vector3 (wrap (angles.x), wrap (angles.y), wrap (angles.z)) ; }
			set { angles = value ; }
		}

		static float wrap (float angle) { return (angle % 360 + 360) % 360 ; }

		public Transform GetChild (int index) { return children [index] ; }

		public void SetParent (Transform parent) {
			this.parent = parent ;
			// The child is not removed from a previous parent's list, whereas Unity moves it.
			// Activation is not re-evaluated either.
			parent.children.Add (this) ;
		}
	}

	public class MonoBehaviour : Component {
		// The loaded scene's behaviours, and the game clock, which runs at Time.timeScale.
		public static List<MonoBehaviour> all = new List<MonoBehaviour> () ;
		static double clock ;
		bool awake, started ;
		List<(double due, IEnumerator routine)> routines = new List<(double, IEnumerator)> () ;

		internal void Enable () {
			if (! awake) {
				awake = true ;
				Call ("Awake") ;
			}
			Call ("OnEnable") ;
		}

		void Call (string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null) ;
		}

		List<(string method, IEnumerator routine)> invokes = new List<(string, IEnumerator)> () ;

		public void Invoke (string method, float delay) {
			invokes.Add ((method, Later (method, delay))) ;
			StartCoroutine (invokes [^1].routine) ;
		}

		public void CancelInvoke (string method) { routines.RemoveAll (routine => invokes.Contains ((method, routine.routine))) ; }

		IEnumerator Later (string method, float delay) {
			yield return new WaitForSeconds (delay) ;
			Call (method) ;
		}

		// Runs the routine to its first yield; a WaitForSeconds holds it that long, anything else a frame.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) routines.Add ((clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine)) ;
		}

		// One frame: the clock moves on by seconds × Time.timeScale, active behaviours get Start
		// (the first time) and Update, then the routines that are due go on.
		public static void Frame (float seconds) {
			clock += seconds * Time.timeScale ;
			foreach (MonoBehaviour behaviour in all.ToArray ()) {
				if (! behaviour.gameObject.activeInHierarchy) continue ;
				if (! behaviour.started) {
					behaviour.started = true ;
					behaviour.Call ("Start") ;
				}
				behaviour.Call ("Update") ;
			}
			foreach (MonoBehaviour behaviour in all.ToArray ()) {
				foreach (var routine in behaviour.routines.ToArray ()) {
					// Routines keep running after their object is deactivated, whereas Unity stops
					// them.
					if (routine.due > clock) continue ;
					behaviour.routines.Remove (routine) ;
					behaviour.StartCoroutine (routine.routine) ;
				}
			}
		}
	}

	public class WaitForSeconds {
		public float seconds ;
		public WaitForSeconds (float seconds) { this.seconds = seconds ; }
	}

	public struct Vector3 {
		public float x, y, z ;
		public Vector3 (float x, float y, float z) { this.x = x ; this.y = y ; this.z = z ; }
	}

	public struct Quaternion {
		public Vector3 eulerAngles ;
		public float x, z ;

		// The turn about z, then x, then y, as Unity reads Euler angles.
		public Quaternion (Vector3 e) {
			eulerAngles = e ;
			double h = Math.PI / 360, cx = Math.Cos (e.x * h), sx = Math.Sin (e.x * h), cy = Math.Cos (e.y * h), sy = Math.Sin (e.y * h), cz = Math.Cos (e.z * h), sz = Math.Sin (e.z * h) ;
			x = (float) (cy * sx * cz + sy * cx * sz) ;
			z = (float) (cy * cx * sz - sy * sx * cz) ;
		}
	}

	public struct Color {
		public float r, g, b, a ;
		public Color (float r, float g, float b, float a) { this.r = r ; this.g = g ; this.b = b ; this.a = a ; }
		/// <summary>
		/// Components print in short form, like RGBA(1, 0.8, 0, 1), where Unity prints three
		/// decimals.
		/// </summary>
		public override string ToString () { return $"RGBA({r}, {g}, {b}, {a})" ; }
	}

	public class Sprite : Object {}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public AudioClip clip ;
		public void Play () { PlayOneShot (clip) ; }
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip.name) ; }
	}

	public class CanvasGroup : Component {
		public bool interactable = true ;
	}

	public static class Time {
		public static float timeScale = 1f ;
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1) ; }
	}

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine (message) ; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> () ;
		static T get<T> (string key, T defaultValue) { return prefs.TryGetValue (key, out object value) ? (T) value : defaultValue ; }
		public static int GetInt (string key, int defaultValue = 0) { return get (key, defaultValue) ; }
		public static void SetInt (string key, int value) { prefs [key] = value ; }
		public static float GetFloat (string key, float defaultValue = 0) { return get (key, defaultValue) ; }
		public static string GetString (string key) { return get (key, "") ; }
		public static void DeleteAll () { prefs.Clear () ; }
	}

	public class HideInInspector : Attribute {}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "" ;
		public Color color ;
	}

	public class Image : Component {
		public Sprite sprite ;
		public float fillAmount = 1 ;
	}

	public class Slider : Component {
		public float value ;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// The scene that the game asked for last: the host loads it next.
		public static string requested ;
		/// <summary>
		/// Only records the name for the host to load, whereas Unity starts loading the scene
		/// itself.
		/// </summary>
		public static void LoadSceneAsync (string scene) { requested = scene ; }
	}
}
