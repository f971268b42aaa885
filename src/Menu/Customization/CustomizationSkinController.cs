/*
 * Drives the in-game skin shop. The customization button opens the menu and pauses time. The close
 * element saves, hides the menu, resumes time, puts the last owned skin back on the preview and
 * scales the menu panel in from zero. Left and right buttons step through the skin list with
 * wraparound. ChangeSkin textures the preview, shows the price and a buy button for unowned skins,
 * and records only owned skins as current. The hat, mount and armor controllers are refreshed
 * along with the menu, the view is redrawn whenever money changes, and a reward video grants
 * coins.
 */
using VallaTra.Data;
using VallaTra.Game;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.Customization {
    public class CustomizationSkinController : MonoBehaviour {

        [Header("Model Refs")]
        [SerializeField] private RectTransform customizationRect = null;
        [SerializeField] private Camera imageCamera = null;
        [SerializeField] private Animator customizationCharAnimator = null;
        [SerializeField] private Transform playerModelTransform = null;
        [SerializeField] private Button customizationButton = null;
        [SerializeField] private GameObject customizationMenu = null;
        [SerializeField] private Button customizationElement = null;
        [SerializeField] private Button rightButtonChangeSkin = null;
        [SerializeField] private Button leftButtonChangeSkin = null;
        [SerializeField] private Button buySkinButton = null;
        [SerializeField] private Text priceText = null;
        [SerializeField] private GameTimeController gameTime = null;

        [SerializeField] private CustomizationDressController mountDress = null;
        [SerializeField] private CustomizationDressController armorDress = null;
        [SerializeField] private CustomizationDressController hatDress = null;
        [SerializeField] private Vallatra.Ad.RewardVideoButton reward = null;

        [SerializeField] private PlayerCustomization playerCustomization = null;

        private CustomizationData data;
        protected MoneyData moneyData;
        protected SaveData saveData;
        private Material playerSkinMaterial;
        private readonly Quaternion START_ROTATION = Quaternion.Euler(0, 15, 0);

        private int currentIndexSkin;
        private bool rotateModel;

        public Action Bought;
        /// <summary>
        /// Wraps currentIndexSkin into range the same way ChangeSkin does: with 5 skins, 5 maps to
        /// 0 and -1 maps to 4.
        /// </summary>
        public int CurrentDressIndex {
            get {
                int skinNum = currentIndexSkin;
                if (skinNum > data.skins.Length - 1) {
                    skinNum = 0;
                }
                if (skinNum < 0) {
                    skinNum = data.skins.Length - 1;
                }
                return skinNum;
            }
        }
        private void Start() {
            data = Utils.Singleton<GameData>.Instance.customiztionData;
            moneyData = Utils.Singleton<GameData>.Instance.moneyData;
            saveData = Utils.Singleton<GameData>.Instance.saveData;

            customizationElement.onClick.AddListener(() => {
                Utils.Singleton<GameData>.Instance.saveData.Save();
                EnableMenu(false); 
                
                gameTime.Resume();
                // Drops any unowned skin still being previewed and goes back to the saved current
                // skin.
                ChangeSkin(data.skinCurrentIndex);
                customizationRect.localScale = Vector3.zero;
                // SetUpdate(true) lets the tween run on unscaled time; the panel grows from 0 to
                // full size over 0.5 s after a 0.3 s delay.
                customizationRect.DOScale(1, 0.5f).SetUpdate(true).SetDelay(0.3f);

            });
            customizationElement.onClick.AddListener(SaveOnExit);

            customizationButton.onClick.AddListener(() => {
                EnableMenu(true);
                gameTime.Pause();
            });

            // Redrawing on every balance change keeps the buy button's interactable state in step
            // with the money; the handler is removed in OnDestroy.
            moneyData.MoneyChanged += RedrawItems;
            playerSkinMaterial = FindPlayerModelMaterial();

            SetChangeSkinButtons();
            // currentIndexSkin must be set before RedrawItems, which applies it.
            currentIndexSkin = data.skinCurrentIndex;
            RedrawItems();
            // Also applies the saved look to the player through PlayerCustomization and closes the
            // dress previews.
            EnableMenu(false);
            reward.SetReward(()=> {
                int economyLvl = Utils.Singleton<GameData>.Instance.upgradeData.GetUpgradeByName("economyUpgrName").CurrentUpgradeLevel;
                // Level 0 is treated as 1, so the reward is 40 coins at level 0 or 1 and 120 at
                // level 3.
                if(economyLvl < 1) { economyLvl = 1; }
                Utils.Singleton<GameData>.Instance.moneyData.Money += 40 * economyLvl;
            });
        }

        /// <summary>
        /// Opening turns on the preview camera and moves the preview animator to unscaled time so
        /// it runs while paused. Closing reverses this and applies the chosen look to the player
        /// model.
        /// </summary>
        private void EnableMenu(bool enable) {
            customizationMenu.SetActive(enable);
            if (enable) {
                imageCamera.enabled = true;
                hatDress.Refresh(true);
                mountDress.Refresh(true);
                armorDress.Refresh(true);
                customizationCharAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
            else {
                imageCamera.enabled = false;
                playerCustomization.SetCustomization();
                hatDress.Refresh(false);
                mountDress.Refresh(false);
                armorDress.Refresh(false);
                customizationCharAnimator.updateMode = AnimatorUpdateMode.AnimatePhysics;
            }
        }

        private void SaveOnExit() {
            saveData.Save();
        }

        private void RedrawItems() {
            ChangeSkin(currentIndexSkin);
        }

 
        private void OnDestroy() {
            moneyData.MoneyChanged -= RedrawItems;
        }

        /// <summary>
        /// Renderer.materials returns this renderer's own material instances, so preview texture
        /// swaps stay on this model.
        /// </summary>
        private Material FindPlayerModelMaterial() => playerModelTransform.gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];

        private void StopModelRotation() {
            rotateModel = false;
        }

        private void SetChangeSkinButtons() {
            rightButtonChangeSkin.onClick.AddListener(() => {
                // The index is stepped first and ChangeSkin then wraps it: with 4 skins, right
                // from 3 gives 4, which becomes 0.
                currentIndexSkin = ChangeSkin(currentIndexSkin += 1);
            });

            leftButtonChangeSkin.onClick.AddListener(() => {
                currentIndexSkin = ChangeSkin(currentIndexSkin -= 1);
            });
        }

        private int ChangeSkin(int skinNum) {
             // Out-of-range values wrap, so one step past either end lands on the other end.
             if(skinNum > data.skins.Length-1) {
                skinNum = 0;
            } 
            if (skinNum < 0) {
                skinNum = data.skins.Length - 1;
            }
            playerSkinMaterial.SetTexture("_MainTex", data.skins[skinNum].playerSkin);
            bool bought = data.skins[skinNum].bought;
            buySkinButton.gameObject.SetActive(!bought);
            currentIndexSkin = skinNum;
            priceText.text = data.skins[currentIndexSkin].price.ToString();
            buySkinButton.interactable = CheckIfPlayerHasMoneyForBuying();
            // Only an owned skin becomes the saved current one; browsing unowned skins leaves the
            // previous choice in place.
            if (bought) {
                data.skinCurrentIndex = skinNum;

            }
            if (!bought) {
                // Listeners are cleared first so that repeated browsing keeps a single BuySkin
                // handler.
                buySkinButton.onClick.RemoveAllListeners();
                buySkinButton.onClick.AddListener(() => {
                    BuySkin();
                });
            }
            return skinNum;
        }

        private void BuySkin() {
            if (CheckIfPlayerHasMoneyForBuying()) {
                moneyData.Money -= data.skins[currentIndexSkin].price;
                data.skins[currentIndexSkin].bought = true;
                buySkinButton.gameObject.SetActive(false);
                // Re-running ChangeSkin on the now owned skin records it as current before the
                // save.
                ChangeSkin(currentIndexSkin);
                Bought?.Invoke();
                Game.GameState.instance.SkinBeenBought();
                saveData.Save();
            }
        }

        /// <summary>
        /// An equal balance is enough: 100 coins buy a skin priced 100.
        /// </summary>
        private bool CheckIfPlayerHasMoneyForBuying() => moneyData.Money >= data.skins[currentIndexSkin].price;

        private void SetInitialSkin() {
            currentIndexSkin = ChangeSkin(data.skinCurrentIndex); 
        }
    }
}
