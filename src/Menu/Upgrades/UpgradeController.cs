/*
 * Runs the in-game upgrade shop. Opening it pauses game time, builds one UpgradeElement per
 * upgrade entry and scales the panel in with a tween; closing it hides the panel and resumes time.
 * Static members hold the money data, the save data and the Upgraded event, so elements can call
 * Buy, Save and CanPlayerBuyUpgrade without a reference, and other components recompute stats when
 * Upgraded fires. Money changes rebuild the list and flash the balance text, and a rewarded video
 * grants coins scaled by the economy upgrade.
 */
using Vallatra.Ad;
using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Utils;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace VallaTra.Menu.Upgrades
{
    public class UpgradeController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform upgradeRect;
        [SerializeField]
        private GameObject upgradePrefab;
        [SerializeField]
        private Transform container;
        
        private UpgradeData data;
        /// <summary>
        /// These are static so the static helpers can reach them; they are set only once Start has
        /// run.
        /// </summary>
        private static SaveData saveData;
        private static MoneyData moneyData;
        
        /// <summary>
        /// Buy and ForceUpgrade raise this event, and stat components subscribe to it so they can
        /// recompute.
        /// </summary>
        public static Action Upgraded;

        [Header("Open-Close refs")]

        [SerializeField]
        private GameObject upgradeGameobject;
        [SerializeField]
        private Button openButton;
        [SerializeField]
        private Button closeButton;
        
        [Header("Other refs")]
        
        [SerializeField]
        private Text moneyText;
        [SerializeField]
        private RewardVideoButton reward;
        [SerializeField]
        private GameTimeController time;

        Color moneyTextColor;

        private List<GameObject> upgradesElementList;

        void Start()
        {
            openButton.onClick.AddListener(() => {
                upgradeGameobject.SetActive(true);
                FillContainerWithData();
                time.Pause();
                upgradeRect.localScale = Vector3.zero;
                // SetUpdate(true) makes the tween ignore time scale, so it still plays after
                // Pause.
                upgradeRect.DOScale(1, 0.5f).SetUpdate(true);
            });
            
            closeButton.onClick.AddListener(() =>
            {
                upgradeGameobject.SetActive(false);
                time.Resume();
            });

            data = Singleton<GameData>.Instance.upgradeData;
            moneyData = Singleton<GameData>.Instance.moneyData;
            saveData = Singleton<GameData>.Instance.saveData;
            upgradesElementList = new List<GameObject>();

            moneyData.MoneyChanged += FillContainerWithData;

            SetupContainer();
            Upgraded += FillContainerWithData;
            // The original color is read before the first ChangeMoneyText call, which starts a
            // green tween, so the color restored after each flash is never green.
            moneyTextColor = moneyText.color;
            Singleton<GameData>.Instance.moneyData.MoneyChanged += ChangeMoneyText;
            ChangeMoneyText();


            reward.SetReward(delegate {

                // Economy level 3 gives 120 coins. Levels below 1 count as 1, so level 0 still
                // gives 40.
                int multiplier = Singleton<GameData>.Instance.upgradeData.GetUpgradeByName("economyUpgrName").CurrentUpgradeLevel;
                if (multiplier < 1) { 
                    multiplier = 1;
                }
                Singleton<GameData>.Instance.moneyData.Money += 40 * multiplier;
                saveData.Save();
            });
        }

        void ChangeMoneyText() {
            moneyText.text = Singleton<GameData>.Instance.moneyData.Money.ToString();
            // The flash runs only while the text is visible; the number itself is always updated.
            if (moneyText.IsActive())
                moneyText.DOColor(Color.green, 0.4f).OnComplete(() => moneyText.DOColor(moneyTextColor, 0.2f));
        }

        void OnDestroy(){
            moneyData.MoneyChanged -= FillContainerWithData;
            Singleton<GameData>.Instance.moneyData.MoneyChanged -= ChangeMoneyText;
            // Upgraded is static, so the handler is removed here to keep it from outliving this
            // object.
            Upgraded -= FillContainerWithData;
        }

        public void FillContainerWithData()
        {
            // While the shop is closed, money changes and upgrades skip the rebuild, and opening
            // the shop fills the list.
            if (!container.gameObject.activeInHierarchy) return;
            // Old elements are destroyed before new ones are made, so each rebuild leaves exactly
            // one element per upgrade entry.
            for (int i = 0; i < upgradesElementList.Count; i++) {
                Destroy(upgradesElementList[i]);
            }
            upgradesElementList.Clear();
            

            foreach (UpgradeData.UpgradeInfo info in data) {
                GameObject go = Instantiate(upgradePrefab, container, false);
                upgradesElementList.Add(go);
                
                UpgradeElement element = go.GetComponent<UpgradeElement>();
                element.upgradeControllerRef = this;
                element.SetupUpgrade(info);
            }

            int multiplier = Singleton<GameData>.Instance.upgradeData.GetUpgradeByName("economyUpgrName").CurrentUpgradeLevel;
            if (multiplier < 1)
            {
                multiplier = 1;
            }
            // Each fill replaces the reward, with the multiplier read at that moment, so the
            // payout follows the current economy level.
            reward.SetReward(delegate {
                Singleton<GameData>.Instance.moneyData.Money += 40 * multiplier;
                saveData.Save();
            });
        }
        internal static void Buy(int price)
        {
            // The balance comparison is done in CanPlayerBuyUpgrade; this method subtracts the
            // price as given and then notifies listeners.
            moneyData.Money -= price;
            Upgraded?.Invoke();
        }

        public void ForceUpgrade()
        {
            // Makes listeners recompute without any change to money.
            Upgraded?.Invoke();
        }
        internal static void Save()
        {
            saveData.Save();
        }

        private void SetupContainer()
        {
        }

        internal static bool CanPlayerBuyUpgrade(UpgradeData.UpgradeInfo info)
        {
            return moneyData.Money >= info.Price;
        }

        private float CalculateContainerHeight()
        {
            return data.Count * (upgradePrefab.GetComponent<RectTransform>().sizeDelta.y + 30);
        }
    }
}
