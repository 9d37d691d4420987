// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events): not the engine, only what the
// scripts call and what a host needs to lay out a scene, run lifecycle methods and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// True for any non-null reference; Unity also gives false for a destroyed object, and
		/// Host.Clear marks nothing as destroyed.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return o != null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, startQueued;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Searches this object first, then its children depth first, inactive ones included,
		/// whereas Unity by default skips inactive children.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
			{
				found = transform.GetChild(i).GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it runs no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Host.Advance(routine);
		}
	}

	public class GameObject : Object
	{
		public string name;
		internal List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; }

		public RectTransform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			activeSelf = true;
			// Every object gets a RectTransform here, where Unity gives a plain Transform.
			transform = AddComponent<RectTransform>();
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeSelf)
			{
				Host.Activate(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Runs Awake on the first activation, then OnEnable or OnDisable on each change.
		/// </summary>
		public void SetActive(bool value)
		{
			// Only this object's components change; neither parents nor children are consulted,
			// whereas in Unity a child of an inactive parent is inactive too.
			if (value == activeSelf)
			{
				return;
			}
			activeSelf = value;
			foreach (Component component in components.ToList())
			{
				if (value)
				{
					Host.Activate(component);
				}
				else
				{
					Host.Call(component, "OnDisable");
				}
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Local position and scale are kept, so the world position may change; Unity's
				// parent setter keeps the world position instead.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Sprite : Object
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class ColorUtility
	{
		public static string ToHtmlStringRGB(Color color)
		{
			return string.Concat(new[] { color.r, color.g, color.b }.Select(c => ((int)Math.Round(Math.Clamp(c, 0, 1) * 255)).ToString("X2")));
		}
	}

	public class RectOffset
	{
		public int top, bottom;
	}

	public static class Mathf
	{
		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and lost when the process ends; Unity keeps them between runs.
		/// </summary>
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}
	}

	/// <summary>
	/// The engine's part for a host: frame steps, inspector fields, unloading the scene.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
		static readonly List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();
		static float time;

		/// <summary>
		/// Sets an inspector field, private ones included, by name.
		/// </summary>
		public static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// One frame: runs pending Starts, then advances each coroutine that is due.
		/// </summary>
		public static void Step(float seconds)
		{
			time += seconds;
			foreach (Behaviour behaviour in pendingStarts.ToList())
			{
				pendingStarts.Remove(behaviour);
				Call(behaviour, "Start");
			}
			foreach (var entry in routines.ToList())
			{
				if (entry.resumeAt <= time)
				{
					routines.Remove(entry);
					Advance(entry.routine);
				}
			}
		}

		/// <summary>
		/// Unloads the scene: every object is disabled and destroyed, its routines dropped.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject gameObject in objects.ToList())
			{
				gameObject.SetActive(false);
				gameObject.components.Where(c => c.awoken).ToList().ForEach(c => Call(c, "OnDestroy"));
			}
			objects.Clear();
			pendingStarts.Clear();
			routines.Clear();
		}

		internal static void Advance(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			}
		}

		internal static void Activate(Component component)
		{
			if (!component.awoken)
			{
				component.awoken = true;
				Call(component, "Awake");
			}
			if (component is Behaviour behaviour && behaviour.enabled)
			{
				Call(component, "OnEnable");
				if (!behaviour.startQueued)
				{
					behaviour.startQueued = true;
					pendingStarts.Add(behaviour);
				}
			}
		}

		internal static void Call(Component component, string method)
		{
			component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		UnityAction listeners;

		public void AddListener(UnityAction call)
		{
			listeners += call;
		}

		public void Invoke()
		{
			listeners?.Invoke();
		}
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call)
		{
			listeners += call;
		}

		public void Invoke(T0 arg0)
		{
			listeners?.Invoke(arg0);
		}
	}

	public class UnityEvent<T0, T1>
	{
		UnityAction<T0, T1> listeners;

		public void AddListener(UnityAction<T0, T1> call)
		{
			listeners += call;
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			listeners?.Invoke(arg0, arg1);
		}
	}
}
