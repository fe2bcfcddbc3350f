using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game scene once the consent is given.
/// </summary>
public class GameLoder : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("MainScene");
    }
}
