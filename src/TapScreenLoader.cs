/*
 * Loads the scene named SceneToLoad on any primary mouse-button press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TapScreenLoader : MonoBehaviour
{
    public string SceneToLoad;


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
			SceneManager.LoadScene(SceneToLoad);
        }
    }
}
