using VallaTra.Skills;
using VallaTra.Data.Levels;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace VallaTra.Data
{
    /// <summary>
    /// Writes all savable parts to one file in the persistent data folder and reads them back.
    /// The parts are matched by their position in the array, so the order must stay fixed.
    /// </summary>
    public class SaveData
    {
        private const string FILE_NAME = "save.dat";

        private ISavable[] savables = new ISavable[]
        {
            new MoneySaveData(),
            new AchievementSaveData(),
            new CustomizationSaveData(),
            new HomeSaveData(),
            new LevelSaveData(),
            new SkillSaveData(),
            new UpgradeSaveData()
        };

        private string FilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, FILE_NAME);
            }
        }

        /// <summary>
        /// Takes a fresh snapshot of every part and overwrites the whole file.
        /// </summary>
        public void Save()
        {
            for (int i = 0; i < savables.Length; i++)
            {
                savables[i].Save();
            }
            using (FileStream file = File.Create(FilePath))
            {
                new BinaryFormatter().Serialize(file, savables);
            }
        }

        /// <summary>
        /// Without a save file every part gets its defaults; nothing is written until the next
        /// Save.
        /// </summary>
        public void Load()
        {
            if (!File.Exists(FilePath))
            {
                for (int i = 0; i < savables.Length; i++)
                {
                    savables[i].LoadDefault();
                }
                return;
            }
            using (FileStream file = File.OpenRead(FilePath))
            {
                savables = (ISavable[])new BinaryFormatter().Deserialize(file);
            }
            for (int i = 0; i < savables.Length; i++)
            {
                savables[i].Load();
            }
        }
    }
}
