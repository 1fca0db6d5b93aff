/*
 * Shows the match outcome: on start it finds the WinLose object and the ResultText label by name,
 * then writes YOU WIN when Win is true and YOU LOSE otherwise.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ゲーム結果シーンのクラス。
/// </summary>
public class Result : MonoBehaviour
{
    /// <summary>
    /// 勝敗管理クラスからWin変数の値を参照し、結果画面に表示する勝敗テキストを変更する。
    /// </summary>
    void Start()
    {
        var win_lose = GameObject.Find("WinLose").GetComponent<WinLose>();
        var text = GameObject.Find("ResultText").GetComponent<TextMeshProUGUI>();

        if (win_lose.Win == true)
        {
            text.text = "YOU WIN";
        }
        else
        {
            text.text = "YOU LOSE";
        }
    }
}
