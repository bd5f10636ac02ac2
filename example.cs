#:project src/Sort.csproj
// The host's part: load the plugin, open a storage window, click Sort.
using Sort;
using UI;
using UnityEngine;

new GameObject("BepInEx_Manager").AddComponent<Plugin>();
// Each argument names one item, and an empty argument leaves its cell empty.
var window = StorageWindowUI.Open(args);
void PrintCells(string when) => Console.WriteLine(when + string.Join(", ", window.cells.GetCells().Select(cell => cell.currentItem?.name ?? "(empty)")));
PrintCells("Before: ");
window.transform.Find("sort-button").GetComponent<SelectableButton>().Click();
PrintCells("After: ");
