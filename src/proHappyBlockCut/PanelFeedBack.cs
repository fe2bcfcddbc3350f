/*
 * Feedback form panel: _OnInit finds its Submit and Close buttons and two input fields under the
 * window child, and _AddEvent wires the buttons. Submit only shows a success toast and then runs
 * the exit path. That path plays the button sound, empties both fields so the next opening starts
 * blank, and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class PanelFeedBack : BasePanel
    {

        Button m_btnSubmit;
        Button m_btnCloseBtn;
        InputField m_inputTitle;
        InputField m_inputDescription;
        public PanelFeedBack()
        {
            ABpath("Panel/PanelFeedBack");
        }

        protected override void _OnInit()
        {
            // Paths are relative to the panel root; if a child is absent, Find returns null and
            // the GetComponent call on it fails.
            m_btnSubmit = m_myTran.Find("window/btnSubmit").GetComponent<Button>();
            m_btnCloseBtn = m_myTran.Find("window/btnClose").GetComponent<Button>();
            m_inputTitle = m_myTran.Find("window/title").GetComponent<InputField>();
            m_inputDescription = m_myTran.Find("window/description").GetComponent<InputField>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnSubmit.onClick.AddListener(__Submit);
            m_btnCloseBtn.onClick.AddListener(__OnExit);
        }

        /// <summary>
        /// 发送
        /// </summary>
        private void __Submit()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button, false);
            lygame.LyGames.showToast("提交成功");
            __OnExit();

        }

        /// <summary>
        /// 退出
        /// </summary>
        private void __OnExit()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button, false);
            m_inputTitle.text = string.Empty;
            m_inputDescription.text = string.Empty;
            UIManager.Instance.HidePanel<PanelFeedBack>();
        }
    }
}
