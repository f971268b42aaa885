using VallaTra.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatra.Ad
{
    /// <summary>
    /// A button that plays a rewarded video and runs the reward set by SetReward only when the
    /// video was watched to the end.
    /// </summary>
    public class RewardVideoButton : MonoBehaviour
    {
        private Action reward;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(delegate
            {
                Singleton<HeyzapAd>.Instance.ShowRewardedVideo(delegate (bool watched)
                {
                    if (watched)
                    {
                        reward?.Invoke();
                    }
                });
            });
        }

        /// <summary>
        /// Replaces the reward; the last one set is the one paid.
        /// </summary>
        public void SetReward(Action reward)
        {
            this.reward = reward;
        }
    }
}
