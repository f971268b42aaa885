/*
 * Armor page of the customization menu, built on the shared dress controller. Bought state, price
 * and the selected index come from data.armor. Showing an entry turns on the spots object and
 * gives the magic renderer a copy of that armor's material, when the entry has one. Buying deducts
 * the price, marks the entry bought, hides the buy button, reapplies the entry so it becomes
 * current, saves and raises Bought.
 */
using UnityEngine;
using UnityEngine.UI;
using MalbersAnimations;
using VallaTra.Data;
using VallaTra.Utils;

namespace VallaTra.Menu.Customization
{
    public class CustomizationArmorController : CustomizationDressController
    {
        [SerializeField]
        private Transform spotsTransform;
        [SerializeField]
        private SkinnedMeshRenderer magicRenderer;

        protected override void Awake()
        {
            // Hidden before base.Awake, whose SetInitialDress may turn it back on for the selected
            // armor.
            spotsTransform.gameObject.SetActive(false);
            base.Awake();
        }

        protected override bool IsBought(int dressNumber)
        {
            return data.armor[dressNumber].bought;
        }

        protected override void InstantiateDress(int dressNumber)
        {
            // Hidden first, so an entry without a material leaves the spots off.
            spotsTransform.gameObject.SetActive(false);
            if (data.armor[dressNumber] != null && data.armor[dressNumber].material != null)
            {
                spotsTransform.gameObject.SetActive(true);
                // A new Material copy each time, so changes here do not touch the shared asset; the
                // previous copy is destroyed.
                if (magicRenderer != null)
                {
                    Destroy(magicRenderer.material);
                    magicRenderer.material = new Material(data.armor[dressNumber].material);
                }
            }
        }

        protected override void SetInitialDress()
        {
            // ChangeDress wraps an out-of-range saved index and returns the index it used, which
            // becomes current.
            currentIndexDress = ChangeDress(data.armorCurrentIndex);
        }

        protected override void BuyDress()
        {
            // The buy button is already made non-interactable when money is short, but the check
            // is repeated before money is taken.
            if (CheckIfPlayerHasMoneyForBuying())
            {
                moneyData.Money -= GetDressPrice();
                data.armor[currentIndexDress].bought = true;
                buyDressButton.gameObject.SetActive(false);
                // Reapplied after bought is set, so SetDressAsCurrent stores it as
                // armorCurrentIndex.
                ChangeDress(currentIndexDress);
                saveData.Save();

                Bought?.Invoke();
            }
        }

        protected override bool CheckIfPlayerHasMoneyForBuying()
        {
            return moneyData.Money >= GetDressPrice();
        }

        protected override int GetDressPrice()
        {
            return data.armor[currentIndexDress].price;
        }

        protected override void SetDressAsCurrent(int dressNumber, bool dressBought)
        {
            // Unbought armor can be previewed without changing the stored selection.
            if (dressBought)
            {
                data.armorCurrentIndex = dressNumber;
            }
        }

        protected override int GetDressArrayLength()
        {
            return data.armor.Length;
        }
    }
}
