/*
 * Applies one family member's skills to its game object. Babies grow in scale with level up to a
 * gender limit, consorts get a fixed scale by gender, and health, damage and gait speeds go to a
 * ConsortFamily and an Animal component. Setup binds the skills once, subscribing SetupUpgrades to
 * skill point changes and to Upgraded, and SetSize to experience changes. OnDisable removes these
 * handlers and OnEnable restores them.
 */
using VallaTra.Data;
using VallaTra.Family;
using VallaTra.Menu.Customization;
using VallaTra.Menu.Upgrades;
using VallaTra.Skills;
using VallaTra.Utils;
using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Skills {
    public class SkillUpgrade : MonoBehaviour {
        [Space]
        [SerializeField] SkinnedMeshRenderer animalSMR;
        [ReadOnly] public SkillData.CharacterSkills skills;

        [Header("Size Settings")]
        [SerializeField] float babyBaseScale = 0.5f;
        [SerializeField] float babyGrowthSpeed = 0.1f; 
        [SerializeField] float maleMaxScale = 0.94f;
        [SerializeField] float femaleMaxScale = 0.82f;

        bool setuped = false;

        public float MaleMaxScale => maleMaxScale;
        
        public float FemaleMaxScale => femaleMaxScale;

        public void Setup(SkillData.CharacterSkills skills) {
            // Runs only once, so event handlers are never added twice; OnEnable adds them again
            // after a disable.
            if (setuped == true) return;
            this.skills = skills;
            skills.SkillPointsChanged += SetupUpgrades;
            skills.XpChanged += SetSize;
            SetupUpgrades();
            SetSize();
            SetPhenotype(transform.localScale.x);
            setuped = true;
            UpgradeController.Upgraded += SetupUpgrades;
            GetComponent<CustomizationMate>().Setup(skills);
        }

        void SetSize() {
            // Characters of type Player fall through both branches and keep their current scale.
            if (skills.charType == SkillData.CharType.Baby) {
                // Размер отражает уровень развития ребенка
                float addScale = 0;
                if (skills.gender == SkillData.Gender.Male) {
                    // Level 1 keeps the base scale. A male at level 3 gets 0.5 + 0.2 = 0.7, and
                    // from level 6 on the clamp caps him at 0.94.
                    addScale = Mathf.Clamp((skills.Level - 1) * babyGrowthSpeed, 0, maleMaxScale - babyBaseScale);
                }
                else {
                    // Females cap lower: the added scale is at most 0.32, reached at level 5,
                    // which gives 0.82.
                    addScale = Mathf.Clamp((skills.Level - 1) * babyGrowthSpeed, 0, femaleMaxScale - babyBaseScale);
                }

                float current = babyBaseScale + addScale;
                transform.localScale = new Vector3(current, current, current);
                SetPhenotype(current);
            } else if (skills.charType == SkillData.CharType.Consort) {
                // Размер фиксированный
                if (skills.gender == SkillData.Gender.Female) {
                    transform.localScale = new Vector3(femaleMaxScale, femaleMaxScale, femaleMaxScale);
                } else {
                    transform.localScale = new Vector3(maleMaxScale, maleMaxScale, maleMaxScale);
                }
            }
        }

        void SetPhenotype(float scale) { 
            if (scale < 0.6f) {
            }
            else {                
                if (skills.gender == SkillData.Gender.Female) {
                } else if (skills.gender == SkillData.Gender.Male) {
                }
            }            
        }

        /// <summary>
        /// Subscribes again to what OnDisable removed, once Setup has run.
        /// </summary>
        void OnEnable() {
            if (setuped) {
                skills.SkillPointsChanged += SetupUpgrades;
                skills.XpChanged += SetSize;
                UpgradeController.Upgraded += SetupUpgrades;
            }
        }

        void OnDisable() {
            // skills is null when Setup never ran, so then only the static event is removed;
            // removing a handler that was never added does nothing.
            if (skills != null) {
                skills.SkillPointsChanged -= SetupUpgrades;
                skills.XpChanged -= SetSize;
            }
            UpgradeController.Upgraded -= SetupUpgrades;
        }

        void SetupUpgrades() {
            ConsortFamily family = GetComponent<ConsortFamily>();

            if (family == null) {
                // The component is created on first use, and later calls reuse it.
                family = gameObject.AddComponent<ConsortFamily>();
            }

            UpgradeData upgradeData = Singleton<GameData>.Instance.upgradeData;
            // Example: 2 life points and life upgrade level 1 give 30 + 10 + 2 = 42, and health is
            // refilled to that value.
            family.maxHealth = 30 + skills.LifeSkillPoints * 5 + upgradeData.GetUpgradeByName("lifeUpgradeName").CurrentUpgradeLevel * 2;
            family.health = family.maxHealth;
            // Example: 1 attack point and power level 2 give 0.5 + 0.5 + 0.4 = 1.4.
            family.damage = 0.5f + skills.AttackSkillPoints * 0.5f + upgradeData.GetUpgradeByName("powerUpgrName").CurrentUpgradeLevel * 0.2f;

            float bonusSpeed = upgradeData.GetUpgradeByName("runnerUpgrName").CurrentUpgradeLevel * 0.1f;

            Animal animal = GetComponent<Animal>();
            // This is the same gait formula as the player's but without home bonuses, and the
            // values are assigned, not added.
            animal.walkSpeed.position = skills.EnergySkillPoints * 0.2f + bonusSpeed;
            animal.trotSpeed.position = skills.EnergySkillPoints * 0.2f + bonusSpeed;
            animal.runSpeed.position = skills.EnergySkillPoints * 0.2f + bonusSpeed;
        }
    }
}
