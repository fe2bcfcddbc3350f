/*
 * Shows up to two promotion buttons, filled from LyGames.fetchPromoteAppData for slots 1 and 2.
 * Each enable fetches the data again and shows or hides each button by whether data came back. It
 * loads each present button's icon from the returned path in a coroutine and binds the click
 * handlers again. A click plays sound 0, calls open on that slot's data and then fetches again, so
 * the buttons follow the latest data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using lygame;
using System.Collections;
using System.Collections.Generic;
using proHappyBlockCut;

public class MainPanel : MonoBehaviour {
    Button promoBtn1;
    Button promoBtn2;

    IPromoteAppData iPromoteAppData_1;
    IPromoteAppData iPromoteAppData_2;
    
    /// <summary>
    /// The buttons are found in Awake so they exist before OnEnable, which Unity calls right after
    /// Awake on first activation.
    /// </summary>
    private void Awake() {
        promoBtn1 = transform.Find("PromoBtn_1").GetComponent<Button>();
        promoBtn2 = transform.Find("PromoBtn_2").GetComponent<Button>();
    }

    void OnEnable() {
        CheckSDKButtonStatus();
        // Cleared first, so enabling the panel again does not stack a second listener.
        promoBtn1.onClick.RemoveAllListeners();
        promoBtn2.onClick.RemoveAllListeners();
        promoBtn1.onClick.AddListener(delegate () {
            ToolsManager.Instance.PlayAudio(0, false);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // This uses the data held since the last check, and the button is only active when
            // that data was non-null.
            if (iPromoteAppData_1.open())
            {
                dic.Add("success", "1");
            }else
            {
                dic.Add("success", "0");
            }
            CheckSDKButtonStatus();
        });
        promoBtn2.onClick.AddListener(delegate () {
            ToolsManager.Instance.PlayAudio(0, false);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (iPromoteAppData_2.open())
            {
                dic.Add("success", "1");
            }else
            {
                dic.Add("success", "0");
            }
            CheckSDKButtonStatus();
        });
    }

    /// <summary>
    /// Each call starts a new icon coroutine for each present slot. An older coroutine that is
    /// still running can finish later and overwrite the sprite.
    /// </summary>
    void CheckSDKButtonStatus()
    {
        iPromoteAppData_1 = LyGames.fetchPromoteAppData("1");
        iPromoteAppData_2 = LyGames.fetchPromoteAppData("2");
        if (iPromoteAppData_1 != null)
        {
            promoBtn1.gameObject.SetActive(true);
            string path1 = iPromoteAppData_1.getIconPath();
            StartCoroutine(CheckSDKButtonCoroutine(promoBtn1, path1));
        }else
        {
            promoBtn1.gameObject.SetActive(false);
        }
        if (iPromoteAppData_2 != null)
        {
            promoBtn2.gameObject.SetActive(true);
            string path2 = iPromoteAppData_2.getIconPath();
            StartCoroutine(CheckSDKButtonCoroutine(promoBtn2, path2));
        }else
        {
            promoBtn2.gameObject.SetActive(false);
        }
    }

    IEnumerator CheckSDKButtonCoroutine(Button button, string url)
    {
        using (var targetFile = new WWW(url)) {
            yield return new WaitUntil(() => targetFile.isDone);
            // A failed download leaves the button's image as it was.
            if (targetFile.error != null) yield break;
            Texture2D texture = targetFile.texture;
            // The rect covers the whole texture with the pivot at the centre, so a 128 by 128 icon
            // gives Rect(0,0,128,128).
            Sprite sprite = Sprite.Create(targetFile.texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            Image button_image = button.GetComponent<Image>();
            button_image.sprite = sprite;
            // This resizes the button to the icon's pixel size.
            button_image.SetNativeSize();
            if (button.gameObject.activeInHierarchy ==false) {
                button.gameObject.SetActive(true);
            }
        }
    }
}
