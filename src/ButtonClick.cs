using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour
{
    [SerializeField]
    string scene_name;

    public void Click()
    {
        // An empty scene name makes this button quit the application instead of loading a scene.
        if (scene_name == "")
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(scene_name);
        }
    }

    public void Restart()
    {
        // The TurnManager and the WinLose kept from the battle are looked up by name and destroyed
        // first, so stale ones are not carried back into the lobby and the next battle.
        GameObject turnManagerObject = GameObject.Find("TurnManager");
        if (turnManagerObject != null)
        {
            Destroy(turnManagerObject);
        }
        Destroy(GameObject.Find("WinLose"));

        // TurnManagerを破壊した後にロビーシーンをロードする
        SceneManager.LoadScene("Lobby");
    }
}
