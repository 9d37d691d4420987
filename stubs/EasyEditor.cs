// Stand-in for EasyEditor: the inspector attribute, which draws nothing outside the editor.
using System;

namespace EasyEditor
{
	public class InspectorAttribute : Attribute
	{
		public string rendererType;
		public string group;
		public int order;
	}
}
