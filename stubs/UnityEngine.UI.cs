// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI, .Events,
// .EventSystems, .SceneManagement): the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { m_Listeners.Add (call); }

		public void Invoke ()
		{
			foreach (UnityAction call in m_Listeners.ToArray ()) {
				call ();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEndDragHandler
	{
		void OnEndDrag (PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent ();
		public bool interactable = true;

		// A click reaches the listeners only while the button is interactable.
		public void OnPointerClick (PointerEventData eventData)
		{
			if (interactable) {
				onClick.Invoke ();
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool horizontal = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	// A load is recorded; the scene's objects are the host's to build.
	public static class SceneManager
	{
		internal static Scene s_Active;

		public static void LoadSceneAsync (string sceneName)
		{
			s_Active.name = sceneName;
			Debug.Log ("load scene " + sceneName);
		}

		public static Scene GetActiveScene () { return s_Active; }
	}
}
