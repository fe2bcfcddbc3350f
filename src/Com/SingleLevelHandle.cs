using proHappyBlockCut;

namespace Com
{
    /// <summary>
    /// 单关处理: builds one level and tears it down again. SetCom must run before EnterGame.
    /// </summary>
    public class SingleLevelHandle
    {
        private MainMono Com;

        public void Init()
        {
            __Init();
        }

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void EnterGame(int level)
        {
            __EnterGame(level);
        }

        public void ExitGame()
        {
            __ExitGame();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        private void __Init()
        {
        }

        /// <summary>
        /// The level starts with no diamonds taken and the game running.
        /// </summary>
        private void __EnterGame(int level)
        {
            MainManager.Instance.m_curMapDiamode = 0;
            MainManager.Instance.State = GameState.Runtime;
            MainManager.Instance.CreateMap(level);
        }

        /// <summary>
        /// MainManager.RemoveAtAll reaches every handle, the map, the blocks and this one included.
        /// </summary>
        private void __ExitGame()
        {
            MainManager.Instance.RemoveAtAll();
        }

        private void __RemoveAtAll()
        {
        }
    }
}
