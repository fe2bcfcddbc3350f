/*
 * Controls the level flow by forwarding enter, restart and exit to a SingleLevelHandle, and keeps
 * the current level number in PlayerPrefs under CurLevel. SetCom must run before Init, because
 * Init hands the stored MainMono to the new SingleLevelHandle.
 */
using Com;
using UnityEngine;

namespace proHappyBlockCut {
/// <summary>
/// 关卡处理  pro
/// </summary>
public class CustomsHandle
{
    private SingleLevelHandle SLH;
    private MainMono Com;
    private int m_intCurLevel;
    public void SetCom(MainMono com)
    {
        __SetCom(com);
    }
    public void Init()
    {
        __Init();
    }
    public void ExitGame()
    {
        __ExitGame();
    }
    
    public void EnterGame()
    {
        __EnterGame();
    }
    public void EnterNext()
    {
        __EnterNext();
    }
    public void RestartGame()
    {
        __RestartGame();
    }
    public void RemoveAtAll()
    {
        __RemoveAtAll();
    }
    public void ToWin(bool bo)
    {
        __ToWin(bo);
    }
    public void ToFalied()
    {
        __ToFalied();
    }
    private void __Init()
    {
        
        SLH = new SingleLevelHandle();
        SLH.Init();
        SLH.SetCom(Com);
    }
    private void __SetCom(MainMono com)
    {
        Com=com;
    }
    private void __EnterGame()
    {
        SLH.EnterGame(__GetCurLevel());
    }
    private void __EnterNext()
    {
        // Saves the next level number and a random map number from 30 to 89, since integer
        // Random.Range excludes the maximum. It then refreshes the UI and leaves the current level
        // before entering the new one.
        int level=__GetCurLevel()+1;
        PlayerPrefs.SetInt("CurLevel", level);
        PlayerPrefs.SetInt("CurMap", Random.Range(30,90));
        UIManager.Instance.UpdateGameLevel();
        SLH.ExitGame();
        __EnterGame();
        
    }
    private void __RestartGame()
    {
        SLH.ExitGame();
        __EnterGame();
    }
    private void __ExitGame()
    {
        SLH.ExitGame();
    }
    private int __GetCurLevel()
    {
        // Returns 0 when CurLevel was never saved.
        return PlayerPrefs.GetInt("CurLevel");
    }
    private void __ToWin(bool bo)
    {
    }
    private void __ToFalied()
    {
    }
    private void __RemoveAtAll()
    {
        SLH.RemoveAtAll();
    }
}
}
