/*
 * Tests the standalone UI helpers: showing one named element and hiding the others, revealing grid
 * cells over time, sizing grids, counter texts and reparenting. Timed behaviour is advanced with
 * Host.Step.
 */
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using GarleLin;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiHelperTests : SceneTest
{
	[Fact]
	public void ElementSetterShowsTheNamedElementAndHidesTheOthers()
	{
		UIElement a = Add<UIElement>("elementName", "a"), b = Add<UIElement>("elementName", "b");
		Add<ElementSetterListener>("showHide", Add<UIElementShowHide>("element", a));
		Add<ElementSetterListener>("showHide", Add<UIElementShowHide>("element", b));
		a.Show(true);

		// Sending "b" shows b and hides a, which had been shown.
		Add<ElementSetterDispatcher>().SendMessage("b");

		Assert.Equal((false, true), (a.isVisible, b.isVisible));
	}

	[Theory]
	[InlineData(GridLayoutGroup.Constraint.FixedColumnCount)]
	[InlineData(GridLayoutGroup.Constraint.FixedRowCount)]
	public void GridMaterialShowShowsOneAntiDiagonalPerDelayThenCompletes(GridLayoutGroup.Constraint constraint)
	{
		// Four cells with a constraint of 3 sit at row plus column sums of 0, 1, 2 and 1, whether
		// filled by column or by row. One 0.25 s delay reveals each sum in turn: cell 0, then
		// cells 1 and 3, then cell 2. OnShowCompleted fires two steps after the last cell.
		GridLayoutGroup grid = Add<GridLayoutGroup>("constraint", constraint, "constraintCount", 3);
		List<UIElement> cells = Enumerable.Range(0, 4).Select(i => Add<UIElement>()).ToList();
		cells.ForEach(cell => cell.transform.parent = grid.transform);
		bool completed = false;
		GridMaterialShow show = Add<GridMaterialShow>("grid", grid, "delayPerSlice", 0.25f, "OnShowCompleted", new UnityEvent());
		show.OnShowCompleted.AddListener(() => completed = true);

		show.Init();
		var shown = new List<string>();
		for (int frame = 0; frame < 5; frame++)
		{
			Host.Step(0.25f);
			shown.Add(string.Concat(cells.Select(cell => cell.isVisible ? "x" : "-")) + (completed ? " done" : ""));
		}

		Assert.Equal(new[] { "x---", "xx-x", "xxxx", "xxxx", "xxxx done" }, shown);
		show.Hide();
		Assert.DoesNotContain(cells, cell => cell.isVisible);
	}

	[Fact]
	public void GridReorganizerSizesCellsAndHeightForItsRows()
	{
		GridLayoutGroup grid = Add<GridLayoutGroup>("spacing", new Vector2(0, 10));
		for (int i = 0; i < 6; i++)
		{
			new GameObject().transform.parent = grid.transform;
		}

		// Six children in 3 columns make 2 rows, so the height is 2 × 100 + 1 × 10 spacing = 210.
		Add<GridReorganizer>("grid", grid, "widthValue", 80f, "heightValue", 100f, "columnCount", 3).AdjustGrid();

		Assert.Equal((80f, 100f), (grid.cellSize.x, grid.cellSize.y));
		Assert.Equal(210f, grid.GetComponent<RectTransform>().sizeDelta.y);
	}

	[Fact]
	public void ItemCounterUpdatesWhicheverTextsAreAssigned()
	{
		TextMeshProUGUI counter = Add<TextMeshProUGUI>();
		Text label = Add<Text>();
		ItemCounter itemCounter = Add<ItemCounter>("counterTextMesh", counter, "labelText", label);

		// Both the TextMeshPro counter and the UI label are assigned, and each one must be updated
		// and deactivated.
		itemCounter.UpdateCounter(5);
		itemCounter.SetElementsActive(false);

		Assert.Equal("5", counter.text);
		Assert.False(counter.gameObject.activeSelf || label.gameObject.activeSelf);
	}

	[Fact]
	public void ReparenterMovesBetweenParentsWithScaleAndPosition()
	{
		Transform parent = new GameObject().transform, unparent = new GameObject().transform;
		Reparenter reparenter = Add<Reparenter>("parent", parent, "unparent", unparent, "parentPos", new Vector3(1, 2, 3));
		reparenter.transform.localScale = new Vector3(2, 2, 2);

		// Reparenting resets the scale of 2 to one and applies parentPos as the local position.
		// Unparenting moves the object under the other transform.
		reparenter.Reparent();
		Assert.Equal((parent, Vector3.one, new Vector3(1, 2, 3)), (reparenter.transform.parent, reparenter.transform.localScale, reparenter.transform.localPosition));
		reparenter.Unparent();
		Assert.Equal((unparent, 0, 1), (reparenter.transform.parent, parent.childCount, unparent.childCount));
	}
}
