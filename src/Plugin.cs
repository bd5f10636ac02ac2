/*
 * Adds a Sort button to the game's storage window by cloning the window's take-all button. On load
 * it listens for focus changes on the dialogue stack. The first time a focused window carries a
 * StorageWindowUI, it builds the button and drops the subscription. Clicking the button hands that
 * window to SortHandler, with the plugin's logger for progress messages.
 */
using BepInEx;
using TMPro;
using UI;
using UnityEngine;

namespace Sort
{
    [BepInPlugin(ConstInfo.PLUGIN_GUID, ConstInfo.PLUGIN_NAME, ConstInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        private SortHandler _sortHandler;
            
        private void Awake()
        {
            Logger.LogInfo($"Plugin {ConstInfo.PLUGIN_GUID} is loaded!");
            UIDialogueStack.OnFocusChanged += OnFocusChanged;
        }

        private void OnFocusChanged(IUIDialogue from, IUIDialogue to)
        {
            if (to is not UIWindow uiWindow) return;
            var storageWindowUI = uiWindow.GetComponent<StorageWindowUI>();
            if (storageWindowUI == null) return;
            CreateButton(storageWindowUI);
            // Unsubscribing after the first build keeps later focus changes from cloning further
            // buttons.
            UIDialogueStack.OnFocusChanged -= OnFocusChanged;
        }

        private void CreateButton(StorageWindowUI window)
        {
            // The handler only exists once a button is built, which is why SortStorage checks it
            // for null.
            _sortHandler = new SortHandler();
            var takeAllButtonGameObject = window.takeAllButton.gameObject;
            var existingTakeAllButtonRectTransform = takeAllButtonGameObject.GetComponent<RectTransform>();
            var sortButtonGameObject = Instantiate(takeAllButtonGameObject);
            sortButtonGameObject.name = "sort-button";
            // Passing false keeps the clone's local layout values instead of preserving its world
            // position under the new parent.
            sortButtonGameObject.transform.SetParent(takeAllButtonGameObject.transform.parent, false);
            var sortButtonRectTransform = sortButtonGameObject.GetComponent<RectTransform>();
            sortButtonRectTransform.sizeDelta = new Vector2(220, existingTakeAllButtonRectTransform.sizeDelta.y);
            // Subtracting (-350, -650, 0) moves the clone 350 units right and 650 units up from
            // the take-all button.
            sortButtonRectTransform.position = existingTakeAllButtonRectTransform.position - new Vector3(-350, -650, 0);
            var sortButtonText = sortButtonGameObject.GetComponentInChildren<TextMeshProUGUI>();
            sortButtonText.text = "Sort";
            var textMeshLocalizer = sortButtonText.gameObject.GetComponent<TextMeshLocalizer>();
            // Removes the localizer copied from the take-all button, leaving only the hard-coded
            // label on the text.
            if (textMeshLocalizer != null) Destroy(textMeshLocalizer);
            var selectableButton = sortButtonGameObject.GetComponent<SelectableButton>();
            // The click action captures this particular window instance.
            selectableButton.SetClickAction(() => SortStorage(window));
        }

        private void SortStorage(StorageWindowUI window)
        {
            if (_sortHandler == null) 
            {
                Logger.LogInfo("Sort Handler is Null");
                return;
            }
            _sortHandler.SortItems(Logger, window);
        }
    }
}
