/*
 * Runs a board-game style treasure hunt panel. A spin first drives a wheel animation and a dice
 * animation that settle on a step count from 1 to 6. The marker then hops one cell at a time
 * around grid cells 0 to 18, and the landing cell's config entry decides the reward. hd_JsonData
 * holds the persistent position, counts and money, while count, yaoshai and isZhuan carry one run
 * through a chain of delayed calls. The chain goes __BtnXunBao, then __XunBao, then __ShowRandom,
 * then repeated __UpdataChoose steps, then __GetAward, which may start more steps; isZhuan blocks
 * the back button and new spins until the chain ends.
 */
using System.Collections.Generic;
using lygame;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;


using proHappyBlockCut;

namespace proHappyBlockCut
{
    public class PanelXunBao_HD : BasePanel
    {
        /// <summary>
        /// Shared persistent data object; changes to it are written out by
        /// HD_DataManager.SaveByJson at the end of a run and on some rewards.
        /// </summary>
        HD_JsonData hd_JsonData;

        Button btnBack;
        Button btnTX;
        Button btnXunBao;
        Button btnWithdraw;

        //层次转动
        Transform imgZhuan;
        //层次
        Transform grids;
        //层次小鸡选择
        Transform imgChoose, imgChooseImage; 
        //提现
        Transform imgTXBg;
        //my钱
        Text txtMoney;
        Text txtCount, txtMoneyQuan;

        /// <summary>
        /// True from the start of a spin until the last step's delayed callback, and set again
        /// while a type 1 reward adds steps.
        /// </summary>
        bool isZhuan;

        GameObject Panel_GetYaoJiang;
        Button btnClose;
        Button btnYaoJiang;

        List<Button> lu_Btns;

        //掷色子
        GameObject m_objSaizi;
        Transform m_saizi;
        List<GameObject> m_listObj;

        /// <summary>
        /// Handle of the most recently scheduled step timer, kept so _OnDestroy can cancel it;
        /// delay_1 does the same for the award timer. yaoshai counts the remaining random dice
        /// flashes and count counts the remaining marker steps.
        /// </summary>
        strDelay delay = null;
        strDelay delay_1;

        //摇骰子数字
        int yaoshai, count;

        //构造
        public PanelXunBao_HD()
        {
            ABpath("Panel_HD/PanelXunBao_HD");
        }

        //初始化
        protected override void _OnInit()
        {
            delay = null;

            hd_JsonData = Singleton<HD_DataManager>.Instance.data;

            lu_Btns = new List<Button>();

            btnBack = m_myTran.Find("Panel/btnBack").GetComponent<Button>();
            btnTX = m_myTran.Find("Panel/imgDi/btnTX").GetComponent<Button>();
            btnXunBao = m_myTran.Find("Panel/btnXunBao").GetComponent<Button>();

            txtCount = m_myTran.Find("Panel/btnXunBao/img/txtCount").GetComponent<Text>();

            txtMoney = m_myTran.Find("Panel/imgDi/txtMoney").GetComponent<Text>();

            imgZhuan = m_myTran.Find("Panel/Image/imgZhuan");

            imgTXBg = m_myTran.Find("Panel/imgTXBg");
            txtMoneyQuan = m_myTran.Find("Panel/imgTXBg/txtMoneyQuan").GetComponent<Text>();
            btnWithdraw = m_myTran.Find("Panel/imgTXBg/btnWithdraw").GetComponent<Button>();


            grids = m_myTran.Find("Panel/grids");
            imgChoose = m_myTran.Find("Panel/imgChoose");
            imgChooseImage = m_myTran.Find("Panel/imgChoose/Image");

            Panel_GetYaoJiang = m_myTran.Find("Panel_GetInfo").gameObject;
            btnClose = m_myTran.Find("Panel_GetInfo/btnClose").GetComponent<Button>();
            btnYaoJiang = m_myTran.Find("Panel_GetInfo/imgGetInfo/btnYaoJiang").GetComponent<Button>();

            isZhuan = false;
            // Puts the marker on the saved cell at once, without animation; grids must have a
            // child at xunBaoIndex.
            imgChoose.transform.position = grids.GetChild(hd_JsonData.xunBaoIndex).transform.position;

            //掷色子
            m_objSaizi = m_myTran.Find("Panel/shaizi").gameObject;
            m_saizi = m_myTran.Find("Panel/shaizi/shaizi");
            m_listObj = new List<GameObject>();
            // Each child of the dice transform is one face, so face n (1 to 6) is shown by list
            // index n-1.
            foreach (Transform child in m_saizi)
            {
                m_listObj.Add(child.gameObject);
            }

            __UpdataInfo();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

            btnBack.onClick.AddListener(__BtnBack);
            btnXunBao.onClick.AddListener(__BtnXunBao);



            btnClose.onClick.AddListener(() =>
            {
                ToolsManager.Instance.PlayAudio(0);

                Panel_GetYaoJiang.SetActive(false);
            });

            btnYaoJiang.onClick.AddListener(() =>
            {
                ToolsManager.Instance.PlayAudio(0);

                __CloseSelf();
                UIManager.Instance.ShowPanel<PanelYaoJiang_HD>(panelLevel.Normal);
            });

            btnTX.onClick.AddListener(() =>
            {
                ToolsManager.Instance.PlayAudio(0);
            });

            btnWithdraw.onClick.AddListener(() =>
            {
                ToolsManager.Instance.PlayAudio(0);

                UIManager.Instance.ShowPanel<PanelWithdraw_HD>(panelLevel.Normal);
            });

            // btn is declared inside the loop, so each listener captures its own button rather
            // than the last one.
            for (int i = 0; i < grids.childCount; i++)
            {
                var btn = grids.GetChild(i).GetComponent<Button>();
                lu_Btns.Add(btn);

                btn.onClick.AddListener(() =>
                {
                    __LuBtnInfo(btn);
                });
            }
        }

