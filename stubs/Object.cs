// Stand-in for UnityEngine, written for this project: Object, Component, Behaviour, MonoBehaviour
// and the engine objects the game reaches through them. Only what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		internal bool destroyed;

		// Unity's "fake null": a destroyed object compares equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			return original.Copy();
		}

		// Textures, fonts and clips copy keeping their name; GameObject overrides.
		internal virtual Object Copy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// The object is destroyed at once, so it compares equal to null straight after this
			// call; Unity waits until the end of the current frame.
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keptOnLoad = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal override void DestroyNow()
		{
			destroyed = true;
			if (gameObject != null) gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool _active = true;
		Transform _transform;
		Renderer _renderer;
		AudioSource _audio;

		public GameObject() : this("New Game Object", true) { }

		// inScene false: an asset (a prefab from Resources), not part of the running scene.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = Attach(new Transform());
			_renderer = Attach(new Renderer());
			_audio = Attach(new AudioSource());
			if (inScene) EngineRuntime.objects.Add(this);
		}

		T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public Transform transform { get { return _transform; } }
		public Renderer renderer { get { return _renderer; } }
		public AudioSource audio { get { return _audio; } }

		public bool active { get { return _active; } set { _active = value; } }

		/// <summary>
		/// Sets only this object's own flag, since there is no parent-child hierarchy here; Unity
		/// also sets every child.
		/// </summary>
		public void SetActiveRecursively(bool state) { _active = state; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			return Attach(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		// Delivers a message by method name to every component, as Unity's SendMessage.
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && EngineRuntime.Call(c, methodName)) received = true;
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal override Object Copy()
		{
			// The clone gets fresh components and copies only the active flag, position, scale and
			// material color, so components added with AddComponent are not copied; Unity's
			// Instantiate copies every component.
			GameObject copy = new GameObject(name + "(Clone)", true);
			copy._active = _active;
			copy._transform.position = _transform.position;
			copy._transform.localScale = _transform.localScale;
			copy._renderer.material.color = _renderer.material.color;
			return copy;
		}

		internal override void DestroyNow()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			EngineRuntime.objects.Remove(this);
		}
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		// Nothing is drawn, so a rotation has nothing to turn.
		public void Rotate(Vector3 eulerAngles) { }
	}

	public class Renderer : Component
	{
		public Material material { get; set; } = new Material();
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { name = ""; }

		public Texture2D(int width, int height) { name = ""; }

		public void SetPixel(int x, int y, Color color) { }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { }
		public void Apply() { }
	}

	public class Font : Object
	{
	}
}
