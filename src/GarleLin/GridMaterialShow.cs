/*
 * Reveals the UIElements under a GridLayoutGroup in diagonal waves. Init lays the children out in
 * a two-dimensional array that follows the grid's fixed column or row constraint. It then groups
 * cells whose two indices have the same sum into slices. A coroutine shows one slice at a time,
 * waits delayPerSlice seconds after each, and finally raises OnShowCompleted. Hide hides every
 * element at once, without the wave.
 */
using DoozyUI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GarleLin
{
    public class GridMaterialShow : MonoBehaviour
    {
        [SerializeField]
        private GridLayoutGroup grid;
        [SerializeField]
        private float delayPerSlice = 0.2f;
        public UnityEvent OnShowCompleted;

        public void Init()
        {
            int m = 0, n = 0;
            UIElement[,] matrix = null;
            List<UIElement> elements = GetElementList(grid.transform);
            List<List<UIElement>> slices = new List<List<UIElement>>();

            // The count is rounded up. For example, 3 columns and 7 children give 7/3 = 2 with
            // remainder 1, so n = 3. With a flexible constraint neither branch runs and m = n = 0.
            // GetSlices then returns no slices, so OnShowCompleted fires one frame after Init.
            if (grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
            {
                m = grid.constraintCount;
                n = grid.transform.childCount / m;

                n = grid.transform.childCount % m <= 0 ? n : n + 1;
                matrix = CreateMatrixCol(elements, m, n);
            }

            if (grid.constraint == GridLayoutGroup.Constraint.FixedRowCount)
            {
                n = grid.constraintCount;
                m = grid.transform.childCount / n;

                m = grid.transform.childCount % n <= 0 ? m : m + 1;
                matrix = CreateMatrixRow(elements, m, n);
            }
            slices = GetSlices(matrix, m, n);

            StartCoroutine(CoShow(slices));

        }

        public void Hide()
        {
            List<UIElement> elements = GetElementList(grid.transform);
            Debug.Log($"Hide: {elements.Count}");
            foreach (var element in elements)
            {
                element.Hide(true);
            }
        }

        protected List<UIElement> GetElementList(Transform parent)
        {
            List<UIElement> elements = new List<UIElement>();
            int childCount = parent.childCount;
            for (int j = 0; j < childCount; j++)
            {
                // Each child contributes its first UIElement, searching the child and its
                // descendants. List order matches child order, which the matrix builders depend
                // on.
                elements.Add(parent.GetChild(j).GetComponentInChildren<UIElement>());
            }
            Debug.Log($"elements: {elements.Count}");
            return elements;
        }

        protected List<List<UIElement>> GetSlices(UIElement[,] elements, int m, int n)
        {
            List<List<UIElement>> slices = new List<List<UIElement>>();
            // The first index j is capped at m-1 through start_row, and the second index line-j is
            // capped at n-1 through start_col. With m=3 and n=2 the slices are {[0,0]},
            // {[1,0],[0,1]}, {[2,0],[1,1]} and {[2,1]}.
            for (int line = 0; line < (m + n - 1); line++)
            {
                slices.Add(new List<UIElement>());
                Debug.Log($"slice: {line}");
                int start_col = line >= n ? line - n + 1 : 0;
                int start_row = line >= m ? line - m + 1 : 0;

                for (int j = line - start_row; j >= start_col; j--)
                {
                    Debug.Log($"item: {j} { line - j}");
                    // Cells past the last child in a partial row or column stay null and are
                    // skipped.
                    if (elements[j, line - j] == null)
                        continue;

                    slices[line].Add(elements[j, line - j]);
                }
            }
            return slices;
        }

        protected UIElement[,] CreateMatrixCol(List<UIElement> elements, int col, int row)
        {
            UIElement[,] m = new UIElement[col, row];

            int x = 0, y = 0;
            for (int i = 0; i < elements.Count; i++)
            {
                // The first index advances fastest, filling row by row. For 3 columns, child 3
                // lands at [0,1].
                m[x++, y] = elements[i];
                if (x == col)
                {
                    x = 0;
                    y++;
                }
            }
            return m;
        }

        protected UIElement[,] CreateMatrixRow(List<UIElement> elements, int col, int row)
        {
            UIElement[,] m = new UIElement[col, row];

            int x = 0, y = 0;
            for (int i = 0; i < elements.Count; i++)
            {
                // The second index advances fastest, filling column by column. For 2 rows, child 2
                // lands at [1,0].
                m[x, y++] = elements[i];
                if (y == row)
                {
                    y = 0;
                    x++;
                }
            }
            return m;
        }

        IEnumerator CoShow(List<List<UIElement>> slices)
        {
            // Waits one frame before the first slice is shown.
            yield return null;
            for (int i = 0; i < slices.Count; i++)
            {
                foreach (var item in slices[i])
                {
                    Debug.Log("show");
                    item.Show(false);
                }
                // The wait also follows the last slice, so OnShowCompleted fires delayPerSlice
                // seconds after the final items are shown.
                yield return new WaitForSeconds(delayPerSlice);
            }
            OnShowCompleted?.Invoke();
        }
    }
}
