/*
 * Loads the scene with build index 1 in the background: the first Update starts the loading
 * coroutine once, and that coroutine yields each frame until the load is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {

    private bool m_loadScene;

    void Update()
    {
        // The flag is set before the coroutine starts, so later frames never start a second load.
        if (!m_loadScene)
        {
            m_loadScene = true;
            StartCoroutine(LoadNewScene());
        }
    }

    private int m_imgIndex;
    IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);

        while (!async.isDone)
        {

            yield return null;

        }

    }
}
