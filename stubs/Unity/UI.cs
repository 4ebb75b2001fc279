// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.Advertisements, UnityEngine.SocialPlatforms): the UI components the scripts use, events,
// the pointer-over-UI query and the ad types.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    // Lays its active children out in rows of constraintCount from the top-left corner of its rect,
    // cell centres cellSize + spacing apart; children get the cell size.
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : Behaviour
    {
        public int constraintCount = 2;
        public Vector2 spacing;
        public Vector2 cellSize = new Vector2(100, 100);

        internal void Layout()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            int columns = Math.Max(1, constraintCount), i = 0;
            foreach (Transform child in rt.children.ToArray())
            {
                if (!child.go.activeSelf) continue;
                int col = i % columns, row = i / columns;
                i++;
                child.localPos = new Vector3(r.xMin + cellSize.x / 2 + col * (cellSize.x + spacing.x),
                    r.yMax - cellSize.y / 2 - row * (cellSize.y + spacing.y), child.localPos.z);
                RectTransform cell = child as RectTransform;
                if (cell != null) cell.sizeDelta = cellSize;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        static readonly EventSystem instance = new EventSystem();

        public static EventSystem current { get { return instance; } }

        // Whether the pointer of this frame is over the UI, as Host.SetPointer said.
        public bool IsPointerOverGameObject() { return Input.overUI; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}
