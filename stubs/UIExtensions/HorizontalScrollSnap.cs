// Stand-in for Unity UI Extensions' HorizontalScrollSnap: a paged horizontal scroll over the children of its content.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public void AddChild(GameObject go)
        {
        }

        public void centerPage(int page)
        {
        }

        public GameObject GetChildrenSelected()
        {
            return null;
        }
    }
}
