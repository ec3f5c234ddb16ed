// Stand-in for the community script ScrollRectEnsureVisible: scrolls its ScrollRect so that an item is centred.
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public void CenterOnItem(RectTransform target)
    {
        ScrollRect scroll = GetComponent<ScrollRect>();
        scroll.content.position += transform.position - target.position;
    }
}
