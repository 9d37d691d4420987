using UnityEngine;
using DoozyUI;

namespace GarleLin
{
	/// <summary>
	/// Shows its element when it is the one named and hides it otherwise.
	/// </summary>
	public class UIElementShowHide : MonoBehaviour
	{
		[SerializeField]
		private UIElement element;

		public void SetElementName(string elementName)
		{
			if (elementName == element.elementName)
			{
				element.Show(false);
			}
			else
			{
				element.Hide(false);
			}
		}
	}
}
