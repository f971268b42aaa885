/*
 * Recomputes the player's energy, health, attack, food-finding chance and movement speeds from
 * purchased upgrades, the player's skill points, family members' life points and home improvement
 * bonuses. Start caches components and data, subscribes the recalculation to
 * UpgradeController.Upgraded and to additions and removals in the character list, then runs it
 * once; OnDisable removes those handlers. Each run sets the stats from scratch and refills energy
 * and health to their new maximums.
 */
using VallaTra.Data;
using VallaTra.Data.Home;
using VallaTra.Game;
using VallaTra.Skills;
using VallaTra.Utils;
using MalbersAnimations;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Menu.Upgrades
{
    public class PlayerUpgrades : MonoBehaviour
    {
        Animal animal;
        UpgradeData upgrades;
        SkillData skillData;
        HomeData homeData;
        Player player;
        [SerializeField]
        float startSpeed = 3f;

        [SerializeField]
        float startLife = 20f;

        [SerializeField]
        float startJetpackTime = 15f;

        [SerializeField]
        float scoreMultiplier = 1f;

        [SerializeField]
        float startAttackStrength = 1.0f;

        [SerializeField]
        float startHunterChanceToGetMoreFood = 0.05f;
        public float currentHunterChanceToGetMoreFood = 0;

        float swimInitialAnimSpeed = 0;

        public SkillData SkillData => skillData;
        
        void Start()
        {
            player = GetComponent<Player>();
            animal = GetComponent<Animal>();
            // The swim animator speed is stored once as a base, so each recalculation adds the
            // swim bonus to this base and the bonus never compounds.
            swimInitialAnimSpeed = animal.swimSpeed.animator;
            upgrades = Singleton<GameData>.Instance.upgradeData;
            skillData = Singleton<GameData>.Instance.skillData;
            homeData = Singleton<GameData>.Instance.homeData;
            UpgradeController.Upgraded += CalculatePlayerStats;
            skillData.characters.Added += CalculatePlayerStats;
            skillData.characters.Removed += CalculatePlayerStats;
            CalculatePlayerStats();
        }

        private void OnDisable()
        {
            UpgradeController.Upgraded -= CalculatePlayerStats;
            skillData.characters.Added -= CalculatePlayerStats;
            skillData.characters.Removed -= CalculatePlayerStats;
        }

        public void CalculatePlayerStats()
        {
            SkillData.CharacterSkills stats = skillData.GetPlayerStats();
            // With no Player character in the list, nothing is changed.
            if (stats == null) return;
            
            // Example: 3 energy points and a home energy bonus of 4 give 20 + 15 + 4 = 39.
            player.MaxEnergy = 20 + stats.EnergySkillPoints * 5 + homeData.GetAllValueBonusesOfImprovement(HomeData.ImprovementType.Energy);
            // Every recalculation, including one caused by a purchase, refills energy to the new
            // maximum.
            player.Energy = player.MaxEnergy;


            List<SkillData.CharacterSkills> babies =  skillData.GetCharsOfType(SkillData.CharType.Baby);
            List<SkillData.CharacterSkills> consorts = skillData.GetCharsOfType(SkillData.CharType.Consort);



            float babyLifeBonus = 0;
            if (babies != null && babies.Count > 0) { 
                for (int i = 0; i < babies.Count; i++) {
                    // Each child's and consort's life points add to the player's maximum health.
                    babyLifeBonus += babies[i].LifeSkillPoints;
                }
            }

            float consortLifeBonus = 0;
            if (consorts != null && consorts.Count > 0) {
                for (int i = 0; i < consorts.Count; i++) {
                    consortLifeBonus += consorts[i].LifeSkillPoints;
                }
            }


            // Example: life upgrade level 2, 1 life point, babies and consorts with 3 life points
            // in total and no home bonus give 20 + 4 + 5 + 3 = 32.
            player.MaxHealth = startLife + upgrades.GetUpgradeByName("lifeUpgradeName").CurrentUpgradeLevel * 2 + stats.LifeSkillPoints * 5 + babyLifeBonus + consortLifeBonus + homeData.GetAllValueBonusesOfImprovement(HomeData.ImprovementType.Life);
            player.Health = player.MaxHealth;
            
            // Each hunter upgrade level adds 0.2 to the base 0.05, so level 2 gives 0.45.
            currentHunterChanceToGetMoreFood = startHunterChanceToGetMoreFood + upgrades.GetUpgradeByName("hunterUpgrName").CurrentUpgradeLevel * 0.2f;

            // Example: power level 1, 2 attack points and a home attack bonus of 5 give 1 + 0.4 +
            // 0.8 + 1 = 3.2.
            animal.attackStrength = startAttackStrength + upgrades.GetUpgradeByName("powerUpgrName").CurrentUpgradeLevel * 0.4f + stats.AttackSkillPoints * 0.4f + homeData.GetAllValueBonusesOfImprovement(HomeData.ImprovementType.Attack) * 0.2f;

            float bonusSpeed = upgrades.GetUpgradeByName("runnerUpgrName").CurrentUpgradeLevel * 0.1f + homeData.GetAllValueBonusesOfImprovement(HomeData.ImprovementType.Speed) * 0.2f;

            // The speeds are assigned, not added, and all three gaits get the same value; 2 energy
            // points and runner level 3 give 0.4 + 0.3 = 0.7.
            animal.walkSpeed.position = stats.EnergySkillPoints * 0.2f + bonusSpeed;
            animal.trotSpeed.position = stats.EnergySkillPoints * 0.2f + bonusSpeed;
            animal.runSpeed.position = stats.EnergySkillPoints * 0.2f + bonusSpeed;

            animal.swimSpeed.animator = swimInitialAnimSpeed + homeData.GetAllValueBonusesOfImprovement(HomeData.ImprovementType.Swim) * 0.04f;
        }
    }
}
