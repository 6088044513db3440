/*
 * Drives a quit-confirmation popup and an advertising link. Escape opens the popup after a 0.1
 * second delay, and public methods quit the application, close the popup or open the stored url.
 */
using UnityEngine;

public class GiftBox:MonoBehaviour
{
    public string url;
    private bool isShowing = false;
    public GameObject popupQuitGame;

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ClosePopupQuitGame()
    {
        isShowing = false;
        popupQuitGame.gameObject.SetActive(false);
    }

    public void OpenUrlOfGameAdvertised()
    {
        Application.OpenURL(url);
    }

    public void OpenPopupQuitGame()
    {
        popupQuitGame.gameObject.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && isShowing == false)
        {
            // Invoke finds the method by its name string, so renaming OpenPopupQuitGame would stop
            // this call from reaching it.
            Invoke("OpenPopupQuitGame", 0.1f);
        }
    }
}
