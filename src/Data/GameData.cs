using VallaTra.Data.Achievement;
using VallaTra.Data.Home;
using VallaTra.Data.Levels;
using VallaTra.Menu.Customization;
using VallaTra.Menu.Upgrades;
using VallaTra.Skills;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Data
{
    /// <summary>
    /// Holds the data assets for every scene and the saver. It lives across scene loads and loads
    /// the save once, when it wakes. A second copy brought in by a scene destroys itself.
    /// </summary>
    public class GameData : Singleton<GameData>
    {
        public MoneyData moneyData;
        public AchievementData achievementData;
        public HomeData homeData;
        public LevelData levelData;
        public SkillData skillData;
        public UpgradeData upgradeData;
        public CustomizationData customiztionData;
        public SaveData saveData;

        private void Awake()
        {
            if (Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            saveData = new SaveData();
            saveData.Load();
        }
    }
}
