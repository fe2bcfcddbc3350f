/*
 * Pooled rising tip text. Each enable starts it 400 units below centre and tweens it up 300 over
 * one second on unscaled time, then despawns it to UIPool.
 */
using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;

using PathologicalGames;





public class UITipCol : MonoBehaviour

{

    Text txt;



    void OnEnable()

    {

        txt = transform.GetChild(1).GetComponent<Text>();

        transform.localPosition = Vector3.zero + Vector3.down * 400;

        transform.DOLocalMoveY(transform.localPosition.y + 300, 1f).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(() =>

        {

            PoolManager.Pools["UIPool"].Despawn(transform);

        });

    }



    public void TxtString(string info)
    {

        txt.text = info;

    }

    /// <summary>
    /// Shows tip id, the line of that number in Resources/Config/Tips.txt.
    /// </summary>
    public void TxtId(int id)
    {

        // id is zero-based; Trim drops the trailing carriage return left by Windows line endings.
        txt.text = Resources.Load<TextAsset>("Config/Tips").text.Split('\n')[id].Trim();

    }



}
