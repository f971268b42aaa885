/*
 * Mount variant of the dress controller. Rather than spawning prefabs, it toggles one fixed
 * skinned mesh under magicTransform and gives it a copy of the chosen mount's material. Entries
 * without a material hide the mesh. Awake hides the mesh until a mount is applied, and a mount
 * becomes the current one only once it is bought.
 */
using UnityEngine;
using UnityEngine.UI;
namespace VallaTra.Menu.Customization {
    public class CustomizationMountController : CustomizationDressController
    {
        [SerializeField] private Transform magicTransform = null;
        [SerializeField] private SkinnedMeshRenderer magicRenderer = null;
        protected override void Awake() {
            base.Awake();
            magicTransform.gameObject.SetActive(false);
        }
        protected override bool IsBought(int dressNumber) {
            return data.mount[dressNumber].bought;
        }

        protected override void InstantiateDress(int dressNumber) {
            // Hidden first, so a null entry or one with no material leaves nothing visible.
            magicTransform.gameObject.SetActive(false);
            if (data.mount[dressNumber] != null && data.mount[dressNumber].material != null) {
                magicTransform.gameObject.SetActive(true);
                if (magicRenderer != null) {
                    magicRenderer.material = new Material(data.mount[dressNumber].material);
                }
            }
        }

        protected override void SetInitialDress() {
            currentIndexDress = ChangeDress(data.mountCurrentIndex);
        }


        protected override void BuyDress() {
            if (CheckIfPlayerHasMoneyForBuying()) {
                moneyData.Money -= GetDressPrice();
                data.mount[currentIndexDress].bought = true;
                buyDressButton.gameObject.SetActive(false);
                ChangeDress(currentIndexDress);
                // Here the save runs before Bought is raised, and no game-state notice is sent for
                // mounts.
                saveData.Save();
                Bought?.Invoke();
            }
        }

        protected override bool CheckIfPlayerHasMoneyForBuying() => moneyData.Money >= GetDressPrice();

        protected override int GetDressPrice() => data.mount[currentIndexDress].price;

        protected override void SetDressAsCurrent(int dressNumber, bool dressBought) {
            if (dressBought) {
                data.mountCurrentIndex = dressNumber;
            }
        }

        protected override int GetDressArrayLength() => data.mount.Length;
    }
}
