using VallaTra.Data;
using VallaTra.Menu.Customization;
using static VallaTra.Skills.SkillData;
using VallaTra.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Family
{
    /// <summary>
    /// The skin submenu of the family panel: one FamilySkin tile per skin for the chosen member.
    /// </summary>
    public class FamilyChangeSkinMenu : MonoBehaviour
    {
        [SerializeField]
        private GameObject familySkinPrefab;

        [SerializeField]
        private Transform container;

        private List<GameObject> skinElements = new List<GameObject>();

        /// <summary>
        /// Rebuilds the tiles from scratch, so it can be called again to show a change.
        /// </summary>
        public void OpenFor(CharacterSkills character)
        {
            for (int i = 0; i < skinElements.Count; i++)
            {
                Destroy(skinElements[i]);
            }
            skinElements.Clear();

            Skin[] skins = Singleton<GameData>.Instance.customiztionData.skins;
            for (int i = 0; i < skins.Length; i++)
            {
                GameObject go = Instantiate(familySkinPrefab, container, false);
                skinElements.Add(go);
                go.GetComponent<FamilySkin>().Setup(i, character, this, skins[i], skins[character.avatarNum]);
            }
        }

        /// <summary>
        /// Dresses the member's spawned body, found by the record its CustomizationMate holds, in
        /// the member's current skin.
        /// </summary>
        public void ChangedSkin(CharacterSkills character)
        {
            CustomizationMate[] mates = FindObjectsOfType<CustomizationMate>();
            for (int i = 0; i < mates.Length; i++)
            {
                if (mates[i].character == character)
                {
                    mates[i].Setup(character);
                }
            }
        }
    }
}
