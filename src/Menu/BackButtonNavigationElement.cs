/*
 * Navigation element whose back button is rewired on each open to reopen the element below it on
 * the navigation stack.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu
{
    public class BackButtonNavigationElement : NavigationElement
    {
        [SerializeField] private Button backButton;

        public override void Open()
        {
            base.Open();
            // Clearing first keeps repeated opens from stacking listeners.
            backButton.onClick.RemoveAllListeners();
            backButton.onClick.AddListener(() =>
            {
                NavigationController.BackMenuElement().Open();
            });
        }
    }
}
