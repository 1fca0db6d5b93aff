// Stand-in for UGUI, the EventSystem and TextMeshPro (not those packages): the components that
// src/ calls, with only those members; nothing is drawn. See README.md.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Outline : Behaviour
    {
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        // Nothing is drawn, so no graphic is hit: the list stays empty.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value { get; set; }
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
