/*
 * Keeps a cursor on a grid of UI objects and moves it one step at a time in four directions. The
 * grid is a list of rows. Its width comes from the first row, and one object may fill several
 * cells. Moves therefore skip cells that are empty, disabled or hold the object already focused.
 * Focus is stored as a row and column pair, where -1 means no focus. Every Navigate method does
 * nothing until SetCurrentFocusItem has placed the cursor on an object found in the grid. Wrapping
 * past an edge is chosen per axis by eLoopType.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

namespace Game
{
	/// <summary>
	/// Grid position of an item. GetItemCoordinates returns -1 in both fields when the object is
	/// not in the grid.
	/// </summary>
	public struct NavCoordinates
	{
		public int Row { get; set; }
		public int Col { get; set; }
	}

	public class UINavigation
	{
		/// <summary>
		/// Selects which axes wrap at the grid edges: Horizontal affects NavigateLeft and
		/// NavigateRight, and Vertical affects NavigateUp and NavigateDown.
		/// </summary>
		public enum eLoopType
		{
			None,
			Horizontal,
			Vertical,
			HorizontalAndVertical,
		};

		public List<List<GameObject>> Map { get; private set; }
		private int _maxRow;
		/// <summary>
		/// Column count of the first row, used as the width of every row.
		/// </summary>
		private int _maxCol;
		private int _currentRowFocus;
		private int _currentColFocus;
		public eLoopType LoopType { get { return _loopType; } }
		private eLoopType _loopType;

		public UINavigation(List<List<GameObject>> mapNav, eLoopType loopType = eLoopType.None)
		{
			// Start without focus, so HasFocus stays false until SetCurrentFocusItem finds an
			// object.
			_currentRowFocus = -1;
			_currentColFocus = -1;
			_loopType = loopType;
			Map = mapNav;
			_maxRow = Map.Count;
			_maxCol = (Map.Count == 0) ? 0 : Map[0].Count;
		}

		/// <summary>
		/// A null object clears focus. An object not found in the grid leaves the previous focus
		/// unchanged.
		/// </summary>
		public void SetCurrentFocusItem(GameObject go)
		{
			if (go == null)
			{
				_currentRowFocus = -1;
				_currentColFocus = -1;
				return;
			}

			NavCoordinates navItemCoordinates = GetItemCoordinates(go);

			if (navItemCoordinates.Row != -1 && navItemCoordinates.Col != -1)
			{
				_currentRowFocus = navItemCoordinates.Row;
				_currentColFocus = navItemCoordinates.Col;
			}
		}

		public bool HasFocus()
		{
			if (_currentRowFocus == -1 || _currentColFocus == -1)
			{
				return false;
			}

			return true;
		}

		private bool IsItemEnabled(GameObject go)
		{
			// An item counts as enabled when it is active itself and the first Collider found on
			// it or its children is enabled. An item with no Collider only needs to be active.
			bool enabled = go.activeSelf;
			Collider collider = go.GetComponentInChildren<Collider>();

			if (collider != null)
			{
				enabled &= collider.enabled;
			}

			return enabled;
		}

		/// <summary>
		/// Returns null for out-of-range coordinates instead of throwing. The column check uses the
		/// first row's width.
		/// </summary>
		public GameObject GetItem(int row, int col)
		{
			if (row > _maxRow - 1 || row < 0)
			{
				return null;
			}

			if (col > _maxCol - 1 || col < 0)
			{
				return null;
			}

			GameObject go = Map[row][col];

			return go;
		}

		public NavCoordinates GetItemCoordinates(GameObject go)
		{
			NavCoordinates coord = new NavCoordinates() { Row = -1, Col = -1 };

			// Any exception, such as a row shorter than the first, is swallowed, and the
			// coordinates found so far (or -1) are returned.
			try
			{
				GameObject go2;

				// The break leaves only the column loop, so the scan goes on through later rows.
				// If the same object sits in several rows, its first column in the last such row
				// is returned.
				for (int row = 0; row < _maxRow; row++)
				{
					for (int col = 0; col < _maxCol; col++)
					{
						go2 = Map[row][col];

						if (go2 == go)
						{
							coord.Row = row;
							coord.Col = col;
							break;
						}
					}
				}
			}
			catch
			{}

			return coord;
		}

		public GameObject GetCurrentFocusItem()
		{
			if (HasFocus() == false)
			{
				return null;
			}

			GameObject go = Map[_currentRowFocus][_currentColFocus];

			return go;
		}

		/// <summary>
		/// Counts distinct enabled objects in a row, so an object spanning several cells counts
		/// once; for a row [A, A, null, B] with A and B enabled, the result is 2. The wrap checks
		/// require more than one, so a lone item does not wrap onto itself.
		/// </summary>
		private int GetNumberOfActiveItemsOnRow(int rowId)
		{
			int numItems = 0;
			List<GameObject> items = new List<GameObject>();

			for (int col = 0; col < _maxCol; col++)
			{
				GameObject go2 = Map[rowId][col];

				if (go2 != null)
				{
					if (IsItemEnabled(go2))
					{
						bool found = false;

						for (int i = 0; i < items.Count; i++)
						{
							if (go2 == items[i])
							{
								found = true;
								break;
							}
						}

						if (found == false)
						{
							items.Add(go2);
							numItems++;
						}
					}
				}
			}

			return numItems;
		}

		/// <summary>
		/// Same count as for a row, taken down a column for vertical wrapping.
		/// </summary>
		private int GetNumberOfActiveItemsOnCol(int colId)
		{
			int numItems = 0;
			List<GameObject> items = new List<GameObject>();

			for (int row = 0; row < _maxRow; row++)
			{
				GameObject go2 = Map[row][colId];

				if (go2 != null)
				{
					if (IsItemEnabled(go2))
					{
						bool found = false;

						for (int i = 0; i < items.Count; i++)
						{
							if (go2 == items[i])
							{
								found = true;
								break;
							}
						}

						if (found == false)
						{
							items.Add(go2);
							numItems++;
						}
					}
				}
			}

			return numItems;
		}

		public void NavigateRight(int fromCol = -1)
		{
			if (HasFocus() == false)
			{
				return;
			}

			// Only the recursive calls below pass fromCol. Callers use the default -1, which
			// starts one column right of the focus.
			int col = (fromCol >= 0) ? fromCol : _currentColFocus + 1;

			if (col <= _maxCol - 1)
			{
				GameObject go = GetItem(_currentRowFocus, col);

				// Cells that are empty, disabled or hold the focused object itself (a wide item
				// spanning columns) are skipped by recursing one column further.
				if (go != null && IsItemEnabled(go) && go != GetCurrentFocusItem())
				{
					_currentColFocus = col;
				}
				else
				{
					NavigateRight(col + 1);
				}
			}
			else
			{
				if (_loopType == eLoopType.Horizontal || _loopType == eLoopType.HorizontalAndVertical)
				{
					if (_maxCol > 1)
					{
						// Wrapping restarts the scan at column 0 of the same row.
						if (GetNumberOfActiveItemsOnRow(_currentRowFocus) > 1)
						{
							// Loop: Go to the first item if we are at the most right
							NavigateRight(0);
						}
					}
				}
			}
		}

		public void NavigateLeft(int fromCol = -1)
		{
			if (HasFocus() == false)
			{
				return;
			}

			int col = (fromCol >= 0) ? fromCol : _currentColFocus - 1;

			if (col >= 0)
			{
				GameObject go = GetItem(_currentRowFocus, col);

				if (go != null && IsItemEnabled(go) && go != GetCurrentFocusItem())
				{
					_currentColFocus = col;
				}
				else if (col > 0)
				{
					// Keep scanning left while columns remain. At column 0 the scan either wraps
					// to the last column or stops.
					NavigateLeft(col - 1);
				}
				else if (_loopType == eLoopType.Horizontal || _loopType == eLoopType.HorizontalAndVertical)
				{
					if (_maxCol > 1 && GetNumberOfActiveItemsOnRow(_currentRowFocus) > 1)
					{
						// Loop: Go to the last item if we are at the most left
						NavigateLeft(_maxCol - 1);
					}
				}
			}
			else
			{
				if (_loopType == eLoopType.Horizontal || _loopType == eLoopType.HorizontalAndVertical)
				{
					if (_maxCol > 1)
					{
						if (GetNumberOfActiveItemsOnRow(_currentRowFocus) > 1)
						{
							// Loop: Go to the last item if we are at the most left
							NavigateLeft(_maxCol - 1);
						}
					}
				}
			}
		}

		public void NavigateDown(int fromRow = -1)
		{
			if (HasFocus() == false)
			{
				return;
			}

			// Scans the focused column row by row, as NavigateRight scans columns. Map is read
			// directly because row is already bounded above.
			int row = (fromRow >= 0) ? fromRow : _currentRowFocus + 1;

			if (row <= _maxRow - 1)
			{
				GameObject go = Map[row][_currentColFocus];

				if (go != null && IsItemEnabled(go) && go != GetCurrentFocusItem())
				{
					_currentRowFocus = row;
				}
				else
				{
					NavigateDown(row + 1);
				}
			}
			else
			{
				if (_loopType == eLoopType.Vertical || _loopType == eLoopType.HorizontalAndVertical)
				{
					if (_maxRow > 1)
					{
						if (GetNumberOfActiveItemsOnCol(_currentColFocus) > 1)
						{
							// Loop: Go to the first item if we are at the bottom
							NavigateDown(0);
						}
					}
				}
			}
		}

		public void NavigateUp(int fromRow = -1, bool isFirstEnabled = true)
		{
			if (HasFocus() == false)
			{
				return;
			}

			int row;
			if (fromRow >= 0)
			{
				row = fromRow;
			}
			else if (isFirstEnabled)
			{
				row = _currentRowFocus - 1;
			}
			else
			{
				// A false isFirstEnabled with fromRow -1 means the scan already passed row 0, so
				// row is forced to -1 to reach the wrap branch instead of restarting from the
				// focus. Example: focus on row 2, rows 1 and 0 disabled. Row 1 fails,
				// NavigateUp(0) fails, and NavigateUp(-1, false) lands here; with vertical looping
				// it then continues from the last row.
				row = -1;
			}

			if (row >= 0)
			{
				GameObject go = Map[row][_currentColFocus];

				if (go != null && IsItemEnabled(go) && go != GetCurrentFocusItem())
				{
					_currentRowFocus = row;
				}
				else if (row > 0)
				{
					NavigateUp(row - 1);
				}
				else
				{
					NavigateUp(row - 1, false);
				}
			}
			else
			{
				if (_loopType == eLoopType.Vertical || _loopType == eLoopType.HorizontalAndVertical)
				{
					if (_maxRow > 1)
					{
						if (GetNumberOfActiveItemsOnCol(_currentColFocus) > 1)
						{
							// Loop: Go to the last item if we are at the top
							NavigateUp(_maxRow - 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops the grid reference. ResetFocusGroup calls this before removing the group.
		/// </summary>
		public void Destroy()
		{
			Map = null;
		}
	}
}
