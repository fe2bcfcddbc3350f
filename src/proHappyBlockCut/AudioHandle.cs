using System.Collections.Generic;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// 音频管理: effects play on MainMono's pooled sources (looped ones on FrontLoop), background
    /// music on the BG source. The switches are the PlayerPrefs strings the settings write.
    /// </summary>
    public class AudioHandle
    {
        private MainMono Com;
        private Dictionary<int, AudioClip> m_dicClip;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            m_dicClip = new Dictionary<int, AudioClip>();
        }

        public void PlayBGIndex(int index)
        {
            __PlayBGIndex(index);
        }

        public void PlayIndex(int index, bool loop)
        {
            __PlayIndex(index, loop);
        }

        public void StopIndex(int index)
        {
            __StopIndex(index);
        }

        public void StopAtAll()
        {
            __StopAtAll();
        }

        public void SwitchBgAudio(bool bo)
        {
            __SwitchBgAudio(bo);
        }

        public void SwitchAudioAtAll(bool bo)
        {
            __SwitchAudioAtAll(bo);
        }

        public AudioClip GetAudio(int index)
        {
            return __GetAudio(index);
        }

        public void RemoveAtAll()
        {
            __StopAtAll();
            m_dicClip.Clear();
        }

        private AudioClip __GetAudio(int index)
        {
            if (!m_dicClip.ContainsKey(index))
            {
                m_dicClip[index] = Resources.Load<AudioClip>("Audio/" + index);
            }
            return m_dicClip[index];
        }

        /// <summary>
        /// The track is set and looped either way; it only starts when music is not switched off.
        /// </summary>
        private void __PlayBGIndex(int index)
        {
            Com.m_auBG.clip = Resources.Load<AudioClip>("Audio/Bg" + index);
            Com.m_auBG.loop = true;
            if (PlayerPrefs.GetString("BGSoundSwitch") != "false")
            {
                Com.m_auBG.Play();
            }
        }

        /// <summary>
        /// A looped effect takes FrontLoop; any other takes the first pooled source that is idle, and
        /// is dropped when all are busy.
        /// </summary>
        private void __PlayIndex(int index, bool loop)
        {
            if (PlayerPrefs.GetString("FMouseSwitch") == "false")
            {
                return;
            }
            AudioSource source = loop ? Com.m_auFrontLoop : Com.m_listAudio.Find(a => !a.isPlaying);
            if (source != null)
            {
                source.clip = __GetAudio(index);
                source.loop = loop;
                source.Play();
            }
        }

        private void __StopIndex(int index)
        {
            AudioClip clip = __GetAudio(index);
            foreach (AudioSource source in __Effects())
            {
                if (source.clip == clip && source.isPlaying)
                {
                    source.Stop();
                }
            }
        }

        private void __StopAtAll()
        {
            foreach (AudioSource source in __Effects())
            {
                source.Stop();
            }
        }

        private void __SwitchBgAudio(bool bo)
        {
            if (bo)
            {
                Com.m_auBG.Play();
            }
            else
            {
                Com.m_auBG.Stop();
            }
        }

        private void __SwitchAudioAtAll(bool bo)
        {
            if (!bo)
            {
                __StopAtAll();
            }
        }

        private List<AudioSource> __Effects()
        {
            List<AudioSource> list = new List<AudioSource>(Com.m_listAudio);
            list.Add(Com.m_auFrontLoop);
            return list;
        }
    }
}
