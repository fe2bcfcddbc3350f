/*
 * Holds the game start until the user consents with a toggle. Agreeing with the toggle on records
 * consent through LyGames and PlayerPrefs, hides this object and calls StartGame on the GameLoder
 * component. Refusing records the opposite and quits.
 */
using UnityEngine.UI;
using UnityEngine;
using lygame;

public class LoadGame: MonoBehaviour
{
    public Toggle choose;
    public Button agreeBtn;
    public Button refuseBtn;
    public Button protocolBtn;
    public Button privacyBtn;
    public GameObject GameLoder;
    
    void OnEnable()
    {
        // This is reset on each enable, so consent must be ticked again every time the panel
        // shows.
        choose.isOn = false;
    }

    void Start()
    {
        agreeBtn.onClick.AddListener(LoadScene);
        refuseBtn.onClick.AddListener(EscGame);
        protocolBtn.onClick.AddListener(__OpenUserProtocol);
        privacyBtn.onClick.AddListener(__OpenPrivacyPolicy);
    }

    void LoadScene()
    {
        if (choose.isOn)
        {
            LyGames.setUserAgreement(true);
            // The flag is stored as the string true or false, not as a bool.
            PlayerPrefs.SetString("IsAgreeProtocol", "true");
            this.gameObject.SetActive(false);
            GameLoder.GetComponent<GameLoder>().StartGame();
        }
        else
        {
            LyGames.showToast("请勾选同意并阅读用户协议和隐私政策");
        }
    }

    void EscGame()
    {
        PlayerPrefs.SetString("IsAgreeProtocol", "false");
        LyGames.setUserAgreement(false);
        Application.Quit();
    }

    void __OpenUserProtocol()
    {
        LyGames.openUserAgreement();
    }

    void __OpenPrivacyPolicy()
    {
        LyGames.openPrivacyPolicy();
    }
}
