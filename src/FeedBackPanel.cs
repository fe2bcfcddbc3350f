/*
 * Drives a feedback panel. Start finds its two buttons and two input fields by path under bg and
 * wires the clicks. Both handlers clear the fields and hide the panel, and submit also shows a
 * toast and logs.
 */
using UnityEngine.UI;
using UnityEngine;

public class FeedBackPanel : MonoBehaviour {
    Button submitBtn;
    Button closeBtn;
    InputField biaoti;
    InputField miaoshu;
    
    void Start() {
        submitBtn = transform.Find("bg/submitBtn").GetComponent<Button>();
        closeBtn = transform.Find("bg/closeBtn").GetComponent<Button>();
        biaoti = transform.Find("bg/biaoti/InputField").GetComponent<InputField>();
        miaoshu = transform.Find("bg/miaoshu/InputField").GetComponent<InputField>();
        // Start must run before either click, since both handlers use the fields found here.
        submitBtn.onClick.AddListener(__Submit);
        closeBtn.onClick.AddListener(__OnExit);
    }

    void __Submit() {
        lygame.LyGames.showToast("提交成功");
        biaoti.text = string.Empty;
        miaoshu.text = string.Empty;
        gameObject.SetActive(false);

        Debug.Log("提交成功");
    }

    void __OnExit() {
        biaoti.text = string.Empty;
        miaoshu.text = string.Empty;
        gameObject.SetActive(false);
    }
}
