// Stand-in for Core GameKit's world variables (DarkTonic.CoreGameKit): named integers that tell
// their listeners of each change.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
	public class InGameWorldVariable
	{
		readonly string name;

		public int CurrentIntValue { get; private set; }

		internal InGameWorldVariable(string name, int startingValue)
		{
			this.name = name;
			CurrentIntValue = startingValue;
		}

		public void SetIntValueIfAllowed(int newValue)
		{
			int oldValue = CurrentIntValue;
			CurrentIntValue = newValue;
			foreach (WorldVariableListener listener in WorldVariableTracker.listeners.FindAll(l => l.variableName == name))
			{
				listener.UpdateValue(newValue, oldValue);
			}
		}
	}

	public static class WorldVariableTracker
	{
		static readonly Dictionary<string, InGameWorldVariable> variables = new Dictionary<string, InGameWorldVariable>();
		internal static readonly List<WorldVariableListener> listeners = new List<WorldVariableListener>();

		/// <summary>
		/// The host declares each world variable of the scene with its starting value.
		/// </summary>
		public static InGameWorldVariable AddWorldVariable(string name, int startingValue)
		{
			return variables[name] = new InGameWorldVariable(name, startingValue);
		}

		public static InGameWorldVariable GetWorldVariable(string name)
		{
			return variables.TryGetValue(name, out InGameWorldVariable variable) ? variable : null;
		}
	}

	/// <summary>
	/// Told of each change of the world variable named variableName while enabled.
	/// </summary>
	public class WorldVariableListener : MonoBehaviour
	{
		public string variableName;

		protected virtual void OnEnable()
		{
			WorldVariableTracker.listeners.Add(this);
		}

		protected virtual void OnDisable()
		{
			WorldVariableTracker.listeners.Remove(this);
		}

		public virtual void UpdateValue(int newValue, int oldValue)
		{
		}
	}
}
