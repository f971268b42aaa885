using VallaTra.Menu.Upgrades;
using VallaTra.Utils;
using System;

namespace VallaTra.Data
{
    /// <summary>
    /// Saves the level of each upgrade by its position in UpgradeData, so the upgrade order must
    /// stay fixed.
    /// </summary>
    [Serializable]
    public class UpgradeSaveData : ISavable
    {
        private int[] upgradeLevels;

        public UpgradeData Data => Singleton<GameData>.Instance.upgradeData;

        public void Load()
        {
            for (int i = 0; i < Data.Count; i++)
            {
                // Upgrades added after the save was written start at level 0.
                Data.upgrades[i].CurrentUpgradeLevel = i < upgradeLevels.Length ? upgradeLevels[i] : 0;
            }
        }

        public void LoadDefault()
        {
            foreach (UpgradeData.UpgradeInfo info in Data)
            {
                info.CurrentUpgradeLevel = 0;
            }
        }

        public void Save()
        {
            upgradeLevels = new int[Data.Count];
            for (int i = 0; i < Data.Count; i++)
            {
                upgradeLevels[i] = Data.upgrades[i].CurrentUpgradeLevel;
            }
        }
    }
}
