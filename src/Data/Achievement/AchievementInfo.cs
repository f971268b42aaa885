/*
 * One row of the achievements list. Setup fills it from an Achievement: a progress text for open
 * ones, a check mark for reached ones, and a claim button with the reward for reached but
 * unclaimed ones. Claiming adds the reward to money, marks the achievement acquired, saves, then
 * bounces the button and asks the controller to rebuild the list.
 */
using VallaTra.Data.Achievement;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Achievement
{
    public class AchievementInfo : MonoBehaviour
    {
        [SerializeField] private Image avatar;
        [SerializeField] private Text achiveName;
        [SerializeField] private Text description;
        [SerializeField] private Text currentValuesText;
        [SerializeField] private GameObject checkMark;
        [SerializeField] private Button achieveButton;
        [SerializeField] private Image buttonImage;
        [SerializeField] private Color buttonColorWhenNotAcquiredAchieve;
        [SerializeField] private GameObject rewardGO;
        [SerializeField] private Text rewardText;

        private AchievementController controller;

        public void Setup(AchievementController controller, Achievement achieve)
        {
            this.controller = controller;
            avatar.overrideSprite = achieve.sprite;
            avatar.preserveAspect = true;
            achiveName.text = LocalizationService.Instance.GetTextByKey(achieve.achievementName);
            description.text = LocalizationService.Instance.GetTextByKey(achieve.description);
            rewardGO.SetActive(false);
            // A row counts as done if the value meets the need or the reward was already taken. A
            // loaded acquired flag alone is enough to show the check mark.
            if (achieve.achievementVal >= achieve.needAchievementVal || achieve.acquired)
            {
                currentValuesText.gameObject.SetActive(false);
                checkMark.SetActive(true);
                // Reached but not yet claimed: this is the only case that shows the reward and
                // makes the button do anything.
                if (!achieve.acquired)
                {
                    buttonImage.color = buttonColorWhenNotAcquiredAchieve;
                    rewardText.text = achieve.reward.ToString();
                    rewardGO.SetActive(true);
                    // The reward is added straight to the money total. The achievement is marked
                    // acquired before the save, so the saved state holds the claim.
                    achieveButton.onClick.AddListener(() =>
                    {
                        GameData.Instance.moneyData.Money += achieve.reward;
                        achieve.acquired = true;
                        // All listeners are removed right away, so a second click during the
                        // bounce cannot pay the reward twice.
                        achieveButton.onClick.RemoveAllListeners();
                        GameData.Instance.saveData.Save();
                        Twining(achieveButton.gameObject.GetComponent<RectTransform>());
                    });
                }
            }
            else
            {
                // Shows progress as value/need, for example "3/10".
                currentValuesText.text = achieve.achievementVal + "/" + achieve.needAchievementVal;
                checkMark.SetActive(false);
            }
        }

        /// <summary>
        /// Bounces the button twice and then has the controller rebuild the list. The rebuild
        /// destroys this row and makes a new one that shows the acquired state.
        /// </summary>
        private void Twining(RectTransform scaleObj)
        {
            scaleObj.gameObject.SetActive(true);

            // SetUpdate(true) lets the bounce play on unscaled time, while the panel has the game
            // paused.
            TweenParams tweenParams = new TweenParams()
                .SetLoops(2)
                .SetEase(Ease.OutBounce)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    scaleObj.localScale = Vector3.one;
                    controller.Refresh();
                });

            scaleObj.DOScaleX(1.1f, 1f).SetAs(tweenParams);
            scaleObj.DOScaleY(1.1f, 1f).SetAs(tweenParams);
        }
    }
}
