/*
 * Shows the cash-out state from HD_DataManager. When the panel initialises, it reads the data once
 * and shows the combined cash, the tip for the current step and that step's progress. After that
 * its only action is closing.
 */
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 提现: the cash balance and the condition of the current cash-out step.
    /// </summary>
    public class PanelWithdraw_HD : BasePanel
    {
        private Text m_txtMoney;
        private Text m_txtTip;
        private Text m_txtProgress;
        private Button m_btnClose;

        public PanelWithdraw_HD()
        {
            ABpath("Panel_HD/PanelWithdraw_HD");
        }

        protected override void _OnInit()
        {
            m_txtMoney = m_myTran.Find("Panel/txtMoney").GetComponent<Text>();
            m_txtTip = m_myTran.Find("Panel/txtTip").GetComponent<Text>();
            m_txtProgress = m_myTran.Find("Panel/txtProgress").GetComponent<Text>();
            m_btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
            HD_DataManager manager = HD_DataManager.Instance;
            // req_Index picks the current step; it must be a valid index into withdrawTips,
            // requirements and withdrawTargets, or these lookups throw.
            int index = manager.data.req_Index;
            // The balance is the treasure-hunt and lottery money added together, so 3 and 2 shows
            // "¥5".
            m_txtMoney.text = "¥" + (manager.data.money_xunbao + manager.data.money_yaojiang);
            m_txtTip.text = manager.withdrawTips[index];
            // Progress reads as done/target for the step, for example "1/5".
            m_txtProgress.text = manager.data.requirements[index] + "/" + manager.withdrawTargets[index];
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.HidePanel<PanelWithdraw_HD>();
        }
    }
}
