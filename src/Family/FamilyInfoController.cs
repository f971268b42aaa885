/*
 * Runs the family panel: it opens and closes it, builds one FamilyElement row per character from
 * the shared skill data, and carries out or reports the actions those rows request. Opening pauses
 * game time and scales the panel in, and closing resumes time. It also watches every character's
 * level changes, including characters added later, to show a level-up mark that opening the panel
 * clears. Rows call back into Refresh, MakeBaby, ChangeSkinFor and the message methods, and
 * Refresh only rebuilds while the panel is active.
 */
using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Skills;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace VallaTra.Family
{
    public class FamilyInfoController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rectFamily;

        [SerializeField]
        private GUITextFadeOut textMessage;

        [SerializeField]
        private FamilyController familyController;

        [SerializeField]
        private GameObject familyElementPrefab;

        [SerializeField]
        private GameObject familyGameobject;

        [SerializeField]
        private Transform container;

        [SerializeField]
        private Button openButton;

        [SerializeField]
        private Button closeButton;


        [SerializeField]
        private GameTimeController time;

        [Space]
        [SerializeField]
        private FamilyChangeSkinMenu changeSkinMenu;
        [SerializeField]
        private Button closeChangeSkinMenu;

        [SerializeField]
        private GameObject familyChangeSkinObj;

        [Space]
        [SerializeField]
        private GameObject levelUpMark;

        private static SaveData saveData;

        /// <summary>
        /// Set in Start; the Added subscription and OnDestroy both depend on it, so OnDestroy
        /// assumes Start has run.
        /// </summary>
        private VallaTra.Skills.SkillData data;
        private List<GameObject> familyElements;

        /// <summary>
        /// Localization keys; FeedMessage picks one at random.
        /// </summary>
        private string[] feedMessages =
        {
            "feedMessage1",
            "feedMessage2",
            "feedMessage3",
            "feedMessage4",
            "feedMessage5"
        };

        private void Start()
        {
            levelUpMark.SetActive(false);
            // The rows are built after the panel is activated, because FillContainerWithData does
            // nothing while the panel is inactive.
            openButton.onClick.AddListener(delegate {
                levelUpMark.SetActive(false);
                familyGameobject.SetActive(true);
                FillContainerWithData();
                time.Pause();
                textMessage.Reset();
                rectFamily.localScale = Vector3.zero;
                // SetUpdate(true) runs the tween on unscaled time, so the scale-in still plays if
                // the pause sets Unity's time scale to zero.
                rectFamily.DOScale(1f, 0.5f).SetUpdate(true);
            });

            closeButton.onClick.AddListener(delegate
            {
                familyGameobject.SetActive(false);
                time.Resume();
            });
            data = Singleton<GameData>.Instance.skillData;
            saveData = Singleton<GameData>.Instance.saveData;
            familyElements = new List<GameObject>();
            // Hooks characters added later into the level-up mark; the direct call then covers
            // those already present.
            data.characters.Added += ListenLevelUps;
            ListenLevelUps();

            closeChangeSkinMenu.onClick.AddListener(delegate {
                familyChangeSkinObj.SetActive(false);
                // A skin choice changes avatars, so the rows are rebuilt when the skin menu
                // closes.
                FillContainerWithData();
            });
        }

        /// <summary>
        /// Removes every handler Start added, so a destroyed controller gets no further calls.
        /// </summary>
        private void OnDestroy()
        {
            data.characters.Added -= ListenLevelUps;
            foreach (CharacterSkills character in data.characters)
            {
                character.LevelChanged -= ShowLevelUpMark;
            }
        }

        /// <summary>
        /// Every member's level up shows the mark, members who join later too. The handler is
        /// removed first, so a member already listened to is not counted twice.
        /// </summary>
        private void ListenLevelUps()
        {
            foreach (CharacterSkills character in data.characters)
            {
                character.LevelChanged -= ShowLevelUpMark;
                character.LevelChanged += ShowLevelUpMark;
            }
        }

        /// <summary>
        /// The level value is ignored; any level change of any member shows the mark.
        /// </summary>
        private void ShowLevelUpMark(int level)
        {
            levelUpMark.SetActive(true);
        }

        internal void ChangeSkinFor(CharacterSkills character)
        {
            familyChangeSkinObj.SetActive(true);
            changeSkinMenu.OpenFor(character);
        }

        /// <summary>
        /// Guarded on the panel being active in the hierarchy, so Refresh calls from rows or level
        /// changes cost nothing while it is closed, and the next open rebuilds anyway. Old rows are
        /// destroyed and replaced rather than updated, which also drops their button listeners.
        /// </summary>
        public void FillContainerWithData()
        {
            if (!familyGameobject.activeInHierarchy)
            {
                return;
            }
            for (int i = 0; i < familyElements.Count; i++)
            {
                Destroy(familyElements[i]);
            }
            familyElements.Clear();

            foreach (CharacterSkills character in data.characters)
            {
                GameObject go = Instantiate(familyElementPrefab, container, false);
                familyElements.Add(go);
                // Setup subscribes the row to the character's LevelChanged event, and the row's
                // OnDisable undoes this when the row is destroyed.
                go.GetComponent<FamilyElement>().Setup(this, character);
            }
        }

        internal void Refresh()
        {
            FillContainerWithData();
        }

        internal void MakeBaby()
        {
            familyController.MakeBaby();
            GameState.instance.BabyMade();
        }

        internal void ErrorChangingName(CharacterSkills character, string s, string errMessage)
        {
            textMessage.WriteRealtime(errMessage);
        }

        /// <summary>
        /// Picks the message from the same thresholds the row uses: with 0, 1, 2 or 3 babies the
        /// player needs level 3, 6, 10 or 20 for the next one. For example, 2 babies at level 7
        /// give the level-10 message, prefixed with the player's name. Four or more babies, or any
        /// other combination, give the generic message.
        /// </summary>
        internal void ErrorMakingBaby(int childCount, int playerLvl)
        {
            CharacterSkills player = Singleton<GameData>.Instance.skillData.GetPlayerStats();
            string message = string.Empty;
            if(childCount == 0 && playerLvl < 3)
            {
                message = player.Name + " " + Singleton<LocalizationService>.Instance.GetTextByKey("familyMustBeAtLvl3");
            }
            else if(childCount == 1 && playerLvl < 6)
            {
                message = player.Name + " " + Singleton<LocalizationService>.Instance.GetTextByKey("familyMustBeAtLvl6");
            }
            else if(childCount == 2 && playerLvl < 10)
            {
                message = player.Name + " " + Singleton<LocalizationService>.Instance.GetTextByKey("familyMustBeAtLvl10");
            }
            else if(childCount == 3 && playerLvl < 20)
            {
                message = player.Name + " " + Singleton<LocalizationService>.Instance.GetTextByKey("familyMustBeAtLvl20");
            }
            else if(childCount >= 4)
            {
                message = Singleton<LocalizationService>.Instance.GetTextByKey("familyCantHaveChildrenNow");
            }
            else
            {
                message = Singleton<LocalizationService>.Instance.GetTextByKey("familyCantHaveChildrenNow");
            }

            textMessage.WriteRealtime(message);
        }

        internal void FeedMessage(CharacterSkills character)
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to 4.
            textMessage.WriteRealtime(character.Name + ": " + 
                Singleton<LocalizationService>.Instance.GetTextByKey(feedMessages[Random.Range(0, feedMessages.Length)]));
        }
    }
}
