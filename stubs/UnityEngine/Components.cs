// Stand-in for the Unity engine: physics, rendering and resource components; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		public float mass = 1;
		internal Vector2 force;
		internal List<Collider2D> touching = new List<Collider2D> ();

		/// <summary>
		/// Unity's AddForce also takes a ForceMode2D argument; this stub has only the one-argument
		/// form, which adds to the force it collects.
		/// </summary>
		public void AddForce (Vector2 force) {
			this.force += force;
		}
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
	}

	public class Camera : Component
	{
		public static Camera main {
			get {
				GameObject cameraObj = GameObject.FindGameObjectWithTag ("MainCamera");
				return cameraObj == null ? null : cameraObj.GetComponent<Camera> ();
			}
		}
	}

	public class GUIText : Component
	{
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color;
		public int sortingOrder;
	}

	public static class Resources
	{
		// a Sprite named after the file when Resources/<path>.png is in the build output
		public static T Load<T> (string path) where T : Object, new() {
			bool found = File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png"));
			return found ? new T { name = Path.GetFileName (path) } : null;
		}
	}

	public static class Application
	{
		public static void LoadLevel (string name) {
			SceneManagement.SceneManager.LoadScene (name);
		}
	}
}
