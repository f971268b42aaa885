/*
 * Runs the first-launch character setup. Start does nothing unless CustomizationData.firstLaunch
 * is set. Otherwise, a coroutine pauses game time one frame later, shows the menu, and wires the
 * name field, the two gender buttons and the start button. The typed name is written into the
 * player's skill stats as it changes. Each gender button records the gender, dims the other button
 * and refreshes the player's look. Start succeeds only with a name of two or more characters and a
 * chosen gender; it then resumes time, clears firstLaunch, saves and starts the tutorial. On
 * failure it shows the localized reasons instead.
 */
using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Skills;
using VallaTra.Utils;
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
namespace VallaTra.Menu.Customization {
	public class CustomizationSexAndName : MonoBehaviour {
        [SerializeField] private Camera cameraAvatar = null;
        [SerializeField] private Tutorial tutorial = null;
        [SerializeField] private GameTimeController time = null;
        [SerializeField] private GameObject customizationMenu = null;
        [SerializeField] private InputField input = null;
        [SerializeField] private Button male = null;
        [SerializeField] private Button female = null;
        [SerializeField] private Button startGame = null;
        [SerializeField] private GUITextFadeOut textMessage = null;
        [SerializeField] private Animator playerAnimator = null;
        [SerializeField] private PlayerCustomization playerCust = null;
        private CustomizationData dataCustomization = null;
        private SkillData skillData = null;
        private SkillData.CharacterSkills playerInfo = null;
        private bool sexChosen = false;

        void Start() {
            dataCustomization = Singleton<GameData>.Instance.customiztionData;
            skillData = Singleton<GameData>.Instance.skillData;
            playerInfo = skillData.GetPlayerStats();
            // Later launches skip the whole menu, including the listener wiring below.
            if (dataCustomization.firstLaunch == false) {
                return;
            }
            StartCoroutine(StartMenu());
        }

        private IEnumerator StartMenu() {
            // Continues on the next frame, after every Start from the launch frame has run.
            yield return null;
            // UnscaledTime keeps the preview animator moving while game time is paused; it is set
            // back to AnimatePhysics when the game starts.
            playerAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
            time.Pause();
            input.caretBlinkRate = 0.5f;
            customizationMenu.SetActive(true);
            cameraAvatar.enabled = true;
            sexChosen = false;

            input.characterLimit = 25;
            // Updates the name on every keystroke, so the start button always validates the
            // current text.
            input.onValueChanged.AddListener(delegate (string typedName) {
                playerInfo.Name = typedName;
            });

            male.onClick.AddListener(() => {
                sexChosen = true;
                playerInfo.gender = SkillData.Gender.Male;
                var maleColor = male.gameObject.GetComponent<Image>().color;
                // Only alpha changes: the selected button goes fully opaque and the other drops to
                // 0.5.
                male.gameObject.GetComponent<Image>().color = new Color(maleColor.r, maleColor.g, maleColor.b, 1f);
                var femaleColor = female.gameObject.GetComponent<Image>().color;
                female.gameObject.GetComponent<Image>().color = new Color(femaleColor.r, femaleColor.g, femaleColor.b, 0.5f);
                SetPhenotype(SkillData.Gender.Male);
            });

            female.onClick.AddListener(() => {
                sexChosen = true;
                playerInfo.gender = SkillData.Gender.Female;
                var maleColor = male.gameObject.GetComponent<Image>().color;
                male.gameObject.GetComponent<Image>().color = new Color(maleColor.r, maleColor.g, maleColor.b, 0.5f);
                var femaleColor = female.gameObject.GetComponent<Image>().color;
                female.gameObject.GetComponent<Image>().color = new Color(femaleColor.r, femaleColor.g, femaleColor.b, 1f);
                SetPhenotype(SkillData.Gender.Female);
            });

            startGame.onClick.AddListener(() => {
                string errorMessage = String.Empty;
                bool nameValid = ValidateShortName();
                if (nameValid == false) {
                    errorMessage += Singleton<LocalizationService>.Instance.GetTextByKey("charNameTooShort");
                }
                bool sexValid = ValidateSex();
                if (sexValid == false) {
                    // When both checks fail the message is charNameTooShort followed by
                    // alsoNeedToChooseSex; a missing gender alone gives chooseMaleFemale.
                    if (errorMessage != string.Empty) {
                        errorMessage += Singleton<LocalizationService>.Instance.GetTextByKey("alsoNeedToChooseSex");
                    }
                    else {
                        errorMessage += Singleton<LocalizationService>.Instance.GetTextByKey("chooseMaleFemale");
                    }
                }
                
                if (nameValid == true && sexValid == true) {
                    time.Resume();
                    playerAnimator.updateMode = AnimatorUpdateMode.AnimatePhysics;
                    customizationMenu.SetActive(false);
                    
                    // Cleared before the save call, so once it is stored, Start skips this menu on
                    // later launches.
                    dataCustomization.firstLaunch = false;
                    cameraAvatar.enabled = false;
                    
                    //Сохраняем имя и пол перса
                    Singleton<GameData>.Instance.saveData.Save();
                    tutorial.StartTutorial();
                    
                }
                else {
                    // Nothing else changes on failure, and the menu stays open for another try.
                    textMessage.WriteRealtime(errorMessage);
                }
                
            });
        }

        private void SetPhenotype(SkillData.Gender gender) {
            playerCust.SetCustomization();
        }

        private bool ValidateSex() => sexChosen;

        private bool ValidateShortName() {
            // Needs at least two characters: "A" fails and "Al" passes.
            return playerInfo.Name.Length > 1;
        }
	}
}
