/*
 * Hat variant of the dress controller. It reads hat prices and bought flags from
 * CustomizationData, spawns the chosen hat's prefab under the player's head, and records a hat as
 * current only once it is bought. Buying deducts money, marks the hat bought, re-applies it,
 * raises Bought and a game-state notice, and then saves.
 */
using VallaTra.Game;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Customization {
    public class CustomizationHatController : CustomizationDressController {
        [SerializeField] private Transform playerHead = null;
        protected override void Awake() {
            base.Awake();
        }
        protected override bool IsBought(int hatNum) {
            return data.hats[hatNum].bought;
        }
        protected override void InstantiateDress(int hatNum) {
            if (instantiatedDress != null) {
                // The hat's material copy goes with it.
                MeshRenderer hatRenderer = instantiatedDress.GetComponentInChildren<MeshRenderer>();
                if (hatRenderer != null) {
                    Destroy(hatRenderer.material);
                }
                Destroy(instantiatedDress);
            }
            // A null entry, or one without a prefab, leaves the head bare because the old hat has
            // already been destroyed above.
            if (data.hats[hatNum] != null && data.hats[hatNum].obj != null) {
                instantiatedDress = Instantiate(data.hats[hatNum].obj, playerHead);
                if (data.hats[hatNum].material != null) {
                    // new Material makes a per-instance copy, so changes to it do not touch the
                    // hat's material asset.
                    instantiatedDress.GetComponentInChildren<MeshRenderer>().material = new Material(data.hats[hatNum].material);
                }
            }
        }

        protected override void SetInitialDress() {
            currentIndexDress = ChangeDress(data.hatCurrentIndex);
        }

        protected override void BuyDress() {
            if (CheckIfPlayerHasMoneyForBuying()) {
                moneyData.Money -= GetDressPrice();
                data.hats[currentIndexDress].bought = true;
                buyDressButton.gameObject.SetActive(false);
                ChangeDress(currentIndexDress);
                Bought?.Invoke();
                GameState.instance.HatBeenBought();
                saveData.Save();
            }
        }

        protected override bool CheckIfPlayerHasMoneyForBuying() => moneyData.Money >= GetDressPrice();

        protected override int GetDressPrice() => data.hats[currentIndexDress].price;

        /// <summary>
        /// Browsing an unbought hat leaves hatCurrentIndex on the last owned hat, which is the
        /// value that gets saved.
        /// </summary>
        protected override void SetDressAsCurrent(int dressNumber, bool dressBought) {
            if (dressBought) {
                data.hatCurrentIndex = dressNumber;
            }
        }

        protected override int GetDressArrayLength() => data.hats.Length;
    }
}
