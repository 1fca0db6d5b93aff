/*
 * Runs the pre-game screen: one IMGUI button toggles between going first and second, shown by
 * swapping the sprite on the first child's Image, and another starts the game by loading the scene
 * named in scene_name. MeFirst starts true, and GameStart is set just before the load; both are
 * exposed as properties for other code to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 先攻後攻入れかえ用ボタンと、先攻後攻を設定するクラス
/// </summary>
public class PlayFirst : MonoBehaviour
{
    [SerializeField]
    private Sprite first;
    [SerializeField]
    private Sprite second;
    [SerializeField]
    private GUISkin skin;
    [SerializeField]
    //遷移先のシーン名
    private string scene_name;
    Image image;
    bool me_first;
    bool game_start;

    public bool MeFirst { get => me_first; set => me_first = value; }
    public bool GameStart { get => game_start; set => game_start = value; }

    /// <summary>
    /// 最初の表示を自分の先攻にする
    /// </summary>
    void Start()
    {
        image = transform.GetChild(0).gameObject.GetComponent<Image>();
        image.sprite = first;
        MeFirst = true;
    }

    /// <summary>
    /// ボタンの定義を作成
    /// </summary>
    Rect turnChangeButtonPos = new Rect(400, 750, 500, 125);
    Rect gameStartButtonPos = new Rect(1000, 750, 500, 125);

    /// <summary>
    /// ボタンの表示とクリック時の処理
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = skin;

        if (GUI.Button(turnChangeButtonPos,"先攻後攻入れ替え"))
        {
            StartCoroutine("FirstChange");
        }

        if (GUI.Button(gameStartButtonPos, "GAME START"))
        {
            GameStart = true;
            SceneManager.LoadScene(scene_name);
        }
    }

    /// <summary>
    /// ボタンをクリックされたときの，先攻後攻の入れ替え
    /// </summary>
    private IEnumerator FirstChange()
    {
        // The toggle runs synchronously inside StartCoroutine; the single yield only ends the
        // coroutine a frame later.
        if(MeFirst == true)
        {
            image.sprite = second; MeFirst = false;           
        }
        else{
            image.sprite = first; MeFirst = true;    }

        yield return null;
    }
}
