/*
 * A tip panel with only a close button. The constructor names its prefab and _OnInit finds the
 * button under "Panel". _AddEvent hooks the button to a click sound and to hiding the panel
 * through UIManager.
 */
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 寻宝次数不足: the tip shown when no treasure-hunt turn is left.
    /// </summary>
    public class PanelWithdrawTip_HD : BasePanel
    {
        private Button m_btnClose;

        public PanelWithdrawTip_HD()
        {
            ABpath("Panel_HD/PanelWithdrawTip_HD");
        }

        protected override void _OnInit()
        {
            m_btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.HidePanel<PanelWithdrawTip_HD>();
        }
    }
}
