// Stand-ins for BepInEx, UnityEngine, TextMeshPro and the game: only what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Inventory;
using TMPro;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin(string guid, string name, string version) : Attribute
    {
        public string name = name;
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>
        /// Each access builds a new ManualLogSource in this stub, whereas BepInEx creates the
        /// plugin's Logger once and returns that same source.
        /// </summary>
        protected Logging.ManualLogSource Logger => new(GetType().GetCustomAttribute<BepInPlugin>().name);
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info:{sourceName}] {data}");
    }
}

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { components = original.components.ConvertAll(component => (Component)component.MemberwiseClone()) };
            copy.components.ForEach(component => component.gameObject = copy);
            copy.transform.children = new();
            original.transform.children.ForEach(child => Instantiate(child.gameObject).transform.SetParent(copy.transform, false));
            return copy;
        }

        /// <summary>
        /// Removal takes effect at once here, while Unity's Destroy waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Component component) => component.gameObject.components.Remove(component);
    }

    public class GameObject(string name) : Object
    {
        public string name = name;
        public List<Component> components = new();

        /// <summary>
        /// Unity gives every GameObject a Transform when it is created; this stub adds a
        /// RectTransform on first access instead, which is why casts to RectTransform succeed.
        /// </summary>
        public Transform transform => GetComponent<Transform>() ?? AddComponent<RectTransform>();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new();
        public Vector3 position;

        /// <summary>
        /// The worldPositionStays argument is ignored, and the child is not removed from its old
        /// parent's children, unlike Unity, which reparents it.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
            parent.children.Add(this);
        }

        /// <summary>
        /// Only a direct child whose name matches exactly is found; Unity's Find also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2(float x, float y)
    {
        public float x = x, y = y;
    }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;

        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}

public static class GameUniverse
{
    public static PersistentWorld persistentWorld = new();
}

public class PersistentWorld
{
    public World world = new();
}

public class World
{
    InventoryData inventoryData = new();

    public T GetMainThreadData<T>() => (T)(object)inventoryData;
}

namespace Inventory
{
    public class ItemEntity
    {
        public string name;
    }

    public class InventorySystem
    {
        public string GetItemName(ItemEntity item) => item.name;
    }

    public class InventoryData
    {
        public List<ItemEntity> items = new();

        public bool IsItemValid(ItemEntity item) => item != null;

        public void AddOrSwapCells(int from, int to, bool swap, out int fromItemCell, out int toItemCell)
        {
            (items[from], items[to]) = (items[to], items[from]);
            (fromItemCell, toItemCell) = (to, from);
        }
    }
}

namespace UI
{
    public interface IUIDialogue
    {
    }

    public class UIWindow : MonoBehaviour, IUIDialogue
    {
    }

    public static class UIDialogueStack
    {
        public static event Action<IUIDialogue, IUIDialogue> OnFocusChanged;

        public static void Focus(IUIDialogue dialogue) => OnFocusChanged?.Invoke(null, dialogue);
    }

    public class TextMeshLocalizer : MonoBehaviour
    {
    }

    public class SelectableButton : MonoBehaviour
    {
        Action clickAction;

        public void SetClickAction(Action action) => clickAction = action;

        public void Click() => clickAction();
    }

    public class InventoryCellUI : MonoBehaviour
    {
        public int cellId;
        public ItemEntity currentItem;

        public int GetCellId() => cellId;

        public void OnUpdate() => currentItem = GameUniverse.persistentWorld.world.GetMainThreadData<InventoryData>().items[cellId];
    }

    public class InventoryGridUI : List<InventoryCellUI>
    {
        public List<InventoryCellUI> GetCells() => this;
    }

    public class StorageWindowUI : MonoBehaviour
    {
        public SelectableButton takeAllButton;
        public InventoryGridUI cells = new();
        public InventorySystem inventorySystem = new();

        public static StorageWindowUI Open(params string[] items)
        {
            var window = new GameObject("storage-window").AddComponent<StorageWindowUI>();
            window.gameObject.AddComponent<UIWindow>();
            var button = window.takeAllButton = new GameObject("take-all-button").AddComponent<SelectableButton>();
            button.transform.SetParent(window.transform, false);
            ((RectTransform)button.transform).sizeDelta = new(300, 80);
            var label = new GameObject("label").AddComponent<TextMeshProUGUI>();
            label.gameObject.AddComponent<TextMeshLocalizer>();
            label.transform.SetParent(button.transform, false);
            var data = GameUniverse.persistentWorld.world.GetMainThreadData<InventoryData>();
            foreach (var item in items)
            {
                var cell = new GameObject("cell").AddComponent<InventoryCellUI>();
                cell.cellId = data.items.Count;
                data.items.Add(item == "" ? null : new ItemEntity { name = item });
                cell.OnUpdate();
                window.cells.Add(cell);
            }
            UIDialogueStack.Focus(window.GetComponent<UIWindow>());
            return window;
        }
    }
}
