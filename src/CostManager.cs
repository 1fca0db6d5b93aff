/*
 * Tracks one side's cost points as a current/max pair and rewrites the on-screen "current/max"
 * text after every change.
 */
using UnityEngine;
using TMPro;

public class CostManager : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI costPointText;

    [SerializeField]
    int currentCostPoint = 1;

    [SerializeField]
    int maxCostPoint = 1;

    public int CurrentCostPoint
    {
        get
        {
            return currentCostPoint;
        }
        set
        {
            currentCostPoint = value;
        }
    }


    void Start()
    {
        ShowCostPoint();
    }

    //コストステータス
    //現時点のコストの表示で用いる。
    void ShowCostPoint()
    {
        costPointText.text = currentCostPoint.ToString() + "/" + maxCostPoint.ToString();
    }

    //ターン終了時の更新
    public void TurnEndUpdate()
    {
        // Each turn end raises the maximum by one and refills the current value to it, so 1/1
        // becomes 2/2.
        maxCostPoint += 1;
        currentCostPoint = maxCostPoint;
        ShowCostPoint();
    }

    //カードに応じてコストを減らす
    public void ReduceCostPoint(int cost)
    {
        // No lower bound is applied here, so callers such as DropPlace check the cost first; for
        // example, 3/3 minus 2 shows 1/3.
        currentCostPoint -= cost;
        ShowCostPoint();
    }

    //カードに応じて現在のコストを増やす
    public void IncreaseCostPoint(int cost)
    {
        currentCostPoint += cost;
        ShowCostPoint();
    }

    //カードに応じて最大値を増やす
    public void MaxCostPoint(int cost)
    {
        maxCostPoint += cost;
        ShowCostPoint();
    }
}
