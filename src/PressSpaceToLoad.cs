/*
 * On Space, it stores the target scene in LoadingScreen's static field and switches to the scene
 * named LoadingScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PressSpaceToLoad : MonoBehaviour
{
    public SceneReference sceneToLoad;

    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            LoadingScreen.sceneToLoad = sceneToLoad;
            SceneManager.LoadScene("LoadingScene");
        }
    }
}
