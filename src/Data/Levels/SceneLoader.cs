/*
 * Shows a loading overlay and loads a scene asynchronously by name. A coroutine copies the
 * operation's progress into the fill of a progress image each frame until the load is done. Menu
 * calls Load with the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class SceneLoader : MonoBehaviour
    {
        [Header("Loading refs")]
        [SerializeField] private GameObject loading;
        [SerializeField] private Image loadingProgress;
        [SerializeField] private Image image;

        AsyncOperation asyncLevelLoad;

        public void Load(string sceneName)
        {
            loading.SetActive(true);
            asyncLevelLoad = SceneManager.LoadSceneAsync(sceneName);
            StartCoroutine(LoadingProcess(asyncLevelLoad));
        }

        IEnumerator LoadingProcess(AsyncOperation asyncLevelLoad)
        {
            while (!asyncLevelLoad.isDone)
            {
                // Unity reports progress up to about 0.9 during loading and finishes activation
                // after that, so the bar may not reach full before the switch.
                loadingProgress.fillAmount = asyncLevelLoad.progress;

                yield return null;
            }
        }

    }
}
