// Stand-in for NodeCanvas (NodeCanvas.Framework, ParadoxNotion.Design): an action task with its
// blackboard parameters, executed by the host as a graph would.
using System;

namespace NodeCanvas.Framework
{
	public class BBParameter<T>
	{
		public T value;
	}

	public abstract class ActionTask
	{
		bool? success;

		/// <summary>
		/// Runs the task as its graph would; answers how it ended, null while still running.
		/// </summary>
		public bool? Execute()
		{
			success = null;
			OnExecute();
			return success;
		}

		protected virtual void OnExecute()
		{
		}

		public void EndAction(bool success)
		{
			this.success = success;
		}
	}
}

namespace ParadoxNotion.Design
{
	public class CategoryAttribute : Attribute
	{
		public CategoryAttribute(string category)
		{
		}
	}
}
