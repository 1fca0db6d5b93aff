/*
 * Tracks whose turn it is and slides a banner across the screen when the turn changes. Until
 * PlayFirst reports that the game has started, Update copies its MeFirst flag into MyTurn each
 * frame. ProcessObjectSet has to run before TurnSwitch, because it finds the banner, both labels
 * and the GameManager that the coroutines use. TurnSwitch starts TurnEnd on the player's turn and
 * TurnStart otherwise; each slides the banner in and out, then passes the turn to GameManager and
 * rewrites the turn label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TurnChange : MonoBehaviour
{
    [SerializeField] GUISkin skin;

    PlayFirst play_first;
    //ゲーム全体を管理しているオブジェクト
    GameManager game_manager;
    //ターンが終了・開始したときにきれいに表示させてターンを見せるオブジェクト
    RectTransform process_trans;
    TextMeshProUGUI processing_text;
    //現在のターンをテキストで表示するよう
    TextMeshProUGUI turn_text;

    //オブジェクトの移動場所決め代入用変数
    Vector2 start_pos  = new Vector2(-1500, 0); 
    /// <summary>
    /// The banner starts off-screen at x -1500, rests at the centre and leaves at x 1500; TurnStart
    /// runs the same path in reverse.
    /// </summary>
    Vector2 half_pos   = new Vector2(0, 0);
    Vector2 end_pos    = new Vector2(1500, 0);
    //オブジェクトの移動時間を決めている変数
    float move_time = 1.0f;

    /// <summary>
    /// TurnEnd clears this before its animation, while TurnStart sets it only after its animation
    /// ends.
    /// </summary>
    bool my_turn;
    public bool MyTurn
    {
        get
        {
            return my_turn;
        }
        set
        {
            my_turn = value;
        }
    }

    private void Start()
    {
        play_first = GameObject.Find("PlayFirst").GetComponent<PlayFirst>();
    }

    private void Update()
    {
        if (play_first.GameStart)
        {
            return;
        }

        if (play_first.MeFirst)
        {
            MyTurn = true;
        }
        else if (!play_first.MeFirst)
        {
            MyTurn = false;
        }
    }

    //自分が攻撃を行った時の処理
    public IEnumerator TurnSwitch()
    {
        //自分のターンならターン終了
        if (my_turn)
        {
            //TurnEnd処理
            StartCoroutine("TurnEnd");
            // StartCoroutine by name returns at once, so this yields one frame and does not wait
            // for the turn animation.
            yield return null;
        }
        //自分のターンでないならターン開始
        else
        {
            //TurnStart()処理
            StartCoroutine("TurnStart");
            yield return null;
        }
    }

    //ターン終了
    IEnumerator TurnEnd()
    {
        processing_text.text = "ターンエンド";

        float time = 0;
        MyTurn = false;
        process_trans.anchoredPosition = start_pos;
        // With move_time 1.0 the sequence takes about four seconds: wait, slide in, wait, slide
        // out.
        yield return new WaitForSeconds(move_time);
        while (time < move_time)
        {
            // time / move_time climbs from 0 but stays below 1, so the last frame can stop just
            // short of half_pos.
            process_trans.anchoredPosition = Vector2.Lerp(start_pos, half_pos, time / move_time);
            time += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(move_time);

        time = 0;
        while (time < move_time)
        {
            process_trans.anchoredPosition = Vector2.Lerp(half_pos, end_pos, time / move_time);
            time += Time.deltaTime;
            yield return null;
        }

        //相手のターンになる
        game_manager.EnemyTurn();
        turn_text.text = "相手のターン";
        yield return null;
    } 

    //ターン開始
    IEnumerator TurnStart()
    {
        processing_text.text = "ターンスタート";

        float time = 0;
        process_trans.anchoredPosition = end_pos;
        yield return new WaitForSeconds(move_time);
        while (time < move_time)
        {
            process_trans.anchoredPosition = Vector2.Lerp(end_pos, half_pos, time / move_time);
            time += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds(move_time);

        time = 0;
        while (time < move_time)
        {
            process_trans.anchoredPosition = Vector2.Lerp(half_pos, start_pos, time / move_time);
            time += Time.deltaTime;
            yield return null;
        }

        //自分のターンになる
        MyTurn = true;
        game_manager.PlayerTurn();

        turn_text.text = "自分のターン";
        yield return null;
    }

    //必要な変数を代入するメソッド
    public void ProcessObjectSet()
    {
        //ターンが変わったときに出てくるオブジェクトのセット
        process_trans = GameObject.Find("TurnChangeObject").GetComponent<RectTransform>();
        processing_text = GameObject.Find("TurnChangeObject").GetComponent<TextMeshProUGUI>();
        turn_text = GameObject.Find("TurnText").GetComponent<TextMeshProUGUI>();
        game_manager = FindObjectOfType<GameManager>();
        if (MyTurn)
        {
            turn_text.text = "自分のターン";
        }
        else if (!MyTurn)
        {
            turn_text.text = "相手のターン";
        }
    }
}
