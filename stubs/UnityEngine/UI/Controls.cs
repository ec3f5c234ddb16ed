// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, ScrollRect; values kept; no pointer events reach them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;

        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
    }

    public class Button : Selectable { }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
