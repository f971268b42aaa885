/*
 * Menu panel that opens from its buttons or from code. It can close every other panel and record
 * itself for back navigation, opens its companion panels, and raises events when it opens or
 * closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu
{
    public class NavigationElement : MonoBehaviour
    {
        [Tooltip("Навигационный элемент для взаимодействия")]
        [SerializeField]
        protected GameObject element;
    
        [Tooltip("Другие навигационные элементы которые откроются вместе с этим элементом")]
        [SerializeField]
        protected NavigationElement[] otherNavigationElementsToOpen;
        
        [Tooltip("Кнопки, которые откроют навигационный элемент")]
        [SerializeField]
        protected Button[] openButtons;
        
        [Tooltip("Перед открытием элемента, закрыть все остальные элементы")]
        [SerializeField]
        protected bool closeAllOtherWindows;

        public event Action ElementOpened;
        public event Action ElementClosed;
    
        protected virtual void Awake()
        {
            for (int i = 0; i < openButtons.Length; i++)
            {
                openButtons[i].onClick.AddListener(()=> { Open(); });
            }
        }

        public virtual void Open()
        {
            if (closeAllOtherWindows)
            {
                // This also closes the element itself, raising its ElementClosed if it was open,
                // before it is shown again below.
                NavigationController.CloseAllNavigationElements();
                // Only elements that close the others are recorded, so only these can be returned
                // to with the back button.
                NavigationController.SetActiveNavigationElement(this);
            }
            element.SetActive(true);

            // Companions open after this element, and a companion that closes all other panels
            // would close this one again.
            for (int i = 0; i < otherNavigationElementsToOpen.Length; i++)
            {
                otherNavigationElementsToOpen[i].Open();
            }
           
            // Raised after the companions have opened.
            ElementOpened?.Invoke();
        }

        public void Close()
        {
            var isOpened = element.activeInHierarchy;
            element.SetActive(false);
            // Fires only if the panel was visible in the hierarchy, so closing a panel that is
            // already hidden raises nothing.
            if (ElementClosed != null && isOpened)
            {
                ElementClosed();
            }
        }
    }
}
