namespace GarleLin
{
	/// <summary>
	/// A world variable's value before and after a change, sent with "WORLD_VARIABLE_CHANGED_" messages.
	/// </summary>
	public class WorldVariableData<T>
	{
		public T oldValue;

		public T newValue;
	}
}
