/*
 * Drives the achievements panel. Start wires the open and close buttons and subscribes to every
 * achievement's Achieved event. An Achieved event lights the new-achievement marker, shows a
 * localized message and bounces the open button. Opening the panel pauses game time, rebuilds one
 * AchievementInfo row per achievement and scales the panel in; closing it resumes time. OnEnable
 * and OnDisable add and remove the same Achieved handlers. Rows call Refresh after a reward is
 * claimed, and Refresh rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Data.Achievement;
using DG.Tweening;
using UnityEngine.Events;
using VallaTra.Game;

namespace VallaTra.Data.Achievement
{
    public class AchievementController : MonoBehaviour
    {
        [SerializeField] private GUITextFadeOut message;
        [SerializeField] private RectTransform rectAchievement;
        [SerializeField] private GameObject achievementElementPrefab;
        [SerializeField] private GameObject achievementGameobject;
        [SerializeField] private Transform container;
        [SerializeField] private Button openButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private GameTimeController time;
        [SerializeField] private GameObject newAchievementAlarm;
        static private SaveData saveData;
        private AchievementData data;

        private List<GameObject> achievementElements;

        void Start()
        {
            newAchievementAlarm.SetActive(false);
            // The panel is activated before FillContainerWithData, because that method does
            // nothing while the panel is inactive in the hierarchy.
            openButton.onClick.AddListener(() => 
            {
                achievementGameobject.SetActive(true);
                FillContainerWithData();
                time.Pause();
                rectAchievement.localScale = Vector3.zero;
                // The panel grows from zero to full size over 0.5 seconds. SetUpdate(true) runs
                // the tween on unscaled time, so it plays even after time.Pause.
                rectAchievement.DOScale(1f, 0.5f).SetUpdate(true);
                newAchievementAlarm.SetActive(false);
            });

            closeButton.onClick.AddListener(() =>
            {
                achievementGameobject.SetActive(false);
                time.Resume();
            });

            // These come from the GameData singleton, so Start needs GameData.Instance to be set
            // up already.
            data = GameData.Instance.achievementData;
            saveData = GameData.Instance.saveData;

            achievementElements = new List<GameObject>();

            for (int i = 0; i < data.achievements.Length; i++)
            {
                // Each achievement gets one subscription here; OnDisable removes it and OnEnable
                // adds it back.
                data.achievements[i].Achieved += OpenButtonTwining;
            }
        }

        /// <summary>
        /// Called for whichever achievement was reached; the argument is not used, so every
        /// achievement gets the same alert.
        /// </summary>
        private void OpenButtonTwining(Achievement obj)
        {
            RectTransform openButtonRect = openButton.gameObject.GetComponent<RectTransform>();

            newAchievementAlarm.SetActive(true);
            message.Write(LocalizationService.Instance.GetTextByKey("NewAchievementOpened"));

            // Five one-second OutBounce loops toward 1.1 scale, about five seconds in total, on
            // unscaled time. OnComplete puts the button back at scale 1 so it does not stay
            // enlarged.
            TweenParams tweenParams = new TweenParams()
                .SetLoops(5)
                .SetEase(Ease.OutBounce)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    openButtonRect.localScale = Vector3.one;
                });

            // X and Y use separate tweens with the same parameters, so they stay in step.
            openButtonRect.DOScaleX(1.1f, 1f).SetAs(tweenParams);
            openButtonRect.DOScaleY(1.1f, 1f).SetAs(tweenParams);
        } 

        private void OnEnable()
        {
            // Null before Start, which makes the first subscriptions.
            if (data != null)
            {
                for (int i = 0; i < data.achievements.Length; i++)
                {
                    data.achievements[i].Achieved += OpenButtonTwining;
                }
            }
        }

        /// <summary>
        /// Removes exactly the handlers that Start or OnEnable added. This keeps a disabled
        /// controller from reacting to achievements.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < data.achievements.Length; i++)
            {
                data.achievements[i].Achieved -= OpenButtonTwining;
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch each time, so each row shows the achievement's values at
        /// the moment of the call.
        /// </summary>
        public void FillContainerWithData()
        {
            if (!achievementGameobject.activeInHierarchy) return;

            for (int i = 0; i < achievementElements.Count; i++)
            {
                // Old rows are destroyed and the list cleared before new ones are made; otherwise
                // each rebuild would add duplicate rows.
                Destroy(achievementElements[i]);
            }
            achievementElements.Clear();

            foreach (var achiev in data.achievements)
            {
                GameObject element = Instantiate(achievementElementPrefab, container, false);
                achievementElements.Add(element);
                AchievementInfo info = element.GetComponent<AchievementInfo>();
                info.Setup(this, achiev);
            }
        }

        /// <summary>
        /// Called by AchievementInfo after a reward is claimed, so the claimed row is redrawn in
        /// its acquired state.
        /// </summary>
        internal void Refresh()
        {
            FillContainerWithData();
        }
    }

}
