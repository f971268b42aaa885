/*
 * Runs the home's improvement shop and its one-time tutorial. Zones call ShowImprovement and
 * HideImprovement as the player walks in and out. An unbought item fills the shared buy panel,
 * while a bought one only shows its bonus through the fade-out message. A purchase spends money,
 * marks the shared HomeData entry bought, swaps the zone's visuals, recalculates player stats and
 * saves.
 */
using VallaTra.Game;
using VallaTra.Menu.Upgrades;
using VallaTra.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Home
{
    public class ImprovementController : MonoBehaviour
    {
        public Button buyButton;
        public Text improvementNameText;
        public Text improvementStatsText;
        public Text improvementPriceText;
        public GUITextFadeOut message;


        [Header("Tutorial Home")]
        public GameObject homeTutorMessage;
        public Text homeTutorText;
        public Button closeTutorButton;
        /// <summary>
        /// True while the tutorial cannot be closed yet; it is cleared 1.5 seconds after Start,
        /// half a second after the message appears.
        /// </summary>
        bool blockTutor;

        private void Start()
        {
            buyButton.gameObject.SetActive(false);
            // The tutorial shows until its close button is accepted once, because closing sets
            // this flag and saves it.
            if (Singleton<GameData>.Instance.homeData.homeTutorialFinished == false)
            {
                blockTutor = true;
                StartCoroutine(ShowTutorMessage());
                StartCoroutine(UnblockTutorClose());
            }
        }

        private IEnumerator UnblockTutorClose()
        {
            yield return new WaitForSeconds(1.5f);
            blockTutor = false;
        }

        private IEnumerator ShowTutorMessage()
        {
            yield return new WaitForSeconds(1f);
            homeTutorMessage.SetActive(true);
            homeTutorText.text = Singleton<LocalizationService>.Instance.GetTextByKey("tutHomeTutor");
            closeTutorButton.onClick.AddListener(() =>
            {
                // Clicks in the first half second after the message appears are ignored and leave
                // the message up.
                if (blockTutor == true) return;
                Singleton<GameData>.Instance.homeData.homeTutorialFinished = true;
                homeTutorMessage.SetActive(false);
                Singleton<GameData>.Instance.saveData.Save();
            });
        }

        internal void ShowImprovement(HomeData.Improvement improvement, ImprovementObject improvementObj)
        {
            // A zone whose name matches no improvement offers nothing.
            if (improvement == null)
            {
                return;
            }
            if(improvement.bought == false)
            {
                BuyLogic(improvement, improvementObj);
            }
            else
            {
                // Shows the localized name and bonus: a Speed +5 item reads as "name (Speed +5)",
                // with both words localized.
                message.Write(Singleton<LocalizationService>.Instance.GetTextByKey(improvement.name) + " (" + Singleton<LocalizationService>.Instance.GetTextByKey(
                    improvement.type.ToString()) + " +" + improvement.improveValue.ToString() + ")");
            }
        }

        private void BuyLogic(HomeData.Improvement improvement, ImprovementObject improvementObj)
        {

            buyButton.gameObject.SetActive(true);
            improvementNameText.text = Singleton<LocalizationService>.Instance.GetTextByKey("Buy") + " " + Singleton<LocalizationService>.Instance.GetTextByKey(improvement.name);
            improvementStatsText.text = Singleton<LocalizationService>.Instance.GetTextByKey(improvement.type.ToString()) + " +" + improvement.improveValue;
            improvementPriceText.text = improvement.price.ToString();


            // Every zone uses the same button, so the old listeners are dropped first; otherwise
            // one click would also buy every zone visited before.
            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() =>
            {
                // A price equal to the balance is accepted: with 100 money, a 100-price item
                // leaves 0.
                if (improvement.price <= Singleton<GameData>.Instance.moneyData.Money)
                {
                    Singleton<GameData>.Instance.moneyData.Money -= improvement.price;
                    improvement.bought = true;
                    improvementObj.Bought();
                    // This runs after bought is set, so a stat calculation that reads HomeData
                    // includes the new item.
                    GameState.instance.player.transform.GetComponent<PlayerUpgrades>().CalculatePlayerStats();
                    buyButton.gameObject.SetActive(false);
                    GameState.instance.ImprovementBought();
                    // The save comes after every change above.
                    Singleton<GameData>.Instance.saveData.Save();
                }
                else
                {
                    message.Write(Singleton<LocalizationService>.Instance.GetTextByKey("NoMoneyToBuyImprovement") + " " + Singleton<LocalizationService>.Instance.GetTextByKey(improvement.name));
                }
            });
        }

        /// <summary>
        /// The argument is not used; leaving any zone hides the shared button.
        /// </summary>
        internal void HideImprovement(HomeData.Improvement improvement)
        {
            buyButton.gameObject.SetActive(false);
        }
    }
}
