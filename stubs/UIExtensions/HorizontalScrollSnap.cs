// Stand-in for Unity UI Extensions' HorizontalScrollSnap: a paged horizontal scroll whose pages are the
// children of its object; the page it settles on is the selected child, and the frame after a move it
// raises OnSelectionChangeEndEvent, as the widget does when its scroll comes to rest.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable]
        public class SelectionChangeEndEvent : UnityEvent<int> { }

        public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

        int _currentPage;
        bool _moving;

        public int CurrentPage { get { return _currentPage; } }

        public void AddChild(GameObject go)
        {
            go.transform.SetParent(transform, false);
        }

        public void centerPage(int page)
        {
            GoToScreen(page);
        }

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= transform.childCount) return;
            _currentPage = screenIndex;
            _moving = true;
        }

        /// <summary>The next-page arrow.</summary>
        public void NextScreen()
        {
            GoToScreen(_currentPage + 1);
        }

        /// <summary>The previous-page arrow.</summary>
        public void PreviousScreen()
        {
            GoToScreen(_currentPage - 1);
        }

        public GameObject GetChildrenSelected()
        {
            return transform.childCount > _currentPage ? transform.GetChild(_currentPage).gameObject : null;
        }

        void Update()
        {
            if (!_moving) return;
            _moving = false;
            OnSelectionChangeEndEvent.Invoke(_currentPage);
        }
    }
}
