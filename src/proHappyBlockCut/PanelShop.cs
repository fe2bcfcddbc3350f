/*
 * Runs a shop panel for three cosmetic categories: box, knife and tail. Each category has a row of
 * item buttons. Which items are owned is kept in PlayerPrefs as comma-separated "0"/"1" flags, and
 * the equipped index is kept in a separate int key. _OnInit finds the UI nodes, builds one BtnData
 * per child button, loads the flags and equipped indices, then paints masks, highlights and the 3D
 * preview. The tab handlers set m_intCurPageIndex, which __OnRandom reads to decide which flag
 * array to draw from, and every purchase is gated on DataManager.IncomeExpensesMoney returning
 * true.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using lygame;
namespace proHappyBlockCut{
	public partial class PanelShop : BasePanel
	{
		private GameObject m_panel;

		private Text m_txtMoney;
		private Text m_txtGetMoney;
		private Text m_txtUnlockMoney;

        private Button m_btnBack;
        private Button m_btnBoxPage;
        private Button m_btnKnifePage;
        private Button m_btnTailPage;
		private Button m_btnGet;
	    private Button m_btnRandom;

		/// <summary>
		/// Active tab: 0 is box, 1 is knife, 2 is tail. The tab handlers set it, and __OnRandom
		/// reads it to choose the matching flag array and save key.
		/// </summary>
		private int m_intCurPageIndex;

        private GameObject m_objBox;
        private GameObject m_objKnife;
        private GameObject m_objTail;
		private GameObject m_objBoxShow;
        private GameObject m_objKnifeShow;
        private GameObject m_objTailShow;
		private GameObject m_objBoxHide;
        private GameObject m_objKnifeHide;
        private GameObject m_objTailHide;
        private List<BtnData> m_listBoxBtn;
        private List<BtnData> m_listKnifeBtn;
        private List<BtnData> m_listTailBtn;

        /// <summary>
        /// Owned flags per item, parallel by index to the matching button list, where "1" means
        /// owned. They are loaded from HasBoxType, HasKnifeType and HasTailType and written back
        /// under the same keys.
        /// </summary>
        private string[] m_listHasBox;
        private string[] m_listHasKnife;
        private string[] m_listHasTail;

        /// <summary>
        /// Equipped item index per category, loaded from CurBoxType, CurKnifeType and CurTailType.
        /// It drives both the highlight and the preview model.
        /// </summary>
        private int m_intCurBoxType;
        private int m_intCurKnifeType;
        private int m_intCurTailType;

		private GameObject m_objShowPage;
		private GameObject m_objShowBox;
        private GameObject m_objShowKnife;
        private GameObject m_objShowTail;

		public PanelShop()
		{
			ABpath ("Panel/PanelShop");
		}

		protected override void _OnInit ()
		{
			m_panel = m_myTran.Find ("panel").gameObject;

			m_txtMoney = m_myTran.Find ("panel/Gemstone/Text").GetComponent<Text> ();
            m_txtGetMoney = m_myTran.Find ("panel/btnGet/Text").GetComponent<Text> ();
            m_txtUnlockMoney = m_myTran.Find ("panel/btnRandom/Text").GetComponent<Text> ();

			m_btnBack = m_myTran.Find("panel/btnBack").GetComponent<Button>();
            m_btnBoxPage = m_myTran.Find ("panel/btnBox").GetComponent<Button> ();
            m_btnKnifePage = m_myTran.Find ("panel/btnKnife").GetComponent<Button> ();
	        m_btnTailPage = m_myTran.Find ("panel/btnTail").GetComponent<Button> ();
	        m_btnGet = m_myTran.Find ("panel/btnGet").GetComponent<Button> ();
            m_btnRandom = m_myTran.Find("panel/btnRandom").GetComponent<Button>();

            m_objBox = m_myTran.Find ("panel/Page/Box").gameObject;
            m_objKnife = m_myTran.Find ("panel/Page/Knife").gameObject;
            m_objTail = m_myTran.Find ("panel/Page/Tail").gameObject;
            m_objBoxShow = m_myTran.Find ("panel/btnBox/show").gameObject;
            m_objKnifeShow = m_myTran.Find ("panel/btnKnife/show").gameObject;
            m_objTailShow = m_myTran.Find ("panel/btnTail/show").gameObject;
            m_objBoxHide = m_myTran.Find ("panel/btnBox/hide").gameObject;
            m_objKnifeHide = m_myTran.Find ("panel/btnKnife/hide").gameObject;
            m_objTailHide = m_myTran.Find ("panel/btnTail/hide").gameObject;

			m_objShowPage = m_myTran.Find ("panel/ShowPage").gameObject;
			m_objShowBox = m_myTran.Find ("panel/ShowPage/Box").gameObject;
			m_objShowKnife = m_myTran.Find ("panel/ShowPage/Knife").gameObject;
			m_objShowTail = m_myTran.Find ("panel/ShowPage/Tail").gameObject;

            // Each child of the Box page becomes one BtnData, so a button's position in this list
            // is its item index in m_listHasBox. The lambda captures the btnData declared inside
            // the loop, so each button passes its own entry.
            m_listBoxBtn = new List<BtnData> ();
            foreach (Transform child in m_objBox.transform) {
                BtnData btnData = new BtnData ();
                var btn = child.GetComponent<Button> ();
                btnData.btn = btn;
                btnData.ImgObj = child.Find ("img").gameObject;
                btnData.MaskObj = child.Find ("Mask").gameObject;
                btnData.HigthObj = child.Find ("Higth").gameObject;
                m_listBoxBtn.Add (btnData);
                btn.onClick.AddListener (() => {
                    __OnClickItemBox (btnData);
                });
            }

            // Same build as the box list; child order under the Knife page gives the index into
            // m_listHasKnife.
            m_listKnifeBtn = new List<BtnData> ();
			foreach (Transform child in m_objKnife.transform) {
                BtnData btnData = new BtnData();
                var btn = child.GetComponent<Button> ();
                btnData.btn = btn;
                btnData.ImgObj = child.Find("img").gameObject;
                btnData.MaskObj = child.Find("Mask").gameObject;
                btnData.HigthObj = child.Find("Higth").gameObject;   
                m_listKnifeBtn.Add(btnData);
                btn.onClick.AddListener(() => {
                    __OnClickItemKnife(btnData);
                });
            }

            // Same build for the Tail page, indexing into m_listHasTail.
            m_listTailBtn = new List<BtnData> ();
			foreach (Transform child in m_objTail.transform) {
                BtnData btnData = new BtnData();
                var btn = child.GetComponent<Button>();
                btnData.btn = btn;
                btnData.ImgObj = child.Find("img").gameObject;
                btnData.MaskObj = child.Find("Mask").gameObject;
                btnData.HigthObj = child.Find("Higth").gameObject;    
                m_listTailBtn.Add(btnData);
                btn.onClick.AddListener(() => {
                    __OnClickItemTail(btnData);
                });
            }

			MainManager.Instance.MapState = GameState.Runtime;
			ToolsManager.Instance.GetPanelReferenceResolution ();

            // PlayerPrefs.GetInt returns 0 for keys never written, so on first run the first item
            // of each category counts as equipped.
            m_intCurBoxType = PlayerPrefs.GetInt ("CurBoxType");
            m_intCurKnifeType = PlayerPrefs.GetInt ("CurKnifeType");
            m_intCurTailType = PlayerPrefs.GetInt ("CurTailType");

            // The flags must be loaded before the refresh calls below, which read these arrays and
            // skip painting unless each length matches its button count.
            __GetBoxData ();
            __GetKnifeData ();
            __GetTailData ();

			__RefreshBoxBtn ();
			__RefreshKnifeBtn ();
			__RefreshTailBtn ();
            __RefrashBoxHigthLight();

            // The preview starts on the equipped box; __OnBoxPage then repeats the highlight and
            // preview and also sets the tab visuals.
            __ShowBox (m_intCurBoxType);
            m_txtMoney.text = DataManager.Instance.GetStrGold ();
			__OnBoxPage ();

            m_panel.AddComponent<FitSafeArea> ();
		}

		protected override void _AddEvent ()
		{
			base._AddEvent ();
            m_btnBack.onClick.AddListener (__OnBack);
			m_btnBoxPage.onClick.AddListener (__OnBoxPage);
			m_btnKnifePage.onClick.AddListener (__OnKnife);
            m_btnTailPage.onClick.AddListener (__OnTail);
			m_btnGet.onClick.AddListener (__OnGet);
            m_btnRandom.onClick.AddListener(__OnRandom);
			// Balance updates arrive as a string through __MoneyChange; _RemoveAtAll unregisters
			// the callback.
			DataManager.Instance.RegisterMoneyChange (__MoneyChange);
		}

		private void __OnBack()
		{
			UIManager.Instance.HidePanel<PanelShop> ();
		}

		/// <summary>
		/// Replaces the preview model. The first child of the preview slot is destroyed, then the
		/// prefab at "Item/Box/ModelUI/Box" plus the index is loaded and parented at zero local
		/// position and rotation. For example, index 2 loads "Item/Box/ModelUI/Box2". Only one
		/// earlier child is removed per call.
		/// </summary>
		private void __ShowBox(int index)
		{

			if (m_objShowBox != null && m_objShowBox.transform.childCount > 0) {
				var chid = m_objShowBox.transform.GetChild (0).gameObject;
				if (chid != null) {
					ToolsManager.Instance.DestroyObj (chid);
				}
			}
            GameObject obj = ToolsManager.Instance.ResourcesLoad("Item/Box/ModelUI/Box" + index);
            obj.transform.SetParent(m_objShowBox.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Same swap as __ShowBox, loading from "Item/KnifeModel/Knife" plus the index.
		/// </summary>
		private void __ShowKnife(int index)
		{
			if (m_objShowKnife != null && m_objShowKnife.transform.childCount > 0) {
				var chid = m_objShowKnife.transform.GetChild (0).gameObject;
				if (chid != null) {
					ToolsManager.Instance.DestroyObj (chid);
				}
			}
            GameObject obj = ToolsManager.Instance.ResourcesLoad("Item/KnifeModel/Knife" + index);
            obj.transform.SetParent(m_objShowKnife.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
		}

        /// <summary>
        /// Same swap as __ShowBox, loading from "Item/UITail/Tail" plus the index.
        /// </summary>
        private void __ShowTail(int index)
        {
            if (m_objShowTail != null && m_objShowTail.transform.childCount > 0) {
				var chid = m_objShowTail.transform.GetChild (0).gameObject;
				if (chid != null) {
					ToolsManager.Instance.DestroyObj (chid);
				}
			}
            GameObject obj = ToolsManager.Instance.ResourcesLoad("Item/UITail/Tail"+index);
            obj.transform.SetParent(m_objShowTail.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }

		/// <summary>
		/// Box tab: scales its tab button to 1.3 and the other tabs to 1, shows only the box grid
		/// and box preview, and flips each tab's show/hide markers. It then re-highlights and
		/// reloads the equipped box. __OnKnife and __OnTail mirror this with indices 1 and 2.
		/// </summary>
		private void __OnBoxPage()
		{
			m_intCurPageIndex = 0;
            m_btnBoxPage.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
            m_btnKnifePage.transform.localScale = Vector3.one;
            m_btnTailPage.transform.localScale = Vector3.one;

            __SwitchObj (m_objBox, true);
            __SwitchObj (m_objKnife, false);
            __SwitchObj (m_objTail, false);

			__SwitchObj (m_objShowBox, true);
			__SwitchObj (m_objShowKnife, false);
			__SwitchObj (m_objShowTail, false);

			__SwitchObj (m_btnGet.gameObject, true);
			__SwitchObj (m_btnRandom.gameObject, true);

            __SwitchObj (m_objBoxShow, true);
            __SwitchObj (m_objKnifeShow, false);
            __SwitchObj (m_objTailShow, false);

            __SwitchObj (m_objBoxHide, false);
            __SwitchObj (m_objKnifeHide, true);
            __SwitchObj (m_objTailHide, true);

            __RefrashBoxHigthLight();
			__ShowBox (m_intCurBoxType);
		}

		private void __OnKnife()
		{
			m_intCurPageIndex = 1;
            m_btnBoxPage.transform.localScale = Vector3.one;
            m_btnKnifePage.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
            m_btnTailPage.transform.localScale = Vector3.one;

            __SwitchObj (m_objBox, false);
            __SwitchObj (m_objKnife, true);
            __SwitchObj (m_objTail, false);

			__SwitchObj (m_objShowBox, false);
			__SwitchObj (m_objShowKnife, true);
			__SwitchObj (m_objShowTail, false);

			__SwitchObj (m_btnGet.gameObject, true);
			__SwitchObj (m_btnRandom.gameObject, true);

            __SwitchObj (m_objBoxShow, false);
            __SwitchObj (m_objKnifeShow, true);
            __SwitchObj (m_objTailShow, false);

            __SwitchObj (m_objBoxHide, true);
            __SwitchObj (m_objKnifeHide, false);
            __SwitchObj (m_objTailHide, true);

            __RefrashKnifeHigthLight();
            __ShowKnife(m_intCurKnifeType);
		}

        private void __OnTail()
        {
			m_intCurPageIndex = 2;
            m_btnBoxPage.transform.localScale = Vector3.one;
            m_btnKnifePage.transform.localScale = Vector3.one;
            m_btnTailPage.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);

            __SwitchObj (m_objBox, false);
            __SwitchObj (m_objKnife, false);
            __SwitchObj (m_objTail, true);

			__SwitchObj (m_objShowBox, false);
			__SwitchObj (m_objShowKnife, false);
			__SwitchObj (m_objShowTail, true);
					
			__SwitchObj (m_btnGet.gameObject, true);
			__SwitchObj (m_btnRandom.gameObject, true);

            __SwitchObj (m_objBoxShow, false);
            __SwitchObj (m_objKnifeShow, false);
            __SwitchObj (m_objTailShow, true);

            __SwitchObj (m_objBoxHide, true);
            __SwitchObj (m_objKnifeHide, true);
            __SwitchObj (m_objTailHide, false);

            __RefrashTailHigthLight();
            __ShowTail(m_intCurTailType);
        }

        /// <summary>
        /// A random unlock costs 500 coins. It is charged only while the page has an item left to
        /// unlock, and the draw runs only if IncomeExpensesMoney reports success.
        /// </summary>
        private void __OnRandom()
        {
            // Any page index other than 0 or 1 falls through to the tail list.
            string[] curList = m_intCurPageIndex == 0 ? m_listHasBox : m_intCurPageIndex == 1 ? m_listHasKnife : m_listHasTail;
            if (Array.IndexOf (curList, "0") >= 0 && DataManager.Instance.IncomeExpensesMoney (-500)) {
				if (m_intCurPageIndex == 0) {
                    // The draw flips one "0" in the same array it returns. The masks are then
                    // repainted and the flags saved under the key they were loaded from. A drawn
                    // item is unlocked but not equipped.
                    m_listHasBox = __DrawALotteryOrRaffle (m_listHasBox);
					__RefreshBoxBtn ();
                    __SaveData (m_listHasBox, "HasBoxType");
				} else if (m_intCurPageIndex == 1) {
                    m_listHasKnife = __DrawALotteryOrRaffle (m_listHasKnife);
					__RefreshKnifeBtn ();
                    __SaveData (m_listHasKnife, "HasKnifeType");
				} else if (m_intCurPageIndex == 2) {
                    m_listHasTail = __DrawALotteryOrRaffle (m_listHasTail);
					__RefreshTailBtn ();
                    __SaveData (m_listHasTail, "HasTailType");
				}
			}
		}

		private void __MoneyChange(string obj)
		{
			// Plays audio clip 0 on every balance change before showing the new total.
			ToolsManager.Instance.PlayAudio (0, false);
			if (m_txtMoney != null) {
				m_txtMoney.text = obj;
			}
		}

		private void __SwitchObj(GameObject obj, bool bo)
		{
			// Null objects are ignored, and SetActive runs only when the active state actually
			// differs.
			if (obj != null && obj.activeSelf != bo) {
				obj.SetActive (bo);
			}
		}
         
        /// <summary>
        /// Clicking an owned box equips it: the index is stored, the highlight, masks and preview
        /// are updated, and MainManager is told. Clicking an unowned box tries to spend 1200 coins.
        /// On success the flag is set and saved, and the method calls itself; that call now takes
        /// the owned branch and equips the item. If the charge fails, nothing changes.
        /// </summary>
        private void __OnClickItemBox (BtnData btn)
        {
            // BtnData is a class, so IndexOf matches by reference and yields the item index into
            // m_listHasBox.
            int index = m_listBoxBtn.IndexOf (btn);
            if (m_listHasBox [index] == "1") {
			    PlayerPrefs.SetInt ("CurBoxType", index);
			    m_intCurBoxType = index;
                __RefrashBoxHigthLight();
			    __RefreshBoxBtn ();
			    __ShowBox (m_intCurBoxType);
                MainManager.Instance.SetBoxItemType (index);
            } else {
                if(DataManager.Instance.IncomeExpensesMoney(-1200)) {
                    m_listHasBox[index] = "1";
                    __SaveData (m_listHasBox, "HasBoxType");
                    __OnClickItemBox (btn);
                }
            }
        }

        /// <summary>
        /// Same buy-then-equip flow for knives; MainManager.SetKnifeModel is called without an
        /// index.
        /// </summary>
        private void __OnClickItemKnife (BtnData btn)
        {
            int index = m_listKnifeBtn.IndexOf (btn);
            if (m_listHasKnife [index] == "1") {
                PlayerPrefs.SetInt ("CurKnifeType", index);
                m_intCurKnifeType = index;
                __RefrashKnifeHigthLight();
                __RefreshKnifeBtn ();
                __ShowKnife (m_intCurKnifeType);
                MainManager.Instance.SetKnifeModel ();
            } else {
                if(DataManager.Instance.IncomeExpensesMoney(-1200)) {
                    m_listHasKnife[index] = "1";
                    __SaveData (m_listHasKnife, "HasKnifeType");
                    __OnClickItemKnife (btn);
                }
            }
        }

        /// <summary>
        /// Same buy-then-equip flow for tails, passing the index to MainManager.SetTailType.
        /// </summary>
        private void __OnClickItemTail (BtnData btn)
        {
            int index = m_listTailBtn.IndexOf (btn);
            if (m_listHasTail [index] == "1") {
                PlayerPrefs.SetInt ("CurTailType", index);
                m_intCurTailType = index;
                __RefrashTailHigthLight();
                __RefreshTailBtn ();
                __ShowTail (m_intCurTailType);
                MainManager.Instance.SetTailType (index);
            } else {
                if(DataManager.Instance.IncomeExpensesMoney(-1200)) {
                    m_listHasTail[index] = "1";
                    __SaveData (m_listHasTail, "HasTailType");
                    __OnClickItemTail (btn);
                }
            }
        }

        private void __GetBoxData ()
        {
            // Splits the stored comma list into one flag per item; for example "1,0,0,1" gives
            // {"1","0","0","1"}.
            string boxStr = PlayerPrefs.GetString ("HasBoxType");
			m_listHasBox = boxStr.Split (',');
        }

        private void __GetKnifeData ()
        {
            string KinfeStr = PlayerPrefs.GetString ("HasKnifeType");
			m_listHasKnife = KinfeStr.Split (',');
        }

        private void __GetTailData ()
        {
            string tailStr = PlayerPrefs.GetString ("HasTailType");
			m_listHasTail = tailStr.Split (',');
        }

        private void __RefreshBoxBtn ()
        {
            // Painting happens only when there is exactly one flag per button; otherwise every
            // image and mask keeps its current state.
            if (m_listHasBox != null &&
				m_listBoxBtn != null &&
				m_listHasBox.Length == m_listBoxBtn.Count) {
				for (int i = 0; i < m_listBoxBtn.Count; i++) {
					if (m_listBoxBtn [i] != null) {
                        // Owned items show their image with the mask hidden; any other flag value
                        // shows the mask instead.
                        if (m_listHasBox [i] == "1") {
                            m_listBoxBtn [i].ImgObj.SetActive (true);
                            m_listBoxBtn [i].MaskObj.SetActive (false);
                        }else{
							m_listBoxBtn [i].ImgObj.SetActive (false);
							m_listBoxBtn [i].MaskObj.SetActive (true);
                        }
					}
				}
			}
        }

        private void __RefreshKnifeBtn ()
        {
            if (m_listHasKnife != null &&
				m_listKnifeBtn != null &&
				m_listHasKnife.Length == m_listKnifeBtn.Count) {
				for (int i = 0; i < m_listKnifeBtn.Count; i++) {
					if (m_listKnifeBtn [i] != null) {
						if (m_listHasKnife [i] == "1") {
							m_listKnifeBtn [i].ImgObj.SetActive (true);
							m_listKnifeBtn [i].MaskObj.SetActive (false);
						}else{
							m_listKnifeBtn [i].ImgObj.SetActive (false);
							m_listKnifeBtn [i].MaskObj.SetActive (true);
						}
					}
				}
			}
        }

        private void __RefreshTailBtn ()
        {
            if (m_listHasTail != null &&
				m_listTailBtn != null &&
				m_listHasTail.Length == m_listTailBtn.Count) {
				for (int i = 0; i < m_listTailBtn.Count; i++) {
					if (m_listTailBtn [i] != null) {
						if (m_listHasTail [i] == "1") {
							m_listTailBtn [i].ImgObj.SetActive (true);
							m_listTailBtn[i].MaskObj.SetActive (false);
						}else{
							m_listTailBtn [i].ImgObj.SetActive (false);
							m_listTailBtn [i].MaskObj.SetActive (true);
						}
					}
				}
			}
        }
        
        private void __RefreshBoxBtnHigth ()
        {
			
        }

        /// <summary>
        /// Unlocks one random unowned item. It collects the indices holding "0" and sets one of
        /// them, chosen uniformly, to "1", editing the given array in place. For {"1","0","1","0"}
        /// the candidates are [1,3]; Random.Range(0,2) returns 0 or 1, so index 1 or 3 becomes "1".
        /// With no "0" entries the array comes back unchanged, and null or empty input returns
        /// null.
        /// </summary>
        private string[] __DrawALotteryOrRaffle (string[] str)
        {
			if (str == null || str.Length == 0) {
				return null;
			}
            List<int> index = new List<int> ();
            for (int i = 0; i < str.Length; i++) {
                if (str [i] == "0") {
                    index.Add (i);
                }
            }
            if (index.Count > 0) {
                int rIndex = UnityEngine.Random.Range (0, index.Count);
                str [index [rIndex]] = "1";
            }
            return str;
        }

        /// <summary>
        /// Joins the flags back into the comma format that the __Get...Data methods parse; for
        /// example {"1","0","1"} becomes "1,0,1". A null or empty array leaves the stored value
        /// untouched.
        /// </summary>
        private void __SaveData (string[] strs, string key)
        {
            if (strs == null || strs.Length == 0) {
                return;
            }
            string str = "";
            for (int i = 0; i < strs.Length; i++) {
                if (i == 0) {
                    str += strs [i];
                } else {
                    str += "," + strs [i];
                }
            }
            PlayerPrefs.SetString (key, str);
        }

		/// <summary>
		/// Turns on the highlight child only for the button whose index equals the equipped box and
		/// turns it off on all others. An equipped index beyond the list leaves every highlight
		/// off.
		/// </summary>
		private void __RefrashBoxHigthLight()
		{
			if (m_listBoxBtn != null && m_listBoxBtn.Count > 0) {
				for (int i = 0; i < m_listBoxBtn.Count; i++) {
					m_listBoxBtn [i].HigthObj.SetActive (i == m_intCurBoxType);
				}
			}
		}

		private void __RefrashKnifeHigthLight()
		{
			if (m_listKnifeBtn != null && m_listKnifeBtn.Count > 0) {
                for (int i = 0; i < m_listKnifeBtn.Count; i++) {
					m_listKnifeBtn [i].HigthObj.SetActive (i == m_intCurKnifeType);
				}
			}
		}

		private void __RefrashTailHigthLight()
		{
			if (m_listTailBtn != null && m_listTailBtn.Count > 0) {
				for (int i = 0; i < m_listTailBtn.Count; i++) {
					m_listTailBtn [i].HigthObj.SetActive (i == m_intCurTailType);
				}
			}
		}

		protected override void _OnShow ()
		{
			base._OnShow ();
			// Each time the panel is shown, the game state is set to Runtime.
			MainManager.Instance.State = GameState.Runtime;
		}

		/// <summary>
		/// Detaches the handlers added in _AddEvent, including the money-change callback.
		/// </summary>
		protected override void _RemoveAtAll ()
		{
			m_btnBack.onClick.RemoveListener (__OnBack);
			m_btnBoxPage.onClick.RemoveListener (__OnBoxPage);
			m_btnKnifePage.onClick.RemoveListener (__OnKnife);
			m_btnTailPage.onClick.RemoveListener (__OnTail);
			m_btnGet.onClick.RemoveListener (__OnGet);
			m_btnRandom.onClick.RemoveListener (__OnRandom);
            DataManager.Instance.UnregisterMoneyChange (__MoneyChange);
		}

	}
    /// <summary>
    /// Holds one item button plus its img, Mask and Higth children, which _OnInit looks up by those
    /// names.
    /// </summary>
    public class BtnData
    {
        public Button btn;
        public GameObject ImgObj;
        public GameObject MaskObj;
        public GameObject HigthObj;
    }
}
