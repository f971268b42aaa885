using VallaTra.Data;
using VallaTra.Game;
using VallaTra.Skills;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using System.Linq;
using UnityEngine;

namespace VallaTra.Family
{
    /// <summary>
    /// Adds family members: a baby made from the family panel, and the wild mate that joins as the
    /// consort when the player reaches it. Sits on a trigger that moves with the player.
    /// </summary>
    public class FamilyController : MonoBehaviour
    {
        [SerializeField]
        private FamilySpawner familySpawner;

        [SerializeField]
        private string consortName = "Consort";

        [SerializeField]
        private string babyName = "Baby";

        /// <summary>
        /// The wild mate is the bot of the LevelDependentSpawner, which spawns only while there is
        /// no consort. It leaves the spawner, so it is never returned to the pool, and its record is
        /// added as a Consort of the other sex, which stops that spawner.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            SkillData skillData = Singleton<GameData>.Instance.skillData;
            Bot mate = other.GetComponent<Bot>();
            if (mate == null || !(mate.spawner is LevelDependentSpawner) || !skillData.HasNoCosort)
            {
                return;
            }
            ((LevelDependentSpawner)mate.spawner).RemoveFromSpawner(mate);

            Gender gender = skillData.GetPlayerStats().gender == Gender.Male ? Gender.Female : Gender.Male;
            CharacterSkills consort = new CharacterSkills(consortName, CharType.Consort, gender);
            skillData.characters.Add(consort);
            mate.GetComponent<SkillUpgrade>().Setup(consort);
            Singleton<GameData>.Instance.saveData.Save();
        }

        /// <summary>
        /// Adds a baby of a random sex named babyName and the first free number, spawns it near the
        /// player and saves.
        /// </summary>
        public void MakeBaby()
        {
            SkillData skillData = Singleton<GameData>.Instance.skillData;
            int number = skillData.GetCharsOfType(CharType.Baby).Count + 1;
            while (skillData.characters.Any(c => c.Name == babyName + " " + number))
            {
                number++;
            }
            CharacterSkills baby = new CharacterSkills(babyName + " " + number, CharType.Baby, (Gender)Random.Range(0, 2));
            skillData.characters.Add(baby);
            familySpawner.SpawnBaby(baby);
            Singleton<GameData>.Instance.saveData.Save();
        }
    }
}
