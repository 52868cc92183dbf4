// Stand-in for the "unity-tableview" list component (global namespace, as the game uses it):
// TableView, TableViewCell and ITableViewDataSource, written from the game's calls. Headless:
// every row gets its cell (no view-port culling). Cells are children of the ScrollRect's content
// (the TableView sits on the ScrollRect's GameObject), in row order, placed one under the other by
// their heights.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public interface ITableViewDataSource
{
    int GetNumberOfRowsForTableView(TableView tableView);

    float GetHeightForRowInTableView(TableView tableView, int row);

    TableViewCell GetCellForRowInTableView(TableView tableView, int row);
}

/// <summary>
/// A row of a TableView; cells with the same reuseIdentifier can be reused for one another.
/// </summary>
public class TableViewCell : MonoBehaviour
{
    public virtual string reuseIdentifier
    {
        get { return GetType().Name; }
    }
}

public class TableView : MonoBehaviour
{
    private ITableViewDataSource _dataSource;
    private readonly List<TableViewCell> _cells = new List<TableViewCell>();
    private readonly List<float> _heights = new List<float>();
    // Cells of the previous load that no row has taken back yet.
    private readonly List<TableViewCell> _reusable = new List<TableViewCell>();

    /// <summary>
    /// Setting it (re)loads the table from it.
    /// </summary>
    public ITableViewDataSource dataSource
    {
        get { return _dataSource; }
        set
        {
            _dataSource = value;
            Reload();
        }
    }

    /// <summary>
    /// Asks the row count, every row's height and then every row's cell; places the cells under
    /// the content. Cells of the previous load are offered through GetReusableCell (first those
    /// of the lowest rows), and those no row took are hidden.
    /// </summary>
    private void Reload()
    {
        // The last load's cells come first, in row order, so each row gets back the cell it had
        // (and the cells left over keep the names of rows past the end).
        _reusable.InsertRange(0, _cells.FindAll(cell => cell != null && !_reusable.Contains(cell)));
        _cells.Clear();
        _heights.Clear();
        if (_dataSource != null)
        {
            int rows = _dataSource.GetNumberOfRowsForTableView(this);
            for (int row = 0; row < rows; row++)
            {
                _heights.Add(_dataSource.GetHeightForRowInTableView(this, row));
            }
            RectTransform content = GetComponent<ScrollRect>().content;
            for (int row = 0; row < rows; row++)
            {
                TableViewCell cell = _dataSource.GetCellForRowInTableView(this, row);
                _cells.Add(cell);
                if (cell != null)
                {
                    _reusable.Remove(cell);
                    cell.transform.SetParent(content, false);
                    cell.transform.SetAsLastSibling();
                }
            }
        }
        _reusable.RemoveAll(c => c == null);
        foreach (var cell in _reusable)
        {
            cell.gameObject.SetActive(false);
        }
        Layout();
    }

    /// <summary>
    /// Puts each cell at the sum of the heights of the rows above it and sizes the content to the
    /// sum of all heights.
    /// </summary>
    private void Layout()
    {
        float y = 0;
        for (int row = 0; row < _heights.Count; row++)
        {
            TableViewCell cell = row < _cells.Count ? _cells[row] : null;
            if (cell != null)
            {
                RectTransform rect = cell.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, 0f - y);
            }
            y += _heights[row];
        }
        RectTransform content = GetComponent<ScrollRect>().content;
        content.sizeDelta = new Vector2(content.sizeDelta.x, y);
    }

    /// <summary>
    /// A cell of the previous load with this identifier that no row uses now (shown again), or
    /// null.
    /// </summary>
    public TableViewCell GetReusableCell(string reuseIdentifier)
    {
        TableViewCell cell = _reusable.Find(c => c != null && c.reuseIdentifier == reuseIdentifier);
        if (cell == null)
        {
            return null;
        }
        _reusable.Remove(cell);
        cell.gameObject.SetActive(true);
        return cell;
    }

    /// <summary>
    /// The cell shown for the row, or null.
    /// </summary>
    public TableViewCell GetCellAtRow(int row)
    {
        return row >= 0 && row < _cells.Count ? _cells[row] : null;
    }

    /// <summary>
    /// Asks the row's height again and lays the cells out again.
    /// </summary>
    public void NotifyCellDimensionsChanged(int row)
    {
        if (_dataSource == null || row < 0 || row >= _heights.Count)
        {
            return;
        }
        _heights[row] = _dataSource.GetHeightForRowInTableView(this, row);
        Layout();
    }
}
