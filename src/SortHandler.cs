/*
 * Reorders a storage window's items so named items come first, in ascending name order, and cells
 * with no valid item go last. It builds the target item sequence from the cells' current contents.
 * It then walks the cells in order, asking InventoryData to swap the cell holding each target item
 * into that position. Each step catches and logs its own exceptions, and every cell is refreshed
 * at the end.
 */
using System;
using System.Linq;
using BepInEx.Logging;
using Inventory;
using UI;

namespace Sort
{
    public class SortHandler
    {
        public void SortItems(ManualLogSource logger, StorageWindowUI window)
        {
            if (window == null)
            {
                logger.LogInfo("Cant find window");
                return;
            }
            logger.LogInfo("Sort Started");
            var cells = window.cells.GetCells();
            InventoryData inventoryData = GameUniverse.persistentWorld.world.GetMainThreadData<InventoryData>();
            // False sorts before true, so valid items lead. For example, "Wood", empty, "Axe"
            // becomes "Axe", "Wood", empty.
            var orderedList = cells
                .OrderBy(cell => string.IsNullOrEmpty(GetItemName(inventoryData, window.inventorySystem, cell.currentItem)))
                .ThenBy(cell => GetItemName(inventoryData, window.inventorySystem, cell.currentItem))
                .ToList();
            var orderedItems = orderedList.Select(cell => cell.currentItem).ToList();
            for (int i = 0; i < cells.Count; i++)
            {
                try
                {
                    InventoryCellUI currentCell = cells[i];
                    // The lookup matches cells by currentItem, so it depends on the cells
                    // reflecting earlier swaps. Where several cells hold equal items, the first
                    // match is used.
                    InventoryCellUI nextCell = cells.FirstOrDefault(data => data.currentItem == orderedItems[i]);
                    if (nextCell == null) continue;
                    // The cell with a valid item is passed first. When neither item is valid, no
                    // swap happens.
                    if (inventoryData.IsItemValid(currentCell.currentItem))
                    {
                        SwapCells(inventoryData, currentCell, nextCell);
                    }
                    else if (inventoryData.IsItemValid(nextCell.currentItem))
                    {
                        SwapCells(inventoryData, nextCell, currentCell);
                    }
                    currentCell.OnUpdate();
                    nextCell.OnUpdate();
                }
                catch (Exception e)
                {
                    logger.LogInfo(e.Message + "..... " + e.StackTrace);
                }
            }
            foreach (var cell in cells) cell.OnUpdate();
            logger.LogInfo("Sort Completed");
        }
        
        private void SwapCells(InventoryData inventoryData, InventoryCellUI currentCell, InventoryCellUI nextCell)
        {
            inventoryData.AddOrSwapCells(currentCell.GetCellId(), nextCell.GetCellId(), true, out int _, out int _);
        }

        private string GetItemName(InventoryData inventoryData, InventorySystem inventorySystem, ItemEntity item)
        {
            // The empty name places invalid items in the trailing group of the ordering.
            if (!inventoryData.IsItemValid(item)) return "";
            return inventorySystem.GetItemName(item);
        }
    }
}
