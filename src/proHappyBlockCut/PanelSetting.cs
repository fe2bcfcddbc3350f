/*
 * Settings panel with three toggles. Each toggle has a "Head" child placed at x 30 when on and x
 * -87 when off. Sound, background music and shake are stored as "true"/"false" under
 * "FMouseSwitch", "BGSoundSwitch" and "ShakeSwitch", and PanelMain reads the first two. MyAddEvent
 * attaches the listeners once in _OnInit, _AddEvent loads the toggle states, and _RemoveAtAll
 * detaches the listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class PanelSetting : BasePanel
    {
        //声音开关
        Toggle m_togSound;
        Transform m_tranSound;

        //背景音乐开关
        Toggle m_togMouseBg;
        Transform m_tranMouse;

        //震动开关
        Toggle m_togShake;
        Transform m_tranShake;

        //退出按钮
        Button m_btnExit;

        public PanelSetting()
        {
            ABpath("Panel/PanelSetting");
        }

        protected override void _OnInit()
        {
            //开关
            m_togSound = m_myTran.Find("Toggle1").GetComponent<Toggle>();
            m_tranSound = m_myTran.Find("Toggle1/Head").transform;
            m_togMouseBg = m_myTran.Find("Toggle2").GetComponent<Toggle>();
            m_tranMouse = m_myTran.Find("Toggle2/Head").transform;
            m_togShake = m_myTran.Find("Toggle3").GetComponent<Toggle>();
            m_tranShake = m_myTran.Find("Toggle3/Head").transform;

            //按钮
            m_btnExit = m_myTran.Find("Cloth").GetComponent<Button>();

            CountIsOn();
            // Listeners are attached here, not in _AddEvent.
            MyAddEvent();
        }

        void CountIsOn()
        {

        }

        /// <summary>
        /// Only "false" counts as off, so a missing key, which reads as "", shows as on. If the
        /// listeners are already attached, assigning a different isOn fires onValueChanged, which
        /// plays the click and rewrites the same key.
        /// </summary>
        protected override void _AddEvent()
        {
            //开关
            m_togSound.isOn = PlayerPrefs.GetString("FMouseSwitch") == "false" ? false : true;
            // x 30 is the on position and -87 the off position; the handlers below use the same
            // values.
            m_tranSound.localPosition = new Vector3(m_togSound.isOn ? 30 : -87, 0, 0);

            m_togMouseBg.isOn = PlayerPrefs.GetString("BGSoundSwitch") == "false" ? false : true;
            m_tranMouse.localPosition = new Vector3(m_togMouseBg.isOn ? 30 : -87, 0, 0);

            m_togShake.isOn = PlayerPrefs.GetString("ShakeSwitch") == "false" ? false : true;
            m_tranShake.localPosition = new Vector3(m_togShake.isOn ? 30 : -87, 0, 0);
        }

        void MyAddEvent()
        {
            //开关
            m_togSound.onValueChanged.AddListener(__OnSound);
            m_togMouseBg.onValueChanged.AddListener(__OnMouseBg);
            m_togShake.onValueChanged.AddListener(__OnShake);

            //按钮
            m_btnExit.onClick.AddListener(__OnExit);
        }

        /// <summary>
        /// Stores the sound switch and moves the head; only the key changes, with no audio call.
        /// </summary>
        void __OnSound(bool bo)
        {
            ToolsManager.Instance.PlayAudio(0);
            if (bo)
            {
                PlayerPrefs.SetString("FMouseSwitch", "true");
                m_tranSound.localPosition = new Vector3(30, 0, 0);
            }
            else
            {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                m_tranSound.localPosition = new Vector3(-87, 0, 0);
            }
        }

        /// <summary>
        /// Turning on restarts background clip 0. Turning off calls SwitchBgAudio(false).
        /// </summary>
        void __OnMouseBg(bool bo)
        {
            ToolsManager.Instance.PlayAudio(0);
            if (bo)
            {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                m_tranMouse.localPosition = new Vector3(30, 0, 0);
                ToolsManager.Instance.PlayBgAudio(0);
            }
            else
            {
                PlayerPrefs.SetString("BGSoundSwitch", "false");
                m_tranMouse.localPosition = new Vector3(-87, 0, 0);
                ToolsManager.Instance.SwitchBgAudio(false);
            }
        }

        /// <summary>
        /// Only stores the shake switch and moves the head.
        /// </summary>
        void __OnShake(bool bo)
        {
            ToolsManager.Instance.PlayAudio(0);
            if (bo)
            {
                PlayerPrefs.SetString("ShakeSwitch", "true");
                m_tranShake.localPosition = new Vector3(30, 0, 0);
            }
            else
            {
                PlayerPrefs.SetString("ShakeSwitch", "false");
                m_tranShake.localPosition = new Vector3(-87, 0, 0);
            }
        }
       

        /// <summary>
        /// Hides this panel after the click sound.
        /// </summary>
        void __OnExit()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSetting>();
        }

        /// <summary>
        /// Detaches what MyAddEvent attached.
        /// </summary>
        protected override void _RemoveAtAll()
        {
           
            //开关
            m_togSound.onValueChanged.RemoveListener(__OnSound);
            m_togMouseBg.onValueChanged.RemoveListener(__OnMouseBg);
            m_togShake.onValueChanged.RemoveListener(__OnShake);

            m_btnExit.onClick.RemoveListener(__OnExit);
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }
}
