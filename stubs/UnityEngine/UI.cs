// Stand-in for the Unity engine: the UI, event and scene types the scripts name.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private UnityAction listeners;

		public void AddListener (UnityAction call) {
			listeners += call;
		}

		public void Invoke () {
			if (listeners != null) {
				listeners ();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public GameObject selectedObject;
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// the scene is loaded at the end of the current step (Engine.loadScene)
		public static void LoadScene (string name) {
			Engine.pendingScene = name;
		}
	}
}
