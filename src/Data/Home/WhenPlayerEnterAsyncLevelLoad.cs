/*
 * Trigger that loads sceneName additively when the player walks in, places the player on this
 * object's pose and shows a progress bar until loading is done.
 */
using VallaTra.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace VallaTra.Data.Home
{
    public class WhenPlayerEnterAsyncLevelLoad : MonoBehaviour
    {
        [Header("Loading refs")]
        [SerializeField] private GameObject loading;
        [SerializeField] private Image loadingProgress;
        [SerializeField] private Image image;
        [SerializeField] private string sceneName;

        /// <summary>
        /// Entries alternate: one entry loads the level and sets this flag, and the next only
        /// clears it. A player put back onto this trigger therefore does not start the load again.
        /// </summary>
        private bool blockReturningFromLevel;
        private AsyncOperation asyncLevelLoad;

        /// <summary>
        /// The parameter shadows the field, so callers can load any scene; the trigger passes the
        /// field.
        /// </summary>
        public void Load(string sceneName)
        {
            loading.SetActive(true);
            // Additive mode keeps the current scene loaded beside the new one.
            asyncLevelLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            StartCoroutine(LoadingProcess(asyncLevelLoad));
        }

        private IEnumerator LoadingProcess(AsyncOperation asyncLevelLoad)
        {
            while (!asyncLevelLoad.isDone)
            {
                // The bar takes the operation's progress once per frame until isDone.
                loadingProgress.fillAmount = (asyncLevelLoad.progress);
                yield return null;
            }
            loading.SetActive(false);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag.Contains("Player") && blockReturningFromLevel == false)
            {
                blockReturningFromLevel = true;
                Load(sceneName);
                other.transform.position = transform.position;
                other.transform.rotation = transform.rotation;
            }
            else if (other.gameObject.tag.Contains("Player") && blockReturningFromLevel)
            {
                blockReturningFromLevel = false;
            }
        }
    }
}
