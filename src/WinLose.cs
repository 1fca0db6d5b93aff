/*
 * Decides the match result when either side has lost all three of its cards, then loads the Result
 * scene after a one-second pause. Dead reads the Alive flag from the first child of each of the
 * six slots, so each slot needs a child with a CardMovement whenever it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinLose : MonoBehaviour
{
    //3つの自分のマスを呼び出す
    [SerializeField] GameObject p_card1, p_card2, p_card3;
    //3つの相手のマスを呼び出す
    [SerializeField] GameObject e_card1, e_card2, e_card3;
    
    private bool win;
    //public変数
    public bool Win
    {
       get
       {
            return win;
       }
       set
       {
            win = value;
       }
    }

      //自分と相手のすべてのカードが壊れているかを調べるメソッド

    public void Dead()
    {
        //マスに入っているオブジェクトにアタッチされているオブジェクトを取得
        bool p1 = p_card1.transform.GetChild(0).GetComponent<CardMovement>().Alive;
        bool p2 = p_card2.transform.GetChild(0).GetComponent<CardMovement>().Alive;
        bool p3 = p_card3.transform.GetChild(0).GetComponent<CardMovement>().Alive;
        bool e1 = e_card1.transform.GetChild(0).GetComponent<CardMovement>().Alive;
        bool e2 = e_card2.transform.GetChild(0).GetComponent<CardMovement>().Alive;
        bool e3 = e_card3.transform.GetChild(0).GetComponent<CardMovement>().Alive;

        //もし自分のカードの耐久値がすべて0になったら負け
        if(p1 == false && p2 == false && p3 == false)
        {
            // If both sides are out together, both branches run, so win ends up true and the
            // coroutine starts twice.
            win = false;
            StartCoroutine("DeadLoadscne");
        }
        //もし相手のカードの耐久値がすべて0になったら勝ち
        if(e1 == false && e2 == false && e3 == false)
        {
            win = true;
            StartCoroutine("DeadLoadscne");
        }
    }

    //リザルトに画面遷移するメソッド
    IEnumerator DeadLoadscne()
    {
        //リザルトの前にしんでいるオブジェクトの動きを止めるために1秒止めている
        yield return new WaitForSeconds(1.0f);
        //リザルトシーンを読み込む
        SceneManager.LoadScene("Result");
    }
}
