/*
 * Loads scenes from the UI. LevelChange loads nextLevel either directly or asynchronously.
 * NextLevel loads the adventure level after the one recorded in VaultManager. The async route
 * keeps the new scene inactive until a delay and a fade have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;
using UniRx.Triggers;
using UniRx.Diagnostics;
using UnityEngine.SceneManagement;

namespace zendator.ui
{
    public class ChangeLevel : MonoBehaviour
    {

        public bool asyncLoad;
        public string nextLevel = string.Empty;
        public float LoadCompleteDelay;
        public float ExitFadeDuration = 1f;
        bool isLoading;
        // Use this for initialization
        public void LevelChange()
        {
            if (nextLevel == string.Empty)
            {
                // An empty name means reload the current scene. The name is written back, so later
                // calls reload that scene too.
                nextLevel = SceneManager.GetActiveScene().name;
            }
            if (asyncLoad)
            {
                StartCoroutine(LoadAsynchronously());
                return;
            }
            LoadingSceneManager.LoadScene(nextLevel);
        }
        public void NextLevel()
        {
            Level next = VaultManager.Instance.adventure.LevelAfterThis(VaultManager.Instance.levelInPlay);
            next.LoadLevel();
        }
        protected virtual IEnumerator LoadAsynchronously()
        {
            if (isLoading)
            {
                yield break;
            }
            isLoading = true;
            // Fallback: if loading has not become ready within 5 seconds, the scene is loaded
            // synchronously instead. CancelInvoke below drops this fallback once loading is ready.
            Invoke("LoadSync", 5f);
            Scene lastSc = SceneManager.GetActiveScene();
            // start loading
            AsyncOperation _asyncOperation = SceneManager.LoadSceneAsync(nextLevel, LoadSceneMode.Single);
            // While activation is held back, progress stops at 0.9, so the loop below treats 0.9
            // as loaded.
            _asyncOperation.allowSceneActivation = false;

            // wait until the level is ready
            while (_asyncOperation.progress < 0.9f)
            {
                yield return null;
            }
            SceneManager.UnloadScene(lastSc);
            CancelInvoke();

            
            yield return new WaitForSeconds(LoadCompleteDelay);
            // The fade runs for ExitFadeDuration before activation, so the switch happens behind a
            // full fade.
            Singleton<GUIManager>.Instance.FaderOn(true, ExitFadeDuration);
            yield return new WaitForSeconds(ExitFadeDuration);

            
            _asyncOperation.allowSceneActivation = true;
            SceneManager.UnloadSceneAsync(lastSc);
        }
        void LoadSync()
        {
           SceneManager.LoadScene(nextLevel,LoadSceneMode.Single);
        }

    }
}
