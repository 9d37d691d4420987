using DarkTonic.CoreGameKit;
using com.ootii.Messages;

namespace GarleLin
{
	/// <summary>
	/// Sends "WORLD_VARIABLE_CHANGED_&lt;NAME&gt;" with the old and new value each time its world
	/// variable changes; the name is upper-cased, as WorldVariableLink listens for it.
	/// </summary>
	public class WorldVariableChangeSender : WorldVariableListener
	{
		public override void UpdateValue(int newValue, int oldValue)
		{
			WorldVariableData<int> data = new WorldVariableData<int>();
			data.oldValue = oldValue;
			data.newValue = newValue;

			MessageDispatcher.SendMessage(this, "WORLD_VARIABLE_CHANGED_" + variableName.ToUpper(), data, 0);
		}
	}
}
