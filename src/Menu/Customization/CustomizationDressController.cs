/*
 * Shared logic for one customization category page. Left and right buttons step an index that
 * wraps around the item array. ChangeDress shows the item, toggles the buy button by bought state,
 * shows the price, enables buying only when affordable, and lets the subclass record the
 * selection. Subclasses supply data access through the abstract methods. While the menu is open,
 * money changes redraw the current item; closing reapplies the initial item.
 */
using VallaTra.Data;
using VallaTra.Utils;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VallaTra.Menu.Customization
{
	public abstract class CustomizationDressController : MonoBehaviour
	{
        [SerializeField]
        protected Button rightButtonChangeDress;
        [SerializeField]
        protected Button leftButtonChangeDress;
        [SerializeField]
        protected Button buyDressButton;
        [SerializeField]
        protected Text dressPriceText;

        protected CustomizationData data;
        protected MoneyData moneyData;
        protected SaveData saveData;

        public Action Bought;

        protected int currentIndexDress;
        public int CurrentDressIndex { 
            get 
            {
                // Any index past the end reads as 0 and any negative one as the last, e.g. with 5
                // items, 7 gives 0 and -1 gives 4.
                var index = currentIndexDress;
                if(index > GetDressArrayLength() - 1)
                {
                    index = 0;
                }
                if(index < 0)
                {
                    index = GetDressArrayLength() - 1;
                }
                return index;
            }
            set 
            {
                currentIndexDress = value;
            }
        }

        protected GameObject instantiatedDress;
        protected bool updateDress;

        protected abstract bool IsBought(int dressNumber);

        protected abstract void InstantiateDress(int dressNumber);

        protected abstract void SetInitialDress();

        protected abstract void BuyDress();

        protected abstract bool CheckIfPlayerHasMoneyForBuying();

        protected abstract int GetDressPrice();

        protected abstract void SetDressAsCurrent(int dressNumber, bool dressBought);

        protected abstract int GetDressArrayLength();

        protected virtual void Awake()
        {
            data = Singleton<GameData>.Instance.customiztionData;
            moneyData = Singleton<GameData>.Instance.moneyData;
            saveData = Singleton<GameData>.Instance.saveData;
            SetChangeDressButtons();
            SetInitialDress();
            moneyData.MoneyChanged += RedrawItems;
            // Cleared after SetInitialDress, so money changes do not redraw until Refresh opens
            // the menu.
            updateDress = false;
        }

        private void RedrawItems()
        {
            if(updateDress)
            ChangeDress(currentIndexDress);
        }

        private void OnDestroy()
        {
            moneyData.MoneyChanged -= RedrawItems;
        }

        private void SetChangeDressButtons()
        {
            // The += and -= change the field before the call; ChangeDress wraps it and the result
            // is stored again. For example, with 3 items at index 2 the right button gives 3,
            // which wraps to 0.
            rightButtonChangeDress.onClick.AddListener(() => { currentIndexDress = ChangeDress(currentIndexDress += 1); });
            leftButtonChangeDress.onClick.AddListener(() => { currentIndexDress = ChangeDress(currentIndexDress -= 1); });
        }

        protected int ChangeDress(int dressNumber)
        {
            // Same wrap as CurrentDressIndex: too large becomes 0 and negative becomes the last
            // index.
            if(dressNumber > GetDressArrayLength() - 1)
            {
                dressNumber = 0;
            }
            if(dressNumber < 0)
            {
                dressNumber = GetDressArrayLength() - 1;
            }
            InstantiateDress(dressNumber);
            bool dressBought = IsBought(dressNumber);
            buyDressButton.gameObject.SetActive(!dressBought);
            // Set before the price and money checks, because subclasses read the price through
            // currentIndexDress.
            currentIndexDress = dressNumber;
            dressPriceText.text = $"{GetDressPrice()}";
            buyDressButton.interactable = CheckIfPlayerHasMoneyForBuying();
            SetDressAsCurrent(dressNumber, dressBought);
            if (!dressBought)
            {
                // Listeners are replaced so a click buys only the item shown now. For bought items
                // the button is hidden instead.
                buyDressButton.onClick.RemoveAllListeners();
                buyDressButton.onClick.AddListener(
                    () =>
                    {
                        BuyDress();
                        Singleton<GameData>.Instance.saveData.Save();
                    });
            }
            return dressNumber;
        }

        internal void Refresh(bool menuOpen)
        {
            // Opening allows money-driven redraws and redraws at once; closing goes back to the
            // stored selection.
            if (menuOpen)
            {
                updateDress = true;
                RedrawItems();
            }
            else
            {
                SetInitialDress();
                updateDress = false;
            }
        }
    }
}
