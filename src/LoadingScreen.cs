using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public GameObject topObject;
    public static SceneReference sceneToLoad;
    AsyncOperation sceneAO;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Text>().text = "please wait";

        // The load is synchronous, so the text set above may never be drawn.
        SceneManager.LoadScene(sceneToLoad);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