        void __LuBtnInfo(Button btn)
        {
            // A cell's position in lu_Btns equals its sibling index, which is also the config id
            // used for its tip text.
            for (int i = 0; i < lu_Btns.Count; i++)
            {
                if (lu_Btns[i] == btn)
                {
                    PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtString(Singleton<BinDataReader>.Instance.GetXunBaoConfigData(i).Info);
                    break;
                }
            }
        }

        //寻宝
        void __XunBao()
        {
            Singleton<HD_DataManager>.Instance.UpdateTask(3);

            Singleton<HD_DataManager>.Instance.AddWithdrawReq(2);
            isZhuan = true;
            int ang = 0;

            //第一次
            if (hd_JsonData.isFirestLing == false && hd_JsonData.xunBaoIndex >= 12) 
            {
                hd_JsonData.isFirestLing = true;
                int i = (18 - hd_JsonData.xunBaoIndex);
                Debug.Log("差多少:" + i);
                switch (i)
                {
                    case 1:
                        ang = 0;
                        break;
                    case 2:
                        ang = -60;
                        break;
                    case 3:
                        ang = -120;
                        break;
                    case 4:
                        ang = -180;
                        break;
                    case 5:
                        ang = -240;
                        break;
                    case 6:
                        ang = -300;
                        break;
                }
            }
            else
            {
                // Random.Range with ints excludes the maximum, so ang is any whole number from
                // -360 to 0.
                ang = Random.Range(-360, 1);
            }

            // The spin is spent before the animation so the counter and button state update
            // immediately; it is saved only when the run ends.
            hd_JsonData.xunBaoCount--;
            __UpdataInfo();

            count = __GetNumByAngle(ang);
            // Ten random faces are flashed at 0.1 s intervals before the real face is shown.
            yaoshai = 10;

            m_objSaizi.gameObject.SetActive(true);

            ToolsManager.Instance.DelayCall(.3f, () =>
            {
                __ShowRandom();
            });

            // Resetting to identity and then adding six full turns plus ang leaves the wheel's
            // final angle equal to ang, the value that count was derived from.
            imgZhuan.rotation = Quaternion.identity;
            imgZhuan.DORotate(new Vector3(0,0,(-360*6) + ang), 2.5f, RotateMode.WorldAxisAdd).OnComplete(() =>
            {

            });
        }

        
        void __ShowRandom()
        {
            // When the flashes run out, the face for count is shown for 2 s, the dice is hidden,
            // and the first step follows 0.5 s later.
            if (yaoshai <= 0)
            {
                __ShowShaizi(count-1);

                ToolsManager.Instance.DelayCall(2f, () =>
                {
                    m_objSaizi.gameObject.SetActive(false);

                    delay = ToolsManager.Instance.DelayCall(.5f, __UpdataChoose);
                });
            }
            else
            {
                yaoshai--;
                // Picks face index 0 to 5, so the dice needs at least six children.
                int show = Random.Range(0, 6);
                __ShowShaizi(show);
                ToolsManager.Instance.DelayCall(.1f, __ShowRandom);
            }
        }

        void __ShowShaizi(int show)
        {
            for (var i = 0; i < m_listObj.Count; i++)
            {
                __SwitchShow(m_listObj[i], false);
            }
            __SwitchShow(m_listObj[show], true);
        }

