/*
 * Darkens the scene while enabled and restores it when disabled. OnEnable saves and then replaces
 * the ambient sky color and the skybox _AtmosphereThickness. It also sets the horizon color of the
 * Water object's material to black. OnDisable writes the saved values back, so it depends on
 * OnEnable having run first.
 */
using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestNoSunlight : MonoBehaviour
    {
        [SerializeField]  Color noLightAmbientColor;
        Color startAmbientColor;
        [SerializeField] float noLightAtmosphereThickness;
        float startAtmosphereThickness;

        Material waterMaterial;
        Color waterColor;

        private void OnEnable()
        {
            startAmbientColor = RenderSettings.ambientSkyColor;
            RenderSettings.ambientSkyColor = noLightAmbientColor;

            startAtmosphereThickness = RenderSettings.skybox.GetFloat("_AtmosphereThickness");
            RenderSettings.skybox.SetFloat("_AtmosphereThickness", noLightAtmosphereThickness);
            // Reading .material gives this renderer its own material instance, so the color change
            // stays on that renderer.
            waterMaterial = FindObjectOfType<Water>().gameObject.GetComponent<MeshRenderer>().material;
            waterColor = waterMaterial.GetColor("_HorizonColor");
            waterMaterial.SetColor("_HorizonColor", Color.black);
        }

        private void OnDisable()
        {
            RenderSettings.ambientSkyColor = startAmbientColor;
            RenderSettings.skybox.SetFloat("_AtmosphereThickness", startAtmosphereThickness);
            waterMaterial.SetColor("_HorizonColor", waterColor);
        }
    }
}
