/*
 * Applies the saved skin, mount and armor from CustomizationData to the player model and renders a
 * 170 by 170 avatar snapshot into a UI RawImage. SetCustomization runs at Start. The skin shop
 * also calls it when it closes, and the first-launch menu calls it when a gender is picked. Each
 * call re-renders the avatar one frame later through the avatar camera and stores the result in
 * playerTexture.
 */
using VallaTra.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VallaTra.Data;

namespace VallaTra.Menu.Customization {
    public class PlayerCustomization : MonoBehaviour
    {
        [SerializeField] private RawImage avatar = null;
        [SerializeField] private Camera cameraAvatar = null;
        [SerializeField] private SkinnedMeshRenderer playerSkinnedMeshRenderer = null;
        [SerializeField] private SkinnedMeshRenderer mountPlayer = null;
        [SerializeField] private SkinnedMeshRenderer armorPlayer = null;
        [SerializeField] private GameObject[] antlersObjects = null;

        private CustomizationData data;
        [HideInInspector]
        public Texture2D playerTexture;

        private void Awake()
        {
            // Cached in Awake because other components call SetCustomization from their own Start,
            // which may run before this Start.
            data = Singleton<GameData>.Instance.customiztionData;
        }

        void Start() {
            SetCustomization();
        }

        public void SetCustomization() {
            // Reading Renderer.material gives this renderer its own material instance, so the skin
            // change stays on the player.
            ApplySkin(data.skins, data.skinCurrentIndex, playerSkinnedMeshRenderer.material);
            ApplySkinModification(data.mount, data.mountCurrentIndex, mountPlayer);
            ApplySkinModification(data.armor, data.armorCurrentIndex, armorPlayer);
            StartCoroutine(SetupAvatar(cameraAvatar));
        }

        private IEnumerator SetupAvatar(Camera camera) {
            // The snapshot is taken one frame after SetCustomization.
            yield return null;
            int width = 170;
            int height = 170;
            camera.enabled = true;
            // The 24 is the depth buffer size in bits.
            RenderTexture rt = new RenderTexture(width, height, 24);
            camera.targetTexture = rt;

            playerTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            camera.Render();
            // ReadPixels copies from the active render texture, so rt must be active first; both
            // references are reset before rt is destroyed.
            RenderTexture.active = rt;
            playerTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            camera.enabled = false;
            // Apply uploads the read pixels to the GPU so the RawImage shows them.
            playerTexture.Apply();
            avatar.texture = playerTexture;
        }

        private void ApplySkinModification(Dress[] dresses, int currentIndex, SkinnedMeshRenderer dressRenderer) {
            dressRenderer.gameObject.SetActive(false);
            // A null entry, or one without a material, leaves that part hidden; otherwise the part
            // gets its own copy of the material.
            if (dresses[currentIndex] != null && dresses[currentIndex].material != null) {
                dressRenderer.gameObject.SetActive(true);
                dressRenderer.material = new Material(dresses[currentIndex].material);
            }
        }

        private void SetAllBlendShapes() {
        }
        

        private void ApplySkin(Skin[] skins, int skinCurrentIndex, Material playerSkinMaterial) {
            //Устанавливаем скин игрока его аватарке
            playerSkinMaterial.SetTexture("_MainTex", skins[skinCurrentIndex].playerSkin);
        }

        private void InstantiateAntlers(Dress[] dress, int num) {
            // All antler objects are hidden first. Then the first one whose GameObject name equals
            // dressName is shown; if none match, all stay hidden.
            for (int i = 0; i < antlersObjects.Length; i++) {
                antlersObjects[i].SetActive(false);
            }
            if (dress[num] != null) {
                int objNum = 0;
                if (dress[num].dressName != string.Empty) {
                    var antlersName = dress[num].dressName;
                    for (int i = 0; i < antlersObjects.Length; i++) {
                        if (antlersObjects[i].name == antlersName) {
                            antlersObjects[i].SetActive(true);
                            objNum = i;
                            break;
                        }
                    }
                }
            }
        }
    }
}
