using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Menu.FreePrize
{
    /// <summary>
    /// Grants random coins at most once every REWARD_TIME_SECONDS, which is one hour.
    /// </summary>
    public class FreePrizeManager : MonoBehaviour
    {
        [Space]
        public Image imageBackground;
        public Image freePrizeIcon;
        public Text timeRewardText;
        public GameObject rewardObject;
        public Button getRewardButton;
        public Text prizeText;
        public Button closePrizeMenuButton;

        private const int REWARD_TIME_SECONDS = 3600;

        public int minPrize = 20;
        public int maxPrize = 60;
        private DateTime LastReward
        {
            get
            {
                // With nothing saved the last reward counts as one hour ago, so the prize is ready
                // on a first start. The saved value is written and read in the invariant culture,
                // so a change of the device's locale still reads it.
                return DateTime.Parse(
                    PlayerPrefs.GetString("freePrize", DateTime.Now.Subtract(TimeSpan.FromHours(1)).ToString(CultureInfo.InvariantCulture)),
                    CultureInfo.InvariantCulture);
            }

            set
            {
                PlayerPrefs.SetString("freePrize", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void Start()
        {
            getRewardButton.onClick.AddListener(delegate
            {
                ShowPrize();
            });
            closePrizeMenuButton.onClick.AddListener(delegate
            {
                rewardObject.SetActive(false);
            });
            StartCoroutine(StartTimer());
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        private IEnumerator StartTimer()
        {
            WaitForSeconds wfs = new WaitForSeconds(1);
            while (true)
            {
                double secondsPassed = (DateTime.Now - LastReward).TotalSeconds;
                // A last-reward time in the future, for example after the clock was set back,
                // restarts the wait from now.
                if (secondsPassed < 0)
                {
                    LastReward = DateTime.Now;
                }
                else
                {
                    // Clamped so the remaining time never goes negative and the fill never goes
                    // past 1.
                    if (secondsPassed > REWARD_TIME_SECONDS)
                    {
                        secondsPassed = REWARD_TIME_SECONDS;
                    }

                    GameTime remainTime = new GameTime((float)(REWARD_TIME_SECONDS - secondsPassed));
                    string timeText;
                    if (remainTime.Minutes == 0 && remainTime.Seconds == 0)
                    {
                        // No countdown text is shown once the wait is over.
                        timeText = string.Empty;
                    }
                    else
                    {
                        timeText = remainTime.ToString();
                    }

                    SetGUI((float)(secondsPassed / REWARD_TIME_SECONDS), timeText);
                }

                // Checked every second; ready exactly when the full hour has passed.
                getRewardButton.interactable = secondsPassed >= REWARD_TIME_SECONDS;
                yield return wfs;
            }
        }

        private void SetGUI(float part, string textTime)
        {
            imageBackground.fillAmount = part;
            freePrizeIcon.fillAmount = part;
            timeRewardText.text = textTime;
        }

        private void ShowPrize()
        {
            rewardObject.SetActive(true);
            LastReward = DateTime.Now;
            // Off at once, so a second tap before the next timer tick gets no second prize.
            getRewardButton.interactable = false;
            // The integer Range excludes maxPrize, so the prize is 20 to 59 with the default
            // bounds.
            int prize = UnityEngine.Random.Range(minPrize, maxPrize);
            Singleton<GameData>.Instance.moneyData.Money += prize;
            // Saved at once, as the claim time is, so the prize survives a quit.
            Singleton<GameData>.Instance.saveData.Save();
            prizeText.text = prize.ToString();
        }
    }
}
