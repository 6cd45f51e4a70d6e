// Plug-in stand-in: EnhancedScroller's EnhancedScroller and IEnhancedScrollerDelegate (the
// delegate types are the tree's own, in src/EnhancedUI/EnhancedScroller). No viewport: ReloadData
// recycles the shown cells, then asks the delegate for every cell, places each under the scroller
// one cell size below the last, and shows it. GetCellView reuses a recycled cell of the prefab's
// type or copies the prefab under the scroller.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);

		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScroller : MonoBehaviour
	{
		readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();

		public IEnhancedScrollerDelegate Delegate { get; set; }

		public void ReloadData(float scrollPositionFactor = 0f)
		{
			foreach (EnhancedScrollerCellView cell in activeCells)
			{
				cell.gameObject.SetActive(false);
				recycledCells.Add(cell);
			}
			activeCells.Clear();
			float offset = 0f;
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				cell.transform.localPosition = new Vector3(0f, -offset, 0f);
				offset += Delegate.GetCellViewSize(this, i);
				cell.gameObject.SetActive(true);
				activeCells.Add(cell);
			}
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnhancedScrollerCellView cell = recycledCells.Find(c => c.GetType() == cellPrefab.GetType());
			if (cell == null) return Instantiate(cellPrefab, transform);
			recycledCells.Remove(cell);
			return cell;
		}
	}
}
