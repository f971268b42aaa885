/*
 * Fills one row of the family panel from a character's skill record and wires its buttons to act
 * on that record. Setup writes the name, avatar, gender marker, skill points and level/XP into the
 * UI, then adds click listeners for renaming, feeding, spending skill points, making a baby and
 * changing skin. Most actions change the shared game data, save it and ask the owning controller
 * to Refresh, which rebuilds every row while the panel is open. Each row instance therefore gets
 * its listeners once and is then replaced rather than reused. The row also follows its character's
 * LevelChanged event, and unsubscribes when disabled.
 */
using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Menu.Customization;
using VallaTra.Skills;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Family
{
    public class FamilyElement : MonoBehaviour
    {
        public InputField nameInput;

        public RawImage avatar;

        public GameObject maleGameObject;

        public GameObject femaleGameObject;

        [Space]
        public Text nameText;

        public Text availableSkillPtsText;

        public Text attackSkillPtsText;
        public Text energySkillPtsText;

        public Text lifeSkillPtsText;

        public Text currentLevelText;

        public Text xpToGetNextLvlText;

        [Space]
        public Button makeBabyBtn;

        [Space]
        public Button feedBtn;

        [Space]
        public Button addAttackSkillBtn;

        [Space]
        public Button addEnergySkillBtn;

        [Space]
        public Button addLifeSkillBtn;
        [Space]
        public Button changeSkinBtn;

        [Space]
        public Texture2D cosortAvatar;
        [Space]
        public Texture2D babyAvatar;

        /// <summary>
        /// The record this row edits; every listener below closes over it, and OnDisable needs it
        /// to unsubscribe.
        /// </summary>
        private CharacterSkills character;

        private VallaTra.Family.FamilyInfoController controller;

        /// <summary>
        /// Called by the controller right after the row is instantiated. Every Set method reads the
        /// record passed here, and the LevelChanged subscription at the end is the one OnDisable
        /// removes, so OnDisable assumes Setup has run.
        /// </summary>
        public void Setup(VallaTra.Family.FamilyInfoController controller, CharacterSkills character)
        {
            this.controller = controller;
            this.character = character;

            SetName(character.Name);
            SetAvatar(character);
            SetGender(character.gender);

            SetSkills(character);
            SetXpStats(character);

            SetMakingBaby(character);
            SetSkin(character);
            // Any level change of this character rebuilds the whole panel through Resetup.
            character.LevelChanged += Resetup;
        }

        private void SetSkin(CharacterSkills character)
        {
            // The player's avatar comes from PlayerCustomization rather than the skin list, so the
            // skin button is hidden for the player only.
            if(character.charType == CharType.Player)
            {
                changeSkinBtn.gameObject.SetActive(false);
            }
            else
            {
                changeSkinBtn.onClick.AddListener(delegate
                {
                    controller.ChangeSkinFor(character);
                });
            }
        }

        /// <summary>
        /// Pairs with the subscription in Setup; destroying a row disables it first, so old rows
        /// stop reacting once the panel is rebuilt.
        /// </summary>
        private void OnDisable()
        {
            character.LevelChanged -= Resetup;
        }

        /// <summary>
        /// Only a consort's row offers the button. The tests are level thresholds for the player by
        /// number of existing babies: first baby from level 3, second from 6, third from 10, fourth
        /// from 20. For example, 1 baby at player level 6 fails the first test (1 &lt; 1 is false)
        /// and passes the second; 0 babies at level 2 fail every test, so the button only reports
        /// the reason.
        /// </summary>
        private void SetMakingBaby(CharacterSkills character)
        {
            if(character.charType == CharType.Consort)
            {
                int childCount = Singleton<GameData>.Instance.skillData.GetCharsOfType(CharType.Baby).Count;
                int playerLvl = Singleton<GameData>.Instance.skillData.GetPlayerStats().Level;
                bool success = false;
                if(childCount < 1 && playerLvl > 2)
                {
                    success = true;
                }
                else if (childCount < 2 && playerLvl > 5)
                {
                    success = true;
                }
                else if(childCount < 3 && playerLvl > 9)
                {
                    success = true;
                }
                else if(childCount < 4 && playerLvl > 19)
                {
                    success = true;
                }
                else
                {
                    success = false;
                }
                // Hides the button only above four babies; with exactly four it stays visible and,
                // since no test above accepts four, gets the error listener.
                if(childCount > 4)
                {
                    makeBabyBtn.gameObject.SetActive(false);
                }
                // The outcome is fixed when the row is set up; the rebuild after a baby is made
                // recomputes the counts.
                if (success)
                {
                    makeBabyBtn.onClick.AddListener(delegate {
                        controller.MakeBaby();
                        // Resetup ignores its argument, so the 0 has no effect.
                        Resetup(0);
                    });
                }
                else
                {
                    makeBabyBtn.onClick.AddListener(delegate
                    {
                        controller.ErrorMakingBaby(childCount, playerLvl);
                    });
                }
            }
            else
            {
                makeBabyBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The button's interactable state is set only here; the rebuild after each feeding
        /// re-evaluates it, so spending the last food disables the button in the new row.
        /// </summary>
        private void SetXpStats(CharacterSkills character)
        {
            currentLevelText.text = character.Level.ToString();
            xpToGetNextLvlText.text = character.CurrentXp + "/" + character.NeedXpForLevelUp;
            feedBtn.interactable = Singleton<GameData>.Instance.moneyData.Food > 0;

            // Feeding the player heals 10 and gives 2 XP; any other member gets 10 XP. One food is
            // spent either way.
            feedBtn.onClick.AddListener(delegate
            {
                if (character.charType == CharType.Player)
                {
                    GameState.instance.player.Health += 10f;
                    character.AddXp(2);
                }
                else
                {
                    character.AddXp(10);
                }

                Singleton<GameData>.Instance.moneyData.Food -= 1;
                // The rebuild destroys this row, but Unity defers Destroy to the end of the frame,
                // so the rest of this listener still runs with the captured character.
                Resetup(character.Level);

                // Checked after the XP is added: any feeding that leaves a baby at exactly level 3
                // calls BabyGrowsUp.
                if(character.Level == 3 && character.charType == CharType.Baby)
                {
                    GameState.instance.BabyGrowsUp();
                }
                controller.FeedMessage(character);
                // Saved last, after the food, the XP and any growth are applied.
                Singleton<GameData>.Instance.saveData.Save();
            });
        }

        /// <summary>
        /// Matches the LevelChanged handler signature; the level is not used, and each call just
        /// rebuilds the panel.
        /// </summary>
        private void Resetup(int level)
        {
            controller.Refresh();
        }

        /// <summary>
        /// The three add buttons are enabled only while points remain. Each click spends one point,
        /// rebuilds, saves and makes the scene's UpgradeController apply upgrades at once. With
        /// zero points no listeners are attached.
        /// </summary>
        private void SetSkills(CharacterSkills character)
        {
            availableSkillPtsText.text = character.SkillPointsAvailable.ToString();
            attackSkillPtsText.text = character.AttackSkillPoints.ToString();
            energySkillPtsText.text = character.EnergySkillPoints.ToString();
            lifeSkillPtsText.text = character.LifeSkillPoints.ToString();
            bool canUp = character.SkillPointsAvailable > 0;
            addAttackSkillBtn.interactable = canUp;
            addLifeSkillBtn.interactable = canUp;
            addEnergySkillBtn.interactable = canUp;

            if (canUp)
            {
                addEnergySkillBtn.onClick.AddListener(delegate
                {
                    character.AddSkillPoint(Skill.Energy);
                    controller.Refresh();
                    Singleton<GameData>.Instance.saveData.Save();
                    // Looks the UpgradeController up in the scene on every click.
                    FindObjectOfType<VallaTra.Menu.Upgrades.UpgradeController>().ForceUpgrade();
                });

                addLifeSkillBtn.onClick.AddListener(delegate
                {
                    character.AddSkillPoint(Skill.Life);
                    controller.Refresh();
                    Singleton<GameData>.Instance.saveData.Save();
                    FindObjectOfType<VallaTra.Menu.Upgrades.UpgradeController>().ForceUpgrade();
                });

                addAttackSkillBtn.onClick.AddListener(delegate
                {
                    character.AddSkillPoint(Skill.Attack);
                    controller.Refresh();
                    Singleton<GameData>.Instance.saveData.Save();
                    FindObjectOfType<VallaTra.Menu.Upgrades.UpgradeController>().ForceUpgrade();
                });
            }
        }

        /// <summary>
        /// Exactly one marker is shown for Male or Female; any other value hides both.
        /// </summary>
        private void SetGender(Gender gender)
        {
            maleGameObject.SetActive(gender == Gender.Male);
            femaleGameObject.SetActive(gender == Gender.Female);
        }

        /// <summary>
        /// The player's picture is the live texture from the scene's PlayerCustomization. Other
        /// members index the shared skin list by avatarNum and take the texture of the sprite for
        /// their gender.
        /// </summary>
        private void SetAvatar(CharacterSkills character)
        {
            if (character.charType == CharType.Player)
            {
                avatar.texture = FindObjectOfType<PlayerCustomization>().playerTexture;
            }
            else
            {
                if (character.gender == Gender.Male)
                {
                    avatar.texture = Singleton<GameData>.Instance.
                    customiztionData.skins[character.avatarNum].skinSpriteMale.texture;
                }
                else
                {
                    avatar.texture = Singleton<GameData>.Instance.
                    customiztionData.skins[character.avatarNum].skinSpriteFemale.texture;
                }
            }
        }

        private void SetName(string name)
        {
            nameInput.text = name;

            // Validation runs when editing ends. Both checks always run, so both errors can appear
            // together, the length message first.
            nameInput.onEndEdit.AddListener(delegate (string s) {
                bool nameCorrectLength = ValidateNameLength(s);
                bool nameIsCorrect = ValidateIdenticalNames(s);
                string errString = string.Empty;
                if (!nameCorrectLength)
                {
                    errString += Singleton<LocalizationService>.Instance.GetTextByKey("charNameTooShort");
                }

                if (!nameIsCorrect)
                {
                    errString += Singleton<LocalizationService>.Instance.GetTextByKey("charIdenticalName");
                }

                if (nameCorrectLength && nameIsCorrect)
                {
                    character.Name = s;
                    // Shows the newly accepted name.
                    nameText.text = s;
                    Singleton<GameData>.Instance.saveData.Save();
                }
                else
                {
                    // Puts the previous name back in the field, so a rejected entry does not stay
                    // visible.
                    nameInput.text = character.Name;
                    controller.ErrorChangingName(character, s, errString);
                }
            });
        }

        /// <summary>
        /// Passes when no character has the name, or when the only match is this same character, so
        /// confirming an unchanged name is accepted. Renaming to another member's exact name gives
        /// one match that is not this character and fails; the string comparison is case-sensitive.
        /// </summary>
        private bool ValidateIdenticalNames(string s)
        {
            List<CharacterSkills> matches = Singleton<GameData>.Instance.skillData.characters.FindAll(c => c.Name == s);
            return matches.Count < 1 || (matches.Count == 1 && matches.First() == character);
        }

        /// <summary>
        /// Needs at least two characters: "A" fails and "Al" passes. Spaces count toward the
        /// length.
        /// </summary>
        private bool ValidateNameLength(string s)
        {
            return s.Length > 1;
        }
    }
}
