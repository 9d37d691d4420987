// Stand-in for TextMesh Pro (TMPro): a UI text with its colour, no rendering.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		public string text;
		public Color color;
	}
}
