/*
 * Places the saved family members in the scene at start: the consort, if there is one, two units
 * to the player's right, and each baby a random one to four units to the left. Each spawned object
 * has its SkillUpgrade set up with that member's record.
 */
using VallaTra.Game;
using VallaTra.Skills;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VallaTra.Family
{
    public class FamilySpawner : MonoBehaviour
    {
        private Transform player;
        private const string CONSORT = "Consort";
        private const string BABY = "Baby";

        private VallaTra.Skills.SkillData skillData;
        private LevelDependentSpawner spawner;

        private void Start()
        {
            player = GameState.instance.player.transform;
            skillData = Singleton<Data.GameData>.Instance.skillData;
            spawner = FindObjectOfType<LevelDependentSpawner>();
            if(!skillData.HasNoCosort)
            {
                SpawnConsort(skillData.GetCharsOfType(CharType.Consort),spawner);
            }
            SpawnBabies(skillData.GetCharsOfType(CharType.Baby));
        }

        private void SpawnBabies(List<CharacterSkills> list)
        {
            // A null or empty list spawns nothing.
            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                   SpawnBaby(list[i]);
                }
            }
        }

        private void SpawnConsort(List<CharacterSkills> list, LevelDependentSpawner spawner)
        {
            GameObject go = spawner.Spawn(player.transform.position + Vector3.right * 2f, CONSORT);
            // Only the first consort record is used.
            go.GetComponent<SkillUpgrade>().Setup(list.FirstOrDefault());
        }

        internal void SpawnBaby(CharacterSkills babySkills)
        {
            GameObject newBaby = spawner.SpawnBaby(player.transform.position + Vector3.left * Random.Range(1f, 4f), BABY);
            newBaby.GetComponent<SkillUpgrade>().Setup(babySkills);
            // Spawned babies have their Bot component removed straight away.
            Destroy(newBaby.GetComponent<VallaTra.Game.Bot>());
        }
    }
}
