/*
 * These tests run the Sort plugin against the stub game. Each test loads the plugin onto a manager
 * object and opens a storage window, then checks the console output or the window's children and
 * cells. The constructor sends console output to a writer owned by the test instance, so the log
 * assertions see only what this test's ManualLogSource printed.
 */
using System;
using System.IO;
using BepInEx.Logging;
using TMPro;
using UI;
using UnityEngine;
using Xunit;

namespace Sort.Tests
{
    public class PluginTests
    {
        readonly StringWriter log = new();

        public PluginTests() => Console.SetOut(log);

        static void LoadPlugin() => new GameObject("BepInEx_Manager").AddComponent<Plugin>();

        [Fact]
        public void LoadingLogsTheGuid()
        {
            LoadPlugin();
            StorageWindowUI.Open();
            Assert.Contains("Plugin com.selnovan.plugins.storagesort is loaded!", log.ToString());
        }

        [Fact]
        public void FocusingTheStorageWindowAddsOneSortButton()
        {
            LoadPlugin();
            UIDialogueStack.Focus(new GameObject("other-window").AddComponent<UIWindow>());
            var window = StorageWindowUI.Open();
            // Open already focused the window once, so this second focus checks that a repeated
            // focus does not add another sort button.
            UIDialogueStack.Focus(window.GetComponent<UIWindow>());
            var sortButton = (RectTransform)Assert.Single(window.transform.children, child => child.gameObject.name == "sort-button");
            var label = sortButton.gameObject.GetComponentInChildren<TextMeshProUGUI>();
            Assert.Equal("Sort", label.text);
            Assert.Null(label.GetComponent<TextMeshLocalizer>());
            Assert.NotNull(window.takeAllButton.gameObject.GetComponentInChildren<TextMeshLocalizer>());
            Assert.Equal(new Vector2(220, 80), sortButton.sizeDelta);
        }

        [Fact]
        public void ClickingSortOrdersTheCellsByNameEmptyLast()
        {
            LoadPlugin();
            // An empty string makes Open store a null item, an empty cell, which the sort must put
            // last.
            var window = StorageWindowUI.Open("Wood", "", "Stone", "Apple");
            window.transform.Find("sort-button").GetComponent<SelectableButton>().Click();
            Assert.Equal(new[] { "Apple", "Stone", "Wood", null }, window.cells.GetCells().ConvertAll(cell => cell.currentItem?.name));
        }

        [Fact]
        public void SortingNoWindowLogsAndSortsNothing()
        {
            // With a null window the handler is expected to log its message rather than throw.
            new SortHandler().SortItems(new ManualLogSource("Sort"), null);
            Assert.Contains("Cant find window", log.ToString());
        }
    }
}
