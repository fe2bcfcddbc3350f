/*
 * Consent screen. With the toggle on, agree records consent through LyGames and PlayerPrefs and
 * loads MainScene. Refuse stores false and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using lygame;

public class PanelLoad : MonoBehaviour
{
    public Toggle choose;
    public Button agreeBtn;
    public Button refuseBtn;
    public Button protocolBtn;
    public Button privacyBtn;

    void OnEnable()
    {
        // This is cleared on every enable, so the user must tick consent each time.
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
            PlayerPrefs.SetString("IsAgreeProtocol", "true");
            // MainScene must be in the build's scene list, or loading it fails.
            SceneManager.LoadScene("MainScene");
        }else{
            LyGames.showToast("请勾选同意并阅读用户协议和隐私政策");
        }
    }

    void EscGame()
    {
        PlayerPrefs.SetString("IsAgreeProtocol", "false");
        LyGames.setUserAgreement(false);
        // Application.Quit has no effect in the editor.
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