        void __SwitchShow(GameObject obj, bool bo)
        {
            if (obj != null)
            {
                if (obj.activeSelf != bo)
                {
                    obj.SetActive(bo);
                }
            }
        }



        int __GetNumByAngle(int ang)
        {
            // Maps the wheel angle to 60-degree sectors. For example, -100 falls in (-150, -90)
            // and gives 3. Face 1 covers both -30 to 0 and below -330 to -360, which is one sector
            // wrapping across the top.
            if (ang < -30 && ang >= -90)
            {
                return 2;
            }
            else if(ang < -90 && ang >= -150)
            {
                return 3;
            }
            else if (ang < -150 && ang >= -210)
            {
                return 4;
            }
            else if (ang < -210 && ang >= -270)
            {
                return 5;
            }
            else if (ang < -270 && ang >= -330)
            {
                return 6;
            }else
            {
                return 1;
            }
        }


        //更新选择
        void __UpdataChoose()
        {
            ToolsManager.Instance.PlayAudio(6);

            // Checking before the wrap means task 10 fires both on stepping onto cell 18 and on
            // stepping past it, when the index briefly becomes 19 before being reset to 0.
            hd_JsonData.xunBaoIndex++;
            if (hd_JsonData.xunBaoIndex > 17)
            {
                Singleton<HD_DataManager>.Instance.UpdateTask(10);
            }

            if (hd_JsonData.xunBaoIndex > 18)
            {
                hd_JsonData.xunBaoIndex = 0;
            }

            var pos = grids.GetChild(hd_JsonData.xunBaoIndex).transform.position;
            imgChoose.transform.DOMove(pos, .3f);

            // The marker image hops 50 units up and back down, 0.15 s each way, while the marker
            // slides 0.3 s to the new cell.
            float imgOriginPosY = imgChooseImage.localPosition.y;
            imgChooseImage.transform.DOLocalMoveY(imgOriginPosY + 50f, .15f).OnComplete(() =>
            {
                imgChooseImage.transform.DOLocalMoveY(imgOriginPosY, .15f);
            });


            // The listed cells keep the image at normal scale; every other cell mirrors it
            // horizontally.
            switch (hd_JsonData.xunBaoIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 9:
                case 10:
                case 11:
                case 12:
                case 16:
                case 17:
                case 18:

                    imgChooseImage.localScale = Vector3.one;
                    break;
                default:
                    imgChooseImage.localScale = new Vector3(-1,1,1);
                    break;
            }
            // Each step schedules the next one 0.5 s later until count reaches 0.
            count--;
            if (count > 0)
            {
                delay = ToolsManager.Instance.DelayCall(.5f, __UpdataChoose);
            }
            else
            {
                // Finishes the run after 1 s: saves data, clears isZhuan so the back button works
                // again, then resolves the landing cell 0.3 s later.
                ToolsManager.Instance.DelayCall(1f, () =>
                {
                    ToolsManager.Instance.PlayAudio(4);

                    Singleton<HD_DataManager>.Instance.SaveByJson();

                    isZhuan = false;
                    delay_1 = ToolsManager.Instance.DelayCall(.3f, __GetAward);
                });
                Debug.Log("到终点");
            }
        }

        void __GetAward()
        {
            // Reads the reward for the cell the marker stopped on; types not listed here change
            // nothing except the refresh at the end.
            DataBase.XunBaoConfigDefine baoBean = Singleton<BinDataReader>.Instance.GetXunBaoConfigData(hd_JsonData.xunBaoIndex);
            switch (baoBean.Type)
            {
                case 0:
                    //直接返回
                    break;
                // Moves the marker Value[0] more cells and blocks closing again; the data is saved
                // when those steps finish.
                case 1:
                    isZhuan = true;
                    count = baoBean.Value[0];
                    delay = ToolsManager.Instance.DelayCall(.5f, __UpdataChoose);
                    break;
                case 3:
                    hd_JsonData.yaoJiangCount += baoBean.Value[0];


                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    Panel_GetYaoJiang.SetActive(true);

                    Debug.Log("摇奖+" + baoBean.Value[0]);
                    break;
                case 4:
                    hd_JsonData.xunBaoCount += baoBean.Value[0];

                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    Debug.Log("寻宝+" + baoBean.Value[0]);
                    break;
                case 5:
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                    // Random.Range with ints excludes the maximum, so the +1 makes the amount
                    // range from Value[0] to Value[1] inclusive.
                    UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(2, Random.Range(baoBean.Value[0], baoBean.Value[1] + 1));
                    break;
                case 6:
                    //固定的
                    if(hd_JsonData.money_xunbao>=29){
                        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                        UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(2, Random.Range(baoBean.ValueFu[0], baoBean.ValueFu[1] + 1));

                    }else{
                        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                        int a;
                        if(hd_JsonData.money_xunbao<20){
                            a=5;
                        }else if(hd_JsonData.money_xunbao>=20&&
                                         hd_JsonData.money_xunbao<26){
                            a=3;
                        }else if(hd_JsonData.money_xunbao>=26&&
                                         hd_JsonData.money_xunbao<28){
                            a=2;
                        }else{
                            a=1;
                        }
                        UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(3, a);
                    }
                    
                    break;
            }

            __UpdataInfo();
        }


