/*
 * Plays the CPU side during its turn. Update adds up time while it is not the player's turn and,
 * once wait_time has passed, acts once: ChooseHand picks the costliest affordable hand card,
 * UseDeck plays it, the strongest living CPU card becomes attacker and the strongest living player
 * card target, and EnemyAnimation runs the attack. can_move limits this to one action per enemy
 * turn, and each frame of the player's turn resets it along with time and wait_time. Init fills
 * the card arrays one second after Start, indexing three field slots per side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵プレイヤーの行動を管理するクラス
/// </summary>
public class EnemyManager : MonoBehaviour
{
    TurnChange turn_change;
    GameObject playerManagerObject;
    CardManager card_manager;

    //敵プレイヤー、自プレイヤーのカードオブジェクト
    GameObject[] player_cards = new GameObject[3];
    /// <summary>
    /// Three slots per side; Init fills them by index, so a field with more than three children
    /// would overrun these arrays.
    /// </summary>
    GameObject[] enemy_cards = new GameObject[3];

    //敵プレイヤー、自プレイヤーのカードモデルの情報
    CardModel[] player_models = new CardModel[3];
    CardModel[] enemy_models = new CardModel[3];

    //敵プレイヤー、自プレイヤーのカード操作制御用クラス
    CardMovement[] player_movement = new CardMovement[3];
    CardMovement[] enemy_movement = new CardMovement[3];

    //敵プレイヤーが自信の行動を始めるまでの時間
    float wait_time = 2f;
    //敵カード行動時の移動にかける時間
    float move_time = 0.3f;
    //敵カード攻撃行動にかける時間
    float attack_time = 0.5f;
    //行動が可能かどうか
    bool can_move = true;
    //敵カード移動処理の回数
    int move_count = 4;

    //敵プレイヤー、自プレイヤーの最大攻撃力
    int max_atk;
    //敵プレイヤーが行動する時に用いる、自プレイヤー、敵プレイヤーのそれぞれのカード操作制御用クラスの添え字番号
    int attack_id;
    /// <summary>
    /// Kept in fields because EnemyAnimation reads both indices later, when it applies damage.
    /// </summary>
    int be_attack_id;
    //敵プレイヤーの行動タイミング管理用の経過時間
    float time;
    /// <summary>
    /// Duration of the current animation leg, switched between move_time and attack_time inside
    /// EnemyAnimation.
    /// </summary>
    float now_time;
    //敵が使用するカードの対象になる敵カード
    GameObject target_card;
    //敵が使用するカード
    GameObject use_deck_card;
    CostManager cost_manager;
    //敵の手札
    GameObject enemy_hands;

    //敵があるカードを行動する時、カードを前に表示するためのソートオーダー
    int movecard_sortingorder = 4;
    /// <summary>
    /// The acting card is drawn at order 4 and put back to 2 afterwards.
    /// </summary>
    int idlecard_sortingorder = 2;

    //この値分、カードを前に移動する（減算して使用する）
    Vector2 move_vector = new Vector2(0, 80);

    /// <summary>
    /// 他クラスから処理を呼ばれた時に必要な変数を取得する
    /// </summary>
    public void Awake()
    {
        playerManagerObject = GameObject.Find("PlayerManager");
        turn_change = GameObject.Find("TurnManager").GetComponent<TurnChange>();
        card_manager = GameObject.Find("CardManager").GetComponent<CardManager>();
        // The CPU spends points from the CostManager on the object named EnemyManager.
        cost_manager = GameObject.Find("EnemyManager").GetComponent<CostManager>();
        enemy_hands = GameObject.Find("EnemyHands");
    }

    /// <summary>
    /// 初期化処理の遅延時間
    /// </summary>
    private void Start()
    {
        // Init runs after one second; the CPU's first action needs at least two seconds, so the
        // arrays are filled before Update reads them.
        Invoke("Init", 1);
    }

    /// <summary>
    /// 自敵プレイヤーのオブジェクトを管理するのに必要な処理をする。
    /// </summary>
    public void Init()
    {
        // Uses the player field's child count for both sides, so this object needs at least as
        // many children.
        for (int i = 0; i < playerManagerObject.transform.childCount; i++)
        {
            player_cards[i] = playerManagerObject.transform.GetChild(i).GetChild(0).gameObject;
            enemy_cards[i] = transform.GetChild(i).GetChild(0).gameObject;
            player_models[i] = player_cards[i].GetComponent<CardModel>();
            enemy_models[i] = enemy_cards[i].GetComponent<CardModel>();
            player_movement[i] = player_cards[i].GetComponent<CardMovement>();
            enemy_movement[i] = enemy_cards[i].GetComponent<CardMovement>();
        }
    }

    /// <summary>
    /// 毎フレームごとに敵の行動のタイミング制御を行う
    /// </summary>
    private void Update()
    {
        //自分のターンになれば敵の行動タイミング制御用経過時間を初期化
        if (turn_change.MyTurn)
        {
            can_move = true;
            time = 0;
            // After a player turn, the CPU waits six seconds into its own turn before acting; the
            // initial 2 only covers an enemy turn that begins before any player-turn frame.
            wait_time = 6;
        }
        else
        {
            //Updateメソッドは1フレーム実行されるたびに処理を行うので処理実行までの経過時間を加算する。
            time = time + Time.deltaTime;

            //経過時間が指定した時間になったら行動する。
            if (time >= wait_time)
            {
                //敵の行動カードを探す
                if (can_move == true)
                {
                    //敵プレイヤは残りコストから使うカードを選択する
                    ChooseHand();

                    //カードの使用条件を満たしていれば使用する
                    if (use_deck_card != null)
                    {
                        // target_card is null at this point on every action, so only no-target
                        // cards take effect on this call.
                        card_manager.UseDeck(target_card, use_deck_card, use_deck_card.GetComponent<CardModel>(), cost_manager);
                    }
                    
                    //生存している敵カードの中で攻撃力が一番大きいカードを選択
                    max_atk = 0;     
                    attack_id = -1;
                    // Only a living card with Power above 0 can become the attacker; if none
                    // qualifies, attack_id stays -1 and no attack is made.
                    for (int i = 0; i < 3; i++)
                    {
                        //敵プレイヤーのカードの添え字を代入
                        if (enemy_models[i].Power > max_atk && enemy_movement[i].Alive == true)
                        {
                            max_atk = enemy_models[i].Power;
                            attack_id = i;
                            target_card = enemy_cards[attack_id];                            
                        }
                    }

                    //使用カードがあれば対象カードに使用する
                    if (use_deck_card != null)
                    {
                        // Now target_card is the strongest living CPU card, so a heal or power-up
                        // card lands on it. A no-target card used above is still here until the end
                        // of the frame, and UseDeck's target switch returns on it.
                        card_manager.UseDeck(target_card, use_deck_card, use_deck_card.GetComponent<CardModel>(), cost_manager);
                    }

                    //行動実行用経過時間を初期化(攻撃に伴うアニメーションを掻き消され無いようにする)
                    time = 0;
                    //処理を行うまでの待機時間を長くする
                    wait_time = 2;
                    //攻撃ターゲットを初期化する(攻撃不可の場合に使用されるのを防止する)
                    target_card = null;
                    
                    //自プレイヤーのカードの攻撃力の中で一番大きいカードを選択
                    max_atk = 0;
                    // Mirrors the attacker search on the player's field; with no living card of
                    // Power above 0, the index stays at -1.
                    be_attack_id = -1;
                    for (int i = 0; i < 3; i++)
                    {
                        //自プレイヤーのカードの添え字を代入
                        if (player_models[i].Power > max_atk && player_movement[i].Alive == true)
                        {
                            max_atk = player_models[i].Power;
                            be_attack_id = i;
                        }
                    }
                    //敵カードの攻撃動作を実行する
                    if (attack_id >= 0 && be_attack_id >= 0)
                    {
                        // EnemyAnimation first waits until time passes the new wait_time of two
                        // seconds.
                        StartCoroutine(EnemyAnimation(enemy_cards[attack_id], player_cards[be_attack_id]));
                    }
                    // Set even when no attack starts, so the CPU acts once per turn.
                    can_move = false;
                }
            }
        }
    }
    /// <summary>
    /// 現在のコストの合計値との差が小さい、使用可能な物を選んでいる。
    /// </summary>
    void ChooseHand()
    {
        //敵の手札をリスト化する
        var enemy_hand = new List<CardModel>();

        for (int i = 0; i < enemy_hands.transform.childCount; i++)
        {           
            enemy_hand.Add(enemy_hands.transform.GetChild(i).GetComponent<CardModel>());
        }

        // Starting at 0 means only cards costing at least 1 can be chosen.
        int max_cost = 0;

        //リストの中で現在のコストの合計値との差が小さい、使用可能な物を選んでいる
        for (int i = 0; i < enemy_hand.Count; i++)
        {
            if (enemy_hand[i].Cost <= cost_manager.CurrentCostPoint)
            {
                // Strict greater-than keeps the first card on ties: costs 1, 3, 3 with 3 points
                // choose the first 3-cost card.
                if (enemy_hand[i].Cost > max_cost)
                {
                    max_cost = enemy_hand[i].Cost;
                    use_deck_card = enemy_hand[i].gameObject;                  
                }
            }
        }
    }

    /// <summary>
    /// 敵の行動アニメーション処理
    /// 上、対象、敵カードの位置のベクトルを算出してスムーズに動かす。
    /// </summary>
    IEnumerator EnemyAnimation(GameObject attack_card, GameObject target_card)
    {
        
        // Polls the time field that Update advances during the enemy turn.
        while (time < wait_time)
        {
            yield return null;
        }

        attack_card.GetComponent<Canvas>().sortingOrder = movecard_sortingorder;

        //アニメーション用コンポーネント取得
        RectTransform rect = attack_card.transform.parent.gameObject.GetComponent<RectTransform>();
        RectTransform target_rect = target_card.transform.parent.gameObject.GetComponent<RectTransform>();

        //カードの最初の座標
        Vector2 initial_position = rect.anchoredPosition;
        //ターゲットの座標
        Vector2 target_pos = target_rect.anchoredPosition;
        //対象の座標になるための移動座標を計算(カードを少しだけ前に動かす)
        Vector2 to_target_pos = rect.anchoredPosition - move_vector;
        //経過時間
        float elapsedTime = 0f;

        //移動する行動が4種類
        Vector2[,] moves = {
            {initial_position, to_target_pos},
            { to_target_pos, target_pos },
            { target_pos, to_target_pos },
            { to_target_pos, initial_position }
        };

        //i = moves配列の行

        now_time = move_time;
        // Legs: 80 units down, to the target, back to that point, home, taking 0.3, 0.5, 0.5 and
        // 0.3 seconds, 1.6 in all.
        for (int i = 0; i < move_count; i++)
        {
            elapsedTime = 0f;

            Vector2 startPosition = moves[i, 0];
            Vector2 endPosition = moves[i, 1];

            while (elapsedTime < now_time)
            {
                rect.anchoredPosition = Vector2.Lerp(startPosition, endPosition, elapsedTime / now_time);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            //アニメーションが4種類あるから連続で実行してしまわないようにiのタイミングで区切る
            if (i == 0)
            {
                //ターゲットの位置ベクトルを算出
                Vector3 target = target_card.transform.position - attack_card.transform.position;

                //敵の行動カードをtargetの方向を向かせる
                attack_card.transform.rotation = Quaternion.FromToRotation(Vector3.down, target);

                //攻撃準備から攻撃する場所に移行するアニメーションにかける時間
                now_time = attack_time;
            }
            // Damage is applied when the card reaches the target; AttackProcess also starts the
            // turn switch.
            if (i == 1)
            {
                //ダメージ処理
                card_manager.AttackProcess(enemy_models[attack_id], player_models[be_attack_id], target_card);
            }
            // After the return to the forward point the rotation is reset and the last leg uses
            // move_time again.
            if (i == 2)
            {
                //方向を戻す
                attack_card.transform.rotation = Quaternion.FromToRotation(Vector3.down, Vector3.zero);
                //戻るアニメーションの時間を戻す
                now_time = move_time;
            }
        }

        // Restores idle order and snaps exactly home, because the last lerp frame stops short.
        attack_card.GetComponent<Canvas>().sortingOrder = idlecard_sortingorder;
        rect.anchoredPosition = initial_position;
    }
}
