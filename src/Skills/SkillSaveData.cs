/*
 * Moves the character list between GameData's SkillData and a serializable list for saving. Load
 * and LoadDefault replace SkillData's list with a new ObservableList, filled either from the saved
 * entries or with a single male Player. Save rebuilds the saved list from copies.
 */
using VallaTra.Data;
using VallaTra.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Skills
{
    [System.Serializable]
    public class SkillSaveData : ISavable
    {
        public List<SkillData.CharacterSkills> characters;

        public SkillData Data {
            get => Singleton<GameData>.Instance.skillData;
        }

        public void Load()
        {
            Data.characters = new ObservableList<SkillData.CharacterSkills>();
            Data.characters.AddRange(characters);
        }

        public void LoadDefault()
        {
            Data.characters = new ObservableList<SkillData.CharacterSkills>();
            Data.characters.Add(new SkillData.CharacterSkills("Player", SkillData.CharType.Player, SkillData.Gender.Male));
        }

        public void Save()
        {
            characters = new List<SkillData.CharacterSkills>();
            for (int i = 0; i < Data.characters.Count; i++)
            {
                // The copies keep the save snapshot fixed while the live characters go on
                // changing.
                characters.Add(new SkillData.CharacterSkills(Data.characters[i]));
            }
        }
    }
}