        //搜刮信息
        void __UpdataInfo()
        {
            // With no spins left, the count badge is hidden and the button's second child replaces
            // its first.
            txtCount.text = ""+hd_JsonData.xunBaoCount;
            txtCount.transform.parent.gameObject.SetActive(hd_JsonData.xunBaoCount != 0);
            btnXunBao.transform.GetChild(0).gameObject.SetActive(hd_JsonData.xunBaoCount != 0);
            btnXunBao.transform.GetChild(1).gameObject.SetActive(hd_JsonData.xunBaoCount == 0);

            txtMoney.text = "¥" + hd_JsonData.money_xunbao;
            txtMoneyQuan.text = "" + hd_JsonData.moneyQuan;


            // Cell 18 mirrors the type 6 reward rule in __GetAward. It shows child 1 at 29 or
            // more, otherwise child 0 labelled with the same tier number, so these thresholds must
            // be changed together with __GetAward.
            if(hd_JsonData.money_xunbao>=29){
                grids.GetChild(18).GetChild(0).gameObject.SetActive(false);
                grids.GetChild(18).GetChild(1).gameObject.SetActive(true);
            }else{
                grids.GetChild(18).GetChild(0).gameObject.SetActive(true);
                grids.GetChild(18).GetChild(1).gameObject.SetActive(false);
                if(hd_JsonData.money_xunbao<20){
                    grids.GetChild(18).GetChild(0).GetChild(0).GetComponent<Text>().text=""+5;
                }else if(hd_JsonData.money_xunbao>=20&&
                         hd_JsonData.money_xunbao<26){
                    grids.GetChild(18).GetChild(0).GetChild(0).GetComponent<Text>().text=""+3;
                }else if(hd_JsonData.money_xunbao>=26&&
                         hd_JsonData.money_xunbao<28){
                    grids.GetChild(18).GetChild(0).GetChild(0).GetComponent<Text>().text=""+2;
                }else{
                    grids.GetChild(18).GetChild(0).GetChild(0).GetComponent<Text>().text=""+1;
                }
            }

        }






        //关闭
        void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Closing is refused while a spin or step chain is running.
            if (isZhuan)
            {
                Debug.Log("正在进行中");
                return;
            }
            __CloseSelf();
        }

        void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelXunBao_HD>();
        }


        protected override void _RemoveAtAll()
        {
           
        }

        protected override void _OnDestroy()
        {
            // Cancels only the stored step and award timers so they cannot fire after the panel is
            // destroyed.
            if (delay != null)
            {
                ToolsManager.Instance.RemoveDelay(delay);
            }


            if (delay_1 != null)
            {
                ToolsManager.Instance.RemoveDelay(delay_1);

            }

            base._OnDestroy();
        }


        //寻宝
        void __BtnXunBao()
        {
            ToolsManager.Instance.PlayAudio(0);

            // With no spins left, the panel closes and a tip panel opens instead.
            if(hd_JsonData.xunBaoCount == 0)
            {
                __CloseSelf();
                UIManager.Instance.ShowPanel<PanelWithdrawTip_HD>(panelLevel.Normal);
            }
            else if (hd_JsonData.xunBaoCount>0 && isZhuan==false) 
            {

				// A spin is started only after a rewarded video reports a reward, and only on
				// Android; on other platforms the click just plays the sound.
				if (ToolsManager.Instance.platform == platForm.android) 
				{
					SdkDoPlatform.GetInstance ().lyShowVideoRewardedAd (

						(bool isReward) => {
                            if (isReward)
                            {
                                LyAnalytics.eventNum("xb_second");
                                __XunBao();

                            }


                        },
                        (bool isSucces) => {

						// The second callback shows a toast when no video ad could be shown.
						if (!isSucces) {
							LyGames.showToast ("暂无视频广告，请稍后再试");
						}
                    }
					);

					return;


				}
			}
			
			
		}


	}
}
