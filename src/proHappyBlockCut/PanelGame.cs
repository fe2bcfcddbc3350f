/*
 * Runs the in-level HUD. _OnInit fills in the level, coin and key readouts, and _AddEvent wires
 * six buttons and subscribes to DataManager's coin and key changes. _RemoveAtAll drops those
 * subscriptions again. Each time the panel is shown, the game state is set to Runtime.
 * GenerateDiamond takes a diamond from the "UIPool" pool and flies it to the coin counter.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 游戏界面: the in-level HUD with the level digits, coins, keys and the buttons to the other
    /// panels.
    /// </summary>
    public class PanelGame : BasePanel
    {
        private Transform m_tranLevel;
        private Text m_txtMoney;
        private Text m_txtKey;
        private Button m_btnRestart, m_btnSetting, m_btnShop, m_btnSign, m_btnXunBao, m_btnYaoJiang;

        public PanelGame()
        {
            // Gives the base panel the prefab path it loads for this panel.
            ABpath("Panel/PanelGame");
        }

        public void UpdateGameLevel()
        {
            __UpdateGameLevel();
        }

        public void GenerateDiamond(Vector3 pos)
        {
            __GenerateDiamond(pos);
        }

        protected override void _OnInit()
        {
            m_tranLevel = m_myTran.Find("panel/Level");
            m_txtMoney = m_myTran.Find("panel/Gemstone/Text").GetComponent<Text>();
            m_txtKey = m_myTran.Find("panel/Key/Text").GetComponent<Text>();
            m_btnRestart = m_myTran.Find("panel/btnRestart").GetComponent<Button>();
            m_btnSetting = m_myTran.Find("panel/btnSetting").GetComponent<Button>();
            m_btnShop = m_myTran.Find("panel/btnShop").GetComponent<Button>();
            m_btnSign = m_myTran.Find("panel/btnSign").GetComponent<Button>();
            m_btnXunBao = m_myTran.Find("panel/btnXunBao").GetComponent<Button>();
            m_btnYaoJiang = m_myTran.Find("panel/btnYaoJiang").GetComponent<Button>();
            __UpdateGameLevel();
            m_txtMoney.text = DataManager.Instance.GetStrGold();
            // These are starting values only; later changes arrive through __MoneyChange and
            // __KeyChange.
            m_txtKey.text = DataManager.Instance.GetParameter1().ToString();
        }

        protected override void _OnShow()
        {
            base._OnShow();
            MainManager.Instance.State = GameState.Runtime;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnRestart.onClick.AddListener(__OnRestart);
            m_btnSetting.onClick.AddListener(__OnSetting);
            m_btnShop.onClick.AddListener(__OnShop);
            m_btnSign.onClick.AddListener(__OnSign);
            m_btnXunBao.onClick.AddListener(__OnXunBao);
            m_btnYaoJiang.onClick.AddListener(__OnYaoJiang);
            // DataManager must already be initialised, or these registrations are skipped and the
            // counters stop updating.
            DataManager.Instance.RegisterMoneyChange(__MoneyChange);
            DataManager.Instance.RegisterParameter1Change(__KeyChange);
        }

        private void __UpdateGameLevel()
        {
            // CurLevel is stored zero-based, so a saved 0, which is also the default when unset,
            // shows as level 1.
            UIManager.Instance.ShowPictrueNum(m_tranLevel, PlayerPrefs.GetInt("CurLevel") + 1);
        }

        /// <summary>
        /// The diamond flies from the screen point of the cell to the coin counter.
        /// </summary>
        private void __GenerateDiamond(Vector3 pos)
        {
            Transform diamond = PoolManager.Pools["UIPool"].Spawn("HD_Diamond");
            // The start is a world position turned into a panel point, and the end is the coin
            // text's own position in the UI.
            diamond.GetComponent<HD_FlyCtrl>().Fly(ToolsManager.Instance.Pos3D2Panel(pos), m_txtMoney.transform.position);
        }

        private void __MoneyChange(string str)
        {
            m_txtMoney.text = str;
        }

        private void __KeyChange(int key)
        {
            m_txtKey.text = key.ToString();
        }

        private void __OnRestart()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            MainManager.Instance.RestartGame();
        }

        private void __OnSetting()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.ShowPanel<PanelSetting>();
        }

        private void __OnShop()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.ShowPanel<PanelShop>();
        }

        private void __OnSign()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.ShowPanel<PanelSign_HD>();
        }

        private void __OnXunBao()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.ShowPanel<PanelXunBao_HD>();
        }

        private void __OnYaoJiang()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button);
            UIManager.Instance.ShowPanel<PanelYaoJiang_HD>();
        }

        protected override void _RemoveAtAll()
        {
            // The method groups here build new delegates equal to the registered ones, so
            // DataManager finds and removes the same entries.
            DataManager.Instance.UnregisterMoneyChange(__MoneyChange);
            DataManager.Instance.UnregisterParameter1Change(__KeyChange);
        }
    }
}
