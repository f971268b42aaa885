/*
 * Dresses a mate model from skill data. Setup applies the skin texture chosen by the character's
 * avatarNum. By gender, it toggles the antlers, picks the map sprite and tints male antlers from
 * the skin texture. OnEnable, when the skill data's HasNoCosort flag is set, instead styles the
 * mate as the opposite gender of the player. It also scales the mate to that gender's maximum
 * scale, taken from the attached SkillUpgrade.
 */
using VallaTra.Data;
using VallaTra.Skills;
using VallaTra.Utils;
using UnityEngine;

namespace VallaTra.Menu.Customization {
    public class CustomizationMate : MonoBehaviour
    {
        [HideInInspector] public SkillData.CharacterSkills character;
        public SkinnedMeshRenderer charRenderer;

        [SerializeField] private GameObject antlersObj = null;

        [SerializeField] private SpriteRenderer mapSprite = null;
        [SerializeField] private Sprite maleMapSprite = null;
        [SerializeField] private Sprite femaleMapSprite = null;
        private void OnEnable() {
            if (Singleton<GameData>.Instance.skillData.HasNoCosort) {
                var gender = Singleton<GameData>.Instance.skillData.GetPlayerStats().gender;
                if (gender == SkillData.Gender.Female) {
                    if (antlersObj != null) {
                        antlersObj.SetActive(true);
                    }
                    mapSprite.sprite = maleMapSprite;
                    // Needs a SkillUpgrade component on the same object; the scale is applied
                    // equally on all three axes.
                    var newMapScale = GetComponent<VallaTra.Skills.SkillUpgrade>().MaleMaxScale;
                    transform.localScale = new Vector3(newMapScale, newMapScale, newMapScale);
                }
                else {
                    if (antlersObj != null) {
                        antlersObj.SetActive(false);
                    }
                    mapSprite.sprite = femaleMapSprite;
                    var newMapScale = GetComponent<VallaTra.Skills.SkillUpgrade>().FemaleMaxScale;
                    transform.localScale = new Vector3(newMapScale, newMapScale, newMapScale);

                }
            }
        }

        public void Setup(SkillData.CharacterSkills charact) {
            character = charact;
            // Renderer.materials hands back this renderer's own material instances, so the texture
            // change stays on this mate.
            Material mat = charRenderer.materials[0];

            Texture2D tex = Singleton<GameData>.Instance.customiztionData.skins[charact.avatarNum].playerSkin;
            mat.SetTexture("_MainTex", tex);

            if (charact.gender == SkillData.Gender.Female) {

                if (antlersObj != null) {
                    antlersObj.SetActive(false);
                }
                mapSprite.sprite = femaleMapSprite;
            }
            else {
                if (antlersObj != null) {
                    antlersObj.SetActive(true);
                    // GetPixel samples one texel of the skin, at x 32 and y 0, as the antler
                    // colour; Unity allows this only on a readable texture.
                    antlersObj.GetComponent<MeshRenderer>().material.SetColor("_Color", tex.GetPixel(32, 0));
                }
                mapSprite.sprite = maleMapSprite;
            }
        }
    }
}
