/*
 * Offers the player one skin they do not yet own. It reads the SkinData flags, picks a random "0"
 * entry and loads that index's material. The PanelTry key decides whether the plain or the ad
 * button appears; __BtnCount reads it and __OnRryNormal advances it. Both the plain button and a
 * rewarded ad end in __OnRryNormal, which applies the skin through MainManager.SetBoxItemType and
 * closes the panel.
 */
using System.Collections.Generic;
using lygame;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut{
	public class PanelTryOut : BasePanel
	{
		private GameObject m_panel;

		private GameObject m_objPlayer;
		private SkinnedMeshRenderer m_Ski;

		private string m_strColor;
        private string[] m_listMyColor;
		private int m_curShowIndex;

        private Button m_btnBack;
        private Button m_btnTryAd;
        private Button m_btnTryNormal;

		public PanelTryOut()
		{
			ABpath ("Panel/PanelTryOut");
		}

		protected override void _OnInit ()
		{
			m_btnBack = m_myTran.Find ("panel/window/btnBack").GetComponent<Button> ();
            m_btnTryAd = m_myTran.Find ("panel/window/btnTryOutAd").GetComponent<Button> ();
            m_btnTryNormal = m_myTran.Find ("panel/window/btnTryOutNormal").GetComponent<Button> ();

            m_panel = m_myTran.Find("panel").gameObject;
			m_objPlayer = m_myTran.Find ("panel/Player").gameObject;
			m_Ski = m_objPlayer.transform.Find ("juese222G").GetComponent<SkinnedMeshRenderer> ();

			ToolsManager.Instance.ResourcesLoadMaterial ("Material/HideMaterial");
			__BtnCount ();
			__RtyoutColor ();
		    m_panel.AddComponent<FitSafeArea> ();
		}

		/// <summary>
		/// PanelTry states: 0 and 2 show the plain button, and 3 shows the ad button. State 1 flips
		/// a coin and stores 2 or 3 so the choice sticks; Random.Range(0,100) yields 0 to 99, so
		/// values below 50 are half the outcomes. Any other value leaves both buttons as they were.
		/// </summary>
		private void __BtnCount ()
		{
			int btnIndex = PlayerPrefs.GetInt ("PanelTry");
			if (btnIndex == 0) {
				m_btnTryAd.gameObject.SetActive(false);
				m_btnTryNormal.gameObject.SetActive(true);
			} else if (btnIndex == 1) {
				if (UnityEngine.Random.Range (0, 100) < 50) {
                    PlayerPrefs.SetInt ("PanelTry", 2);
					m_btnTryAd.gameObject.SetActive(false);
					m_btnTryNormal.gameObject.SetActive(true);
				} else {
					PlayerPrefs.SetInt ("PanelTry", 3);
					m_btnTryAd.gameObject.SetActive(true);
					m_btnTryNormal.gameObject.SetActive(false);
				}
			} else if (btnIndex == 2) {
				m_btnTryAd.gameObject.SetActive(false);
				m_btnTryNormal.gameObject.SetActive(true);
			} else if (btnIndex == 3) {
				m_btnTryAd.gameObject.SetActive(true);
				m_btnTryNormal.gameObject.SetActive(false);
			}
		}

		protected override void _AddEvent ()
		{
			base._AddEvent ();
            m_btnBack.onClick.AddListener(__OnBack);
            m_btnTryAd.onClick.AddListener(__OnTryAd);
            m_btnTryNormal.onClick.AddListener(__OnRryNormal);
		}

        /// <summary>
        /// Advances PanelTry. From 0 it becomes 3, so the next opening shows the ad button. From
        /// any other value it becomes 1, so the next opening re-rolls.
        /// </summary>
        private void __OnRryNormal ()
        {
            if (PlayerPrefs.GetInt ("PanelTry") == 0) {
                PlayerPrefs.SetInt ("PanelTry", 3);
            } else {
                PlayerPrefs.SetInt ("PanelTry", 1);
            }
            __UseThisColor ();
            UIManager.Instance.HidePanel<PanelTryOut> ();
        }

        private void __OnBack()
		{
			UIManager.Instance.HidePanel<PanelTryOut> ();
		}

		private void __RtyoutColor()
		{
			// With no saved data, a default of nine flags with only the first owned is written
			// back before parsing.
			m_strColor = PlayerPrefs.GetString ("SkinData");
			if (string.IsNullOrEmpty (m_strColor)) {
				m_strColor = "1,0,0,0,0,0,0,0,0";
				PlayerPrefs.SetString ("SkinData", m_strColor);
			}
			if (m_strColor != null && m_strColor.Length > 0) {
                m_listMyColor = m_strColor.Split(','); 
            }

            List<int> otherSkinColor = new List<int>();
			for (int i = 0; i < m_listMyColor.Length; i++) {
				if (m_listMyColor [i] == "0") {
					otherSkinColor.Add (i);
				}
			}
			// If every flag is "1", m_curShowIndex keeps its previous value, which is 0 on a new
			// panel instance.
			if (otherSkinColor.Count > 0) {
				int showIndex = Random.Range (0, otherSkinColor.Count);
				m_curShowIndex = otherSkinColor [showIndex];
			}
			ToolsManager.Instance.ResourcesLoadMaterial ("Material/JellyManMaterial" + m_curShowIndex);
		}

		private void __UseThisColor()
		{
			MainManager.Instance.SetBoxItemType (m_curShowIndex);
        }

		protected override void _RemoveAtAll ()
		{
            m_btnBack.onClick.RemoveListener(__OnBack);
            m_btnTryAd.onClick.RemoveListener(__OnTryAd);
            m_btnTryNormal.onClick.RemoveListener(__OnRryNormal);
        }

		private void __OnTryAd()
		{
			// The first callback reports whether an ad could be opened and shows a toast if it
			// could not. The second grants the skin only when its reward flag is true.
			LyGames.openAd (AdConstants.TYPE_AD_REWARD_VIDEO, delegate(bool isSucces) {
				if (!isSucces) {
					LyGames.showToast ("暂无视频广告，请稍后再试");
				}
			}, delegate(bool isReward) {
				if (isReward) {
					__OnRryNormal();
				}
			});
		}

    }
}
