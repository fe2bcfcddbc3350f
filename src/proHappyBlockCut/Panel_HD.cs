using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 活动奖励弹窗: one reward of the event economy, credited when claimed. Types: 0 win red packet
    /// (+1 treasure hunt), 1 red packet picked up in a level (+1 lottery draw), 2 coupons, 3 cash,
    /// 5 sign-in red packet (+1 treasure hunt).
    /// </summary>
    public class Panel_HD : BasePanel
    {
        private Transform m_tranTypes;
        private Text m_txtValue;
        private Button m_btnLing;
        private Button m_btnClose;
        private int m_intType;
        private int m_intValue;

        public Panel_HD()
        {
            ABpath("Panel_HD/Panel_HD");
        }

        public void ChooseHDType(int type, int value = 0)
        {
            __ChooseHDType(type, value);
        }

        protected override void _OnInit()
        {
            m_tranTypes = m_myTran.Find("Panel/Types");
            m_txtValue = m_myTran.Find("Panel/txtValue").GetComponent<Text>();
            m_btnLing = m_myTran.Find("Panel/btnLing").GetComponent<Button>();
            m_btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnLing.onClick.AddListener(__OnLing);
            m_btnClose.onClick.AddListener(__CloseSelf);
        }

        private void __ChooseHDType(int type, int value)
        {
            m_intType = type;
            m_intValue = value;
            for (int i = 0; i < m_tranTypes.childCount; i++)
            {
                m_tranTypes.GetChild(i).gameObject.SetActive(i == type);
            }
            m_txtValue.text = value.ToString();
        }

        /// <summary>
        /// 领取: credits the reward, saves, and counts one claimed red packet for cash-out step 0.
        /// </summary>
        private void __OnLing()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            HD_JsonData data = HD_DataManager.Instance.data;
            switch (m_intType)
            {
                case 0:
                case 5:
                    data.xunBaoCount++;
                    break;
                case 1:
                    data.yaoJiangCount++;
                    break;
                case 2:
                    data.moneyQuan += m_intValue;
                    break;
                case 3:
                    data.money_xunbao += m_intValue;
                    break;
            }
            HD_DataManager.Instance.SaveByJson();
            HD_DataManager.Instance.AddWithdrawReq(0);
            __CloseSelf();
        }

        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<Panel_HD>();
        }
    }
}
