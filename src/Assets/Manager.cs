/*
 * Runs the menu screen. Start restores normal time and frees the cursor. The buttons load the game
 * scene, quit, or toggle a panel showing the "Kills" value saved in PlayerPrefs, which reads 0 if
 * it was never saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    public GameObject MenuHighScore;

    public Text TextHighScore;
    bool MenuIsOpen;

    private void Start()
    {
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.None;
    }
    public void StartGame()
    {
        SceneManager.LoadScene("SampleScene");
    }
    public void OpenLeaderBoard()
    {
        MenuIsOpen = !MenuIsOpen;
        TextHighScore.text = PlayerPrefs.GetFloat("Kills").ToString();
        MenuHighScore.SetActive(MenuIsOpen);
    }
    public void Exit()
    {
        Application.Quit();
    }
}
