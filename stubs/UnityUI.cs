// Stand-in for Unity UI (UnityEngine.UI): the components the scripts read and write, no drawing.
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class GraphicRaycaster : Behaviour
	{
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		public Vector2 cellSize;
		public Vector2 spacing;
		public RectOffset padding = new RectOffset();
		public Constraint constraint;
		public int constraintCount;
	}
}
