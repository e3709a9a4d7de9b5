using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vertical scroll view that asks for its rows (index 0, 1, ...) only as they come near the view
/// and hands rows that left it back for new indices, so a long list keeps only a few rows alive.
/// Content, viewport and rows all have their pivot at the top left; row i sits below row i - 1.
/// </summary>
public class PooledScrollRect : ScrollRect
{
    /// <summary>
    /// Returns the row for index, reusing pooledObject when it is not null; null means there is no
    /// such row (yet).
    /// </summary>
    public delegate GameObject CreateItemDelegate(int index, GameObject pooledObject);

    public CreateItemDelegate CreateItemCallback;

    /// <summary>
    /// The first index whose callback returned null; no index from there on is asked for until it
    /// is set back to -1 (when more rows came).
    /// </summary>
    [HideInInspector]
    public int maxIndex = -1;

    // rowTopList[i] is the top of row i below the content's top; the last entry is the content's
    // height, so it holds one entry more than the rows asked for so far.
    private List<float> rowTopList = new List<float>() { 0f };
    // Rows under the content now, row firstIndex first.
    private List<GameObject> rowList = new List<GameObject>();
    private int firstIndex;
    // Rows that left the view, inactive and first among the content's children.
    private Stack<GameObject> pooledStack = new Stack<GameObject>();

    protected override void LateUpdate()
    {
        base.LateUpdate();
        RefreshRows();
    }

    /// <summary>
    /// Keeps rows from the view's top to one view height below its bottom, so that the content is
    /// always longer than the view and can scroll on to ask for more.
    /// </summary>
    private void RefreshRows()
    {
        float viewTop = content.localPosition.y;
        float keepBottom = viewTop + 2 * viewport.rect.height;

        while (rowList.Count > 0 && rowTopList[firstIndex + 1] <= viewTop)
        {
            PoolRow(0);
            firstIndex++;
        }
        while (rowList.Count > 0 && rowTopList[firstIndex + rowList.Count - 1] >= keepBottom)
        {
            PoolRow(rowList.Count - 1);
        }
        if (rowList.Count == 0)
        {
            // After a jump no row is left, so start from the row at the view's top.
            firstIndex = 0;
            while (firstIndex < rowTopList.Count - 1 && rowTopList[firstIndex + 1] <= viewTop)
            {
                firstIndex++;
            }
        }

        while (firstIndex > 0 && rowTopList[firstIndex] > viewTop)
        {
            GameObject row = AskRow(firstIndex - 1, true);
            if (row == null)
            {
                break;
            }
            firstIndex--;
            rowList.Insert(0, row);
        }

        int nextIndex = firstIndex + rowList.Count;
        while ((maxIndex == -1 || nextIndex < maxIndex) && rowTopList[nextIndex] < keepBottom)
        {
            GameObject row = AskRow(nextIndex, false);
            if (row == null)
            {
                break;
            }
            rowList.Add(row);
            nextIndex++;
        }
    }

    /// <summary>
    /// Asks the callback for a row and places it at the index's place, grows the content for a
    /// new index, and keeps the children in row order: pooled rows first, then the rows in view
    /// (RankLayerController takes the last child for the last row).
    /// </summary>
    private GameObject AskRow(int index, bool isAbove)
    {
        GameObject pooledObject = pooledStack.Count > 0 ? pooledStack.Peek() : null;
        GameObject row = CreateItemCallback(index, pooledObject);
        if (row == null)
        {
            maxIndex = index;
            return null;
        }
        if (row == pooledObject)
        {
            pooledStack.Pop();
        }
        // Rows made from an inactive prefab start inactive.
        row.SetActive(true);
        row.transform.SetSiblingIndex(isAbove ? pooledStack.Count : content.childCount - 1);

        if (index == rowTopList.Count - 1)
        {
            rowTopList.Add(rowTopList[index] + row.GetComponent<RectTransform>().rect.height);
            content.sizeDelta = new Vector2(content.sizeDelta.x, rowTopList[index + 1]);
        }
        row.transform.localPosition = new Vector3(row.transform.localPosition.x, -rowTopList[index], 0f);
        return row;
    }

    private void PoolRow(int rowListIndex)
    {
        GameObject row = rowList[rowListIndex];
        rowList.RemoveAt(rowListIndex);
        row.SetActive(false);
        row.transform.SetSiblingIndex(0);
        pooledStack.Push(row);
    }
}
