using UnityEngine;
using UnityEngine.UI;

public class GridReorganizer : MonoBehaviour {

	public GridLayoutGroup grid;
	public float widthValue;
	public float heightValue;
	public float offset;
	public int columnCount;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void AdjustGrid() {
		grid.cellSize = new Vector2(widthValue, heightValue);

		RectTransform gridRT = grid.GetComponent<RectTransform>();
		// get total height
		float rows = grid.transform.childCount / (float)columnCount;
		float totalHeight = heightValue * rows;
		// Spacing is added once per gap between rows.
		totalHeight += (rows - 1) * grid.spacing.y + grid.padding.top + grid.padding.bottom + offset;

		gridRT.sizeDelta = new Vector2(gridRT.sizeDelta.x, totalHeight);
	}
}
