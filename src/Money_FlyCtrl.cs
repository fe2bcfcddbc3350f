/*
 * Single-object version of the coin flight. Fly drops it onto pos1 over 0.3 s, moves it to pos2
 * over 0.5 s and then hides it, and OnEnable schedules the despawn to UIPool after DelayTime.
 */
using UnityEngine;

using DG.Tweening;

using PathologicalGames;



public class Money_FlyCtrl : MonoBehaviour

{

    /// <summary>

    /// 飞行总时间

    /// </summary>

    public float DelayTime = 2f;

    Vector3 posEnd;



  

    private void OnEnable()
    {
        // Clears a pending Recycle so a reused object gets one fresh timer.
        CancelInvoke();
        Invoke("Recycle", DelayTime);
    }

    /// <summary>

    /// 金币飞行表现

    /// </summary>

    /// <param name="pos1"></param>

    /// <param name="pos2"></param>
    public void Fly(Vector3 pos1, Vector3 pos2)
    {
        transform.position = pos1 + Vector3.up * 2;
        transform.localScale = Vector3.one;
        posEnd = pos2;
        transform.DOMove(pos1, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            transform.DOMove(posEnd, 0.5f).OnComplete(() =>
            {
                transform.localScale = Vector3.zero;
            });
        });

    }

    private void Recycle()
    {
        PoolManager.Pools["UIPool"].Despawn(transform);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
