/*
 * Holds static state for menu navigation: the elements found in Awake, used to close them all, and
 * a stack of opened elements, used for going back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Menu
{
    public class NavigationController : MonoBehaviour
    {
        [SerializeField] private NavigationElement startElement;
        private static NavigationElement[] allNavigationElements;
        private static Stack<NavigationElement> elementCallStack;
        private void Awake()
        {
            // Only active objects are found, so elements that are inactive at this point are not
            // closed by CloseAllNavigationElements.
            allNavigationElements = FindObjectsOfType<NavigationElement>();
            elementCallStack = new Stack<NavigationElement>();
            // Opened only after the stack exists, because Open may push onto it.
            startElement.Open();
        }

        public static void CloseAllNavigationElements()
        {
            if (allNavigationElements != null)
            {
                for (var i = 0; i < allNavigationElements.Length; i++)
                {
                    allNavigationElements[i].Close();
                }
            }
        }

        public static void SetActiveNavigationElement(NavigationElement navigationElement)
        {
            elementCallStack.Push(navigationElement);
        }
        
        /// <summary>
        /// Pops the current element and returns the one below it without removing it. The stack
        /// needs two entries, since Peek on an empty stack throws.
        /// </summary>
        public static NavigationElement BackMenuElement()
        {
            elementCallStack.Pop();
            return elementCallStack.Peek();
        }

    }
}
