/*
 * One table row holding up to five check-in items. The prefab's first child is slot 0 and also the
 * source the other slots are cloned from. The clones are made the first time a row is filled, and
 * slots beyond the row's data are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckInCell : TableViewCell
{
    private CheckInItem _checkInItem;
    /// <summary>
    /// Length 5 matches the five entries per row that CheckInView hands out.
    /// </summary>
    public CheckInItem[] checkInItems = new CheckInItem[5];

    public void Initialize()
    {
        // Child 0 is both slot 0 and the clone source for slots 1 to 4.
        _checkInItem = transform.GetChild(0).gameObject.AddComponent<CheckInItem>();
        _checkInItem.Initialize();
        checkInItems[0] = _checkInItem;
    }

    public void UpdateCheckInCell(List<CheckInVO> cellData)
    {
        for (int i = 0; i < checkInItems.Length; i++)
        {
            CheckInItem checkInItem;
            if (checkInItems[i] != null)
            {
                checkInItem = checkInItems[i];
            }
            else
            {
                // Created only once per slot and parented under this cell with local layout; later
                // fills reuse it.
                checkInItem = GameObject.Instantiate(_checkInItem, this.transform, false);
                checkInItem.Initialize();
                checkInItems[i] = checkInItem;
            }

            if (i < cellData.Count)
            {
                CheckInVO vo = cellData[i];
                checkInItem.gameObject.SetActive(true);
                checkInItem.UpdatePrefab(vo);
            }
            else
            {
                // Slots past the data are hidden; a reused row shows them again above.
                checkInItems[i].gameObject.SetActive(false);
            }
        }
    }

}
