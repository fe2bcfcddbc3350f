/*
 * Pooled coin-burst effect: Fly drops the group onto a start point, then sends each child to a
 * target one after another. The object returns itself to UIPool DelayTime seconds after each
 * enable.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using PathologicalGames;



public class HD_FlyCtrl : MonoBehaviour

{

    /// <summary>

    /// 飞行总时间

    /// </summary>

    public float DelayTime = 2f;



    List<Vector3> vector3s =new List<Vector3>();

    Vector3 posEnd;



    private void Awake()

    {

        for (int i = 0; i < transform.childCount; i++)

        {

            // Captured once, so Fly can put the children back in formation each time the pooled
            // object is reused.
            vector3s.Add(transform.GetChild(i).transform.localPosition);

        }

    }

    private void OnEnable()

    {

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
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).transform.localScale = Vector3.one;
            transform.GetChild(i).transform.localPosition = vector3s[i];
        }
        posEnd = pos2;
        transform.DOMove(pos1, 0.3f).SetEase(Ease.OutCubic).OnComplete(() => {
            // Started by name, so the string must match the coroutine method's name.
            StartCoroutine("__Fly");
        });

    }
    IEnumerator __Fly()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform hd = transform.GetChild(i);
            transform.GetChild(i).DOMove(posEnd, 0.5f).OnComplete(() =>
            {
                hd.localScale = Vector3.zero;
            });
            // Staggers the launches. With 8 children the last one lands at 0.3 + 7×0.15 + 0.5 =
            // 1.85 s, just inside the default 2 s before despawn.
            yield return new WaitForSeconds(0.15f);
        }
    }
    private void Recycle()
    {
        PoolManager.Pools["UIPool"].Despawn(transform);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        this.CancelInvoke();
    }
}
