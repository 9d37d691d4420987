// Stand-in for PlayMaker (HutongGames.PlayMaker): actions, their variables and an FSM component.
// The FSM graphs are scene data and are not rebuilt: an FSM keeps its variables by name and the
// events sent to it, for the host to see.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public bool Finished { get; private set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public void Finish()
		{
			Finished = true;
		}
	}

	public class FsmString
	{
		public string Value;
	}

	public class FsmInt
	{
		public int Value;
	}

	public class FsmBool
	{
		public bool Value;
	}

	public class FsmGameObject
	{
		public GameObject Value;
	}

	public class FsmObject
	{
		public UnityEngine.Object Value;
	}

	public class FsmVariables
	{
		readonly Dictionary<string, object> variables = new Dictionary<string, object>();

		public FsmObject FindFsmObject(string name)
		{
			return Find<FsmObject>(name);
		}

		public FsmString FindFsmString(string name)
		{
			return Find<FsmString>(name);
		}

		public FsmBool FindFsmBool(string name)
		{
			return Find<FsmBool>(name);
		}

		/// <summary>
		/// The graph declares its variables; here each is made on its first lookup.
		/// </summary>
		T Find<T>(string name) where T : new()
		{
			if (!variables.ContainsKey(name))
			{
				variables[name] = new T();
			}
			return (T)variables[name];
		}
	}

	public class PlayMakerFSM : MonoBehaviour
	{
		public FsmVariables FsmVariables { get; } = new FsmVariables();

		public List<string> SentEvents { get; } = new List<string>();

		public void SendEvent(string eventName)
		{
			SentEvents.Add(eventName);
		}
	}

	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}

	public class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type)
		{
		}
	}

	public class RequiredFieldAttribute : Attribute
	{
	}
}
