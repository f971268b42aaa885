using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Upgrades
{
    /// <summary>
    /// One row of the upgrade shop: name, level and price of an upgrade, and a buy button that is
    /// enabled only when the player has enough money.
    /// </summary>
    public class UpgradeElement : MonoBehaviour
    {
        [HideInInspector]
        public UpgradeController upgradeControllerRef;

        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text levelText;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private Button buyButton;

        public void SetupUpgrade(UpgradeData.UpgradeInfo info)
        {
            nameText.text = Singleton<LocalizationService>.Instance.GetTextByKey(info.name);
            levelText.text = info.CurrentUpgradeLevel.ToString();
            priceText.text = info.Price.ToString();
            buyButton.interactable = UpgradeController.CanPlayerBuyUpgrade(info);
            buyButton.onClick.AddListener(delegate
            {
                // The level is raised before Buy, because Buy raises Upgraded and its listeners
                // read the new level. The price is the one shown on the row.
                int price = info.Price;
                info.CurrentUpgradeLevel++;
                UpgradeController.Buy(price);
                UpgradeController.Save();
            });
        }
    }
}
