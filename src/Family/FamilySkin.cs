/*
 * Drives one tile of the skin menu for a family member. It shows the skin's sprite for the
 * member's gender, and either lets the member wear the skin if it is bought or buys it with money.
 * Both actions set the member's avatarNum to this tile's index, notify the FamilyChangeSkinMenu,
 * save, and reopen the menu for the same member.
 */
using VallaTra.Data;
using VallaTra.Menu.Customization;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Family
{
    public class FamilySkin : MonoBehaviour
    {
        public Image tick;
        public Image avatar;
        public Button currentSkinBtn;
        public Button buySkinBtn;
        public Text priceText;

        private CharacterSkills character;
        private int thisSkinNum;
        private FamilyChangeSkinMenu familyChangeSkinMenu;
        private Skin skin;

        /// <summary>
        /// thisSkinNum must be the index of thisSkin in the shared skin list, because selection and
        /// purchase write it to avatarNum and BuyDress marks skins[thisSkinNum] as bought.
        /// </summary>
        internal void Setup(int thisSkinNum, CharacterSkills character, FamilyChangeSkinMenu familyChangeSkinMenu, Skin thisSkin, Skin currentSkin)
        {
            this.skin = thisSkin;
            this.character = character;
            this.thisSkinNum = thisSkinNum;
            this.familyChangeSkinMenu = familyChangeSkinMenu;

            if (character.gender == Gender.Male)
            {
                avatar.overrideSprite = skin.skinSpriteMale;
            }
            else
            {
                avatar.overrideSprite = skin.skinSpriteFemale;
            }

            // Cleared first; only the current skin's tile, or one just clicked, shows the tick.
            tick.enabled = false;

            if (thisSkin.babyBought)
            {
                buySkinBtn.gameObject.SetActive(false);
                if (thisSkin == currentSkin)
                {
                    tick.enabled = true;
                }
                else
                {
                    currentSkinBtn.onClick.AddListener(delegate
                    {
                        tick.enabled = true;
                        character.avatarNum = thisSkinNum;
                        familyChangeSkinMenu.ChangedSkin(character);
                        Singleton<GameData>.Instance.saveData.Save();
                        familyChangeSkinMenu.OpenFor(character);
                    });
                }
            }
            else
            {
                priceText.text = skin.price.ToString();
                // Interactability is fixed at setup; BuyDress checks the money again before
                // spending it.
                buySkinBtn.interactable = CheckIfPlayerHasMoneyForBuying();
                buySkinBtn.onClick.AddListener(delegate
                {
                    BuyDress();
                    familyChangeSkinMenu.OpenFor(character);
                    familyChangeSkinMenu.ChangedSkin(character);
                    Singleton<GameData>.Instance.saveData.Save();
                });
            }
        }

        /// <summary>
        /// Does nothing when money is short. Otherwise it deducts the price (100 money and a price
        /// of 40 leaves 60), marks the shared entry bought and dresses the member in it.
        /// </summary>
        protected void BuyDress()
        {
            if (CheckIfPlayerHasMoneyForBuying())
            {
                Singleton<GameData>.Instance.moneyData.
                    Money -= GetDressPrice();
                Singleton<GameData>.Instance.customiztionData.skins[thisSkinNum].babyBought = true;
                buySkinBtn.gameObject.SetActive(false);
                character.avatarNum = thisSkinNum;
            }
        }

        protected bool CheckIfPlayerHasMoneyForBuying()
        {
            return Singleton<GameData>.Instance.moneyData.Money >= GetDressPrice();
        }

        protected int GetDressPrice()
        {
            return skin.price;
        }
    }
}
