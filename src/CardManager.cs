/*
 * Drives every card action on the battle screen: player clicks arrive through OnClickCard,
 * OnClickDeck and SetAttackTarget, and Attack, Use and Cancel are called from the buttons
 * CardMovement draws. The selected field card (up_card), the pending deck card (use_deck_card) and
 * the click_deck and attacking flags are shared state that the handlers check and clear, and Set
 * must fill the scene references before any handler runs. An attack runs SetAttackTarget, then
 * AttackAnimation, then AttackProcess, which applies damage and starts the turn switch. A deck
 * card runs Use, then UseDeck, then one effect method; heal and power-up cards wait for a second
 * click on a player card. EnemyManager reuses UseDeck and AttackProcess for the CPU side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// カードのアクション処理を行うクラス
/// </summary>
public class CardManager : MonoBehaviour
{
    [SerializeField]
    private GameObject contact_object;
    [SerializeField]
    private TextMeshProUGUI contact_text;
    /// <summary>
    /// Enemy field slots as parent objects; SetAttackTarget only takes a clicked object found in
    /// this list, and each slot's first child carries the CardModel.
    /// </summary>
    [SerializeField]
    List<GameObject> enemyCards = new List<GameObject>();
    
    /// <summary>
    /// Slot of the current attack target, set by SetAttackTarget and read when AttackAnimation
    /// reaches it.
    /// </summary>
    GameObject enemy_card;
    /// <summary>
    /// Player card selected for attack, or the target chosen for a pending deck card; null when
    /// nothing is selected.
    /// </summary>
    GameObject up_card;
    TurnChange turn_change;
    //クリックしたデッキカード
    GameObject use_deck_card;
    //クリックしたデッキカードのモデル
    CardModel use_deck_model;
    //ゲーム全体を管理するマネージャークラス
    GameManager game_manager;
    //デッキクリック中の判定
    bool click_deck = false;
    //攻撃アニメーション中の判定
    bool attacking = false;

    //攻撃対象位置
    Vector3 target_pos;
    //コスト管理クラス
    CostManager cost_manager;
    //プレイヤーの手札の親オブジェクト
    Transform player_hand;
    //エネミーの手札の親オブジェクト
    Transform enemy_hand;
    //勝敗管理クラス
    WinLose win_lose;

    //アニメーション用
    RectTransform upTrans;
    RectTransform downTrans;
    RectTransform targetTrans;

    //操作部分の暗転用
    GameObject black_panel;

    //敵プレイヤー、自プレイヤー全体の親オブジェクト取得用
    GameObject player_manager;
    GameObject enemy_manager;

    //カードの効果管理用
    bool player_damage_half = false;
    /// <summary>
    /// One-shot flags set by DamageHalfProcess for the side whose turn it is; AttackProcess halves
    /// the next hit that side's card takes and clears the flag.
    /// </summary>
    bool enemy_damage_half = false;

    /// <summary>
    /// エネミーカードクリック時の処理 攻撃の準備
    /// </summary>
    public void SetAttackTarget(GameObject o)
    {
        if (up_card == null) return;

        // Only Attack sets Preparation, so enemy clicks are ignored until the attack button has
        // been pressed for the selected card.
        if (up_card.GetComponent<CardMovement>().Preparation)
        {
            black_panel.GetComponent<Image>().enabled = false; //暗転を戻す

            for (int i = 0; i < enemy_manager.transform.childCount; i++)
            {
                // Returns enemy slots from the raised order 5 set by Attack to the idle order 2.
                enemy_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 2; //このオブジェクト以外のソートオーダーを下げる
            }

            foreach (GameObject card in enemyCards)
            {
                if (card == o)
                {
                    enemy_card = card;                
                    break;
                }
            }

            // World-space vector from attacker to target; rotating Vector3.up onto it points the
            // card's top edge at the target.
            target_pos = enemy_card.transform.position - up_card.transform.position;

            //対象の方向を向く
            up_card.transform.rotation = Quaternion.FromToRotation(Vector3.up, target_pos);

            //アニメーション用コンポーネント取得
            upTrans = up_card.transform.parent.gameObject.GetComponent<RectTransform>();
            targetTrans = enemy_card.GetComponent<RectTransform>();

            //アニメーション用変数
            Vector2 start_pos = upTrans.anchoredPosition;
            Vector2 end_pos = targetTrans.anchoredPosition;
            var duration = 0.5f;

            //攻撃処理
            StartCoroutine(AttackAnimation(start_pos, end_pos, duration));
        }
    }

    /// <summary>
    /// 自プレイヤーカードクリック時 攻撃準備、または使用準備。
    /// </summary>
    public void OnClickCard(GameObject clicked_card)
    {
        // While an attack animation runs, up_card is still in use, so clicks are dropped.
        if (attacking) { return; }// 攻撃中は何もしない
        // デッキクリック中ならカードを使用する。
        if (click_deck == true)
        {
            // A deck card is waiting for a target: the clicked card is not raised, only passed to
            // UseDeck as the target.
            up_card = clicked_card;
            black_panel.GetComponent<Image>().enabled = false; // 背景を非表示にする
            for (int i = 0; i < player_manager.transform.childCount; i++)
            {
                player_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 2; // 他のカードのソートオーダーを下げる
            }

            // With a non-null target, UseDeck applies heal or power-up cards; the effect method
            // destroys the deck card.
            UseDeck(up_card, use_deck_card, use_deck_model, cost_manager);
            up_card = null;
            click_deck = false;           
            return;
        }
        else
        {
            // Clicking the raised card again would lift it a second 80 units, so the click is
            // ignored.
            if (up_card == clicked_card) { return; }// 同じカードがクリックされたら何もしない
            if (use_deck_card != null || up_card != null)
            {
                // Lowers any previously raised card and clears a pending deck card before the new
                // selection.
                Cancel(); //別のカードが操作中だったらキャンセル
            }

            up_card = clicked_card;
            up_card.GetComponent<Outline>().enabled = true; // アウトラインを有効にする
            up_card.GetComponent<Canvas>().sortingOrder = 3; // ソートオーダーを上げる

            upTrans = up_card.transform.parent.gameObject.GetComponent<RectTransform>();
           
            //カードを少し上に動かす（複数のコルーチンの衝突防止の為、影響しないオブジェクトを使って座標を上げる）
            //起点
            var start_pos = upTrans.anchoredPosition; 
            //終点
            var end_pos = start_pos + new Vector2(0f, 80f);
            //座標変更にかける時間
            var duration = 0.3f;

            // With duration 0.3, after 0.15 seconds the slot is 40 units up; the 80-unit lift is
            // undone by Cancel or at the end of AttackAnimation.
            StartCoroutine(UpAnimation(start_pos, end_pos, duration));

            // AttackOn makes CardMovement.OnGUI draw the attack button for this card.
            up_card.GetComponent<CardMovement>().AttackOn = true;
        }     
    }

    /// <summary>
    /// デッキクリック時 デッキカードを使う準備
    /// </summary>
    public void OnClickDeck(GameObject deck_card)
    {
        if (attacking) { return; }// 攻撃中は何もしない
        // Any raised field card or earlier deck card is reset first, so only one selection exists
        // at a time.
        if(use_deck_card != null || up_card != null)
        {
            Cancel(); //別のカードが操作中だったらキャンセル
        }

        use_deck_card = deck_card;
        use_deck_model = deck_card.GetComponent<CardModel>();
        use_deck_card.GetComponent<Outline>().enabled = true;
        use_deck_card.GetComponent<Canvas>().sortingOrder = 3;
        // DeckUse makes CardMovement.OnGUI draw the use button; the cost is checked only when it
        // is pressed, in Use.
        deck_card.GetComponent<CardMovement>().DeckUse = true;
    }

    /// <summary>
    /// 必要な変数を取得        
    /// </summary>
    public void Set()
    {
       // Scene objects are found by name; GameObject.Find returns null for a missing name, so the
       // chained .transform and GetComponent calls throw here, and every handler below
       // dereferences these fields.
       player_manager = GameObject.Find("PlayerManager");
       enemy_manager = GameObject.Find("EnemyManager");
       black_panel = GameObject.Find("BlackPanel");
       player_hand = GameObject.Find("PlayerHands").transform;
       enemy_hand = GameObject.Find("EnemyHands").transform;
       turn_change = GameObject.Find("TurnManager").GetComponent<TurnChange>();
       cost_manager = GameObject.Find("PlayerManager").GetComponent<CostManager>();
       game_manager = GameObject.Find("GameManager").GetComponent<GameManager>();
       win_lose = GameObject.Find("WinLose").GetComponent<WinLose>();
    }

    /// <summary>
    /// カードのクリック操作がキャンセルされた時の処理
    /// クリックの状態を取り消し、それぞれフラグ、アニメーション、ソートオーダーを元に戻す。
    /// </summary>
    public void Cancel()
    {
        // Works with nothing selected: each reset below is either guarded or unconditional.
        black_panel.GetComponent<Image>().enabled = false;

        // Resets slots on both fields using the player field's child count, so EnemyManager needs
        // at least as many children as PlayerManager.
        for(int i = 0; i < player_manager.transform.childCount; i++)
        {
            player_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 2;
            enemy_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 2;
        }
        
        // Unity's bool conversion is false both for null and for destroyed objects.
        if (up_card)
        {
            //攻撃対象方面を戻す
            up_card.transform.rotation = Quaternion.FromToRotation(Vector3.up, Vector3.zero);
            up_card.GetComponent<CardMovement>().AttackOn = false;
            up_card.GetComponent<CardMovement>().Preparation = false;

            // A card picked as a deck target was never raised, so the 80-unit lowering only runs
            // when no deck card is waiting.
            if(click_deck == false)
            {
                //アニメーション用コンポーネント取得
                downTrans = up_card.transform.parent.gameObject.GetComponent<RectTransform>();

                //位置を戻す
                Vector2 start_pos = downTrans.anchoredPosition;

                //戻す終点は攻撃を出す前の位置
                Vector2 end_pos = start_pos + new Vector2(0f, -80f);

                //戻す時間
                var duration = 0.3f;

                // DownAnimation reads up_card before its first yield, which runs inside
                // StartCoroutine, so it must start before up_card is cleared below.
                StartCoroutine(DownAnimation(downTrans, start_pos, end_pos, duration));
            }
            up_card = null;
        }

        if (use_deck_card)
        {
            use_deck_card.GetComponent<CardMovement>().DeckUse = false;
            use_deck_card.GetComponent<CardMovement>().Preparation = false;
            use_deck_card.GetComponent<Outline>().enabled = false;
            use_deck_card.GetComponent<Canvas>().sortingOrder = 2;
            use_deck_card = null;
            // Clearing click_deck stops an interrupted heal or power-up from routing the next card
            // click into UseDeck.
            click_deck = false;
        }
    }

    /// <summary>
    /// 攻撃処理
    /// 攻撃準備完了時に呼び出される。
    /// </summary>
    public void Attack()
    {
        // The panel at order 4 dims the screen; enemy slots raised to 5 stay above it and can be
        // clicked as targets.
        black_panel.GetComponent<Image>().enabled = true; //暗転
        black_panel.GetComponent<Canvas>().sortingOrder = 4;
        up_card.GetComponent<CardMovement>().Preparation = true;

        for (int i = 0;i < 3; i++)
        {
            enemy_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 5; //ターゲットはソートオーダー上げる
        }
    }

    /// <summary>
    /// カードを線形補間を使って座標を変えるアニメーション処理
    /// </summary>
    public IEnumerator UpAnimation(Vector2 start, Vector2 end, float dur)
    {
        // Moves the shared upTrans field each frame, so whichever RectTransform it holds at that
        // moment is the one moved.
        var elapsedTime = 0f; //経過時間を初期化

        //指定した時間まで計算していく
        while(elapsedTime < dur)
        {
            //経過時間と指定時間を引数として与える
            upTrans.anchoredPosition = Vector2.Lerp(start, end, elapsedTime / dur);
            // Time is added after the lerp, so the loop never reaches t = 1; the exact end
            // position is set after the loop.
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        //終点の位置を指定
        upTrans.anchoredPosition = end;
    }

    /// <summary>
    /// カードを線形補間を使って座標を変えるアニメーション処理
    /// UpAnimation()と違い、座標を戻していくアニメーション
    /// </summary>
    public IEnumerator DownAnimation(RectTransform t,Vector2 start, Vector2 end, float dur)
    {
        // These resets run synchronously when the coroutine starts, so up_card must not be null at
        // that moment.
        up_card.transform.rotation = Quaternion.FromToRotation(Vector3.up, Vector3.zero);
        up_card.GetComponent<Outline>().enabled = false;
        up_card.GetComponent<Canvas>().sortingOrder = 2;
        up_card.GetComponent<CardMovement>().Preparation = false;

        var elapsedTime = 0f; //経過時間を初期化

        //指定した時間まで計算していく
        while (elapsedTime < dur)
        {
            //経過時間と指定時間を引数として与える
            t.anchoredPosition = Vector2.Lerp(start, end, elapsedTime / dur);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        //終点の位置を指定
        t.anchoredPosition = end;
    }

    /// <summary>
    /// カードを線形補間を使って座標を変えるアニメーション処理
    /// 攻撃時に使われおり、攻撃アニメーション + 座標を戻すアニメーションもしている。
    /// なので、終点で計2つのアニメーション処理を行っている。
    /// </summary>
    public IEnumerator AttackAnimation(Vector2 start, Vector2 end, float dur)
    {
        // Clearing Preparation here means a second enemy click cannot start another attack while
        // this one is in flight, and attacking keeps other clicks from changing up_card until it ends.
        up_card.GetComponent<CardMovement>().Preparation = false;
        attacking = true;

        var elapsedTime = 0f;

        while(elapsedTime < dur)
        {
            upTrans.anchoredPosition = Vector2.Lerp(start, end, elapsedTime / dur);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Damage lands when the attacker reaches the target, between the outward and return legs.
        CardModel attack_model = up_card.GetComponent<CardModel>();
        // enemy_card is the slot; its first child carries the model, the view and CardMovement.
        CardModel be_attack_model = enemy_card.transform.GetChild(0).GetComponent<CardModel>();

        AttackProcess(attack_model, be_attack_model, enemy_card.transform.GetChild(0).gameObject);

        upTrans.anchoredPosition = end;

        elapsedTime = 0f;

        while (elapsedTime < dur)
        {
            // The return leg runs the same path backwards over the same duration.
            upTrans.anchoredPosition = Vector2.Lerp(end,start, elapsedTime / dur);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        downTrans = up_card.transform.parent.gameObject.GetComponent<RectTransform>();

        // start is the raised position from OnClickCard, so 80 units down puts the slot back where
        // it was before selection.
        var d_end_pos = start + new Vector2(0f, -80f);
        // Started before up_card is cleared, because DownAnimation resets up_card's rotation,
        // outline, order and Preparation in its first step.
        StartCoroutine(DownAnimation(downTrans, start, d_end_pos, dur));

        up_card.GetComponent<Outline>().enabled = false;
       
        upTrans.anchoredPosition = start;
        up_card = null;
        // Clearing attacking lets OnClickCard and OnClickDeck respond again.
        attacking = false;
    }

    /// <summary>
    /// 攻撃処理
    /// 攻撃カードの攻撃力-防御カードの耐久力。
    /// 
    /// </summary>
    public void AttackProcess(CardModel attack_cModel, CardModel be_attack_cModel, GameObject be_attack_card)
    {
       //自プレイヤーのカードで、被攻撃カードをした場合はダメージが半分になる効果を受けているなら。
       if(be_attack_card.tag != "CPU" &&  player_damage_half == true)
       {
            // Halved damage uses integer division: Power 5 removes 2 HP, not 2.5.
            be_attack_cModel.HP = be_attack_cModel.HP - (attack_cModel.Power / 2);
            player_damage_half = false;
        }
       //敵プレイヤーのカードで、被攻撃カードをした場合
       else if (be_attack_card.tag == "CPU" && enemy_damage_half == true)
       {
            // Same halving when a CPU card is hit while enemy_damage_half is set; each flag covers
            // only one hit.
            be_attack_cModel.HP = be_attack_cModel.HP - (attack_cModel.Power / 2);
            enemy_damage_half = false;
        }
        else
        {
            // Without a pending halving the full Power is subtracted: HP 6 hit by Power 4 leaves
            // 2.
            be_attack_cModel.HP = be_attack_cModel.HP - attack_cModel.Power;
        }
    
       // At 0 or below, CardMovement.Dead greys and disables the card, WinLose.Dead is called, and
       // HP is clamped to 0.
       if(be_attack_cModel.HP <= 0)
        {
            be_attack_card.GetComponent<CardMovement>().Dead();
            win_lose.Dead();
            be_attack_cModel.HP = 0;
        }
        // The view refreshes after the clamp, so a defeated card shows 0 rather than a negative
        // value; every attack then ends the turn.
        be_attack_card.GetComponent<CardView>().Show(be_attack_cModel);

        //現在のターンを終了し、次のターンに移行する。
        turn_change.StartCoroutine("TurnSwitch");       
    }

    /// <summary>
    /// 使用処理
    /// 条件を満たすと、クリック不可にして暗転、再びデッキカードを操作できるようにフラグを変更後、
    /// 引数により効果処理を行う。
    /// </summary>
    public void Use()
    {
        // Affordable when current points are at least the card's cost: 3 points pays for a 3-cost
        // card.
        if(cost_manager.CurrentCostPoint >= use_deck_model.Cost)
        {
            black_panel.GetComponent<Image>().enabled = true;
            black_panel.GetComponent<Canvas>().sortingOrder = 4;
            use_deck_card.GetComponent<CardMovement>().Preparation = true;
            // Raises the first three player slots above the dimming panel so one can be clicked as
            // the target.
            for (int i = 0; i < 3; i++)
            {
                player_manager.transform.GetChild(i).transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 5;
            }
            // click_deck makes the next OnClickCard call apply the deck card to the clicked card
            // instead of selecting it.
            click_deck = true;
            // With up_card normally null here, only draw, cost-up and damage-half cards act now;
            // for heal and power-up cards UseDeck returns and the dimmed screen waits for a target
            // click.
            UseDeck(up_card, use_deck_card, use_deck_model, cost_manager);
        }
        //条件を満たせない（コストが足りない）
        else
        {           
            // Not affordable: the selection is reset and a message shows for two seconds.
            Cancel();
            //コンタクト用テキストを変更
            contact_text.text = "このカードは\n使用できません";
            StartCoroutine("Contact");           
        }
    }

    /// <summary>
    /// クリックしたカードの種類に応じて、効果処理を行う
    /// </summary>
    public void UseDeck(GameObject target_card, GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        //対象カードがない場合
        if (target_card == null)
        { 
            // IDs 4, 8 and 9 need no target; any other ID returns without effect, so a target card
            // stays pending.
            switch (deck_model.CardID)
            {
                //ドローカード
                case 4:
                    DrawProcess(deck_card, deck_model, cost_manager);
                    //エネミーがドローした場合はtrue、それ以外はfalse
                    game_manager.HandAlignment(deck_card.transform.parent.transform, false);
                    break;
                //コストアップカード
                case 8:                    
                    CostUpProcess(deck_card, deck_model, cost_manager);
                    // Destroy is deferred to the end of the frame, so deck_card and its parent can
                    // still be read for HandAlignment after the effect method.
                    game_manager.HandAlignment(deck_card.transform.parent.transform, false);
                    break;
                //ダメージ半分カード
                case 9:
                    DamageHalfProcess(deck_card, deck_model, cost_manager);
                    break;
                default:
                    return;
            }
            //エネミーの行動だった場合、行動とカードのコンタクトを表示
            if (turn_change.MyTurn == false)
            {               
                // Only shown on the enemy's turn, so the player sees what the CPU played.
                contact_text.text = "相手が" + deck_model.CardName + "を使用しました。";
                StartCoroutine("Contact");
            }
            return;
        }

        //回復カードか強化カードだった場合
        switch (deck_model.CardID)
        {
            //回復カードだった場合
            case 5:
            case 10:
                // IDs 5 and 10 both heal by the card's Effect.
                HealProcess(target_card, deck_card, deck_model, cost_manager);
                game_manager.HandAlignment(deck_card.transform.parent.transform, false);
                break;
            //攻撃力or防御力アップカードだった場合
            case 6:
            case 7:
                PowerUpProcess(target_card, deck_card, deck_model, cost_manager);
                game_manager.HandAlignment(deck_card.transform.parent.transform, false);
                break;
            default:
                // Cards without a target effect return here with no message, including one already
                // used in the no-target branch.
                return;
        }

        //エネミーの行動だった場合、行動とカードのコンタクトを表示
        if (turn_change.MyTurn == false)
        {
            // Names both the targeted card and the deck card used on it.
            contact_text.text = "相手が" + target_card.GetComponent<CardModel>().CardName + "に\n" + deck_model.CardName + "を使用しました。";
            StartCoroutine("Contact");
        }
    }

    /// <summary>
    /// 回復処理
    /// </summary>
    public void HealProcess(GameObject target_card, GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        // Affordability is checked beforehand: by Use for the player and by ChooseHand for the
        // CPU.
        cost_manager.ReduceCostPoint(deck_model.Cost);

        CardModel t_model = target_card.GetComponent<CardModel>();
        // No cap is applied: HP 3 healed by Effect 4 becomes 7.
        t_model.HP += deck_model.Effect;

        target_card.GetComponent<CardView>().Show(t_model);

        Destroy(deck_card);
    }

    /// <summary>
    /// 強化処理（攻撃力or防御力を上げる）
    /// </summary>
    public void PowerUpProcess(GameObject target_card, GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        cost_manager.ReduceCostPoint(deck_model.Cost);

        CardModel t_model = target_card.GetComponent<CardModel>();
        // Power 2 with Effect 3 becomes 5, and AttackProcess reads this same field as damage.
        t_model.Power += deck_model.Effect;

        target_card.GetComponent<CardView>().Show(t_model);

        Destroy(deck_card);
    }

    /// <summary>
    /// ドロー処理
    /// </summary>
    public void DrawProcess(GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        cost_manager.ReduceCostPoint(deck_model.Cost);

        // The hand drawn into follows whose turn it is, so the same card works for both sides.
        if (turn_change.MyTurn == true)
        {
            //自分のターンの場合は自分の手札に対してドロー
            game_manager.DrawCard(player_hand, false);           
        }
        else
        {
            //エネミーのターンの場合は敵の手札に対してドロー
            game_manager.DrawCard(enemy_hand, true);
        }

        //キャンセル処理の後、暗転してるので一時的に戻す。
        click_deck = false;
        // Cancel hides the panel, resets slot orders and clears use_deck_card, which Use left set.
        Cancel();

        //使ったカードを削除
        Destroy(deck_card);
    }

    /// <summary>
    /// コストアップ処理
    /// </summary>
    public void CostUpProcess(GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        cost_manager.ReduceCostPoint(deck_model.Cost);
        // Pays the card's cost first, then passes Effect to MaxCostPoint.
        cost_manager.MaxCostPoint(deck_model.Effect);

        //キャンセル処理の後、暗転してるので一時的に戻す。
        click_deck = false;
        Cancel();

        Destroy(deck_card);
    }

    /// <summary>
    /// Arms the damage-half flag for the side whose turn it is, then clears the selection the same
    /// way as the other no-target cards.
    /// </summary>
    private void DamageHalfProcess(GameObject deck_card, CardModel deck_model, CostManager cost_manager)
    {
        cost_manager.ReduceCostPoint(deck_model.Cost);

        if (turn_change.MyTurn == true)
        {
            // The player's flag is used up the next time a player card is hit.
            player_damage_half = true;
        }
        else
        {            
            enemy_damage_half = true;
        }

        //キャンセル処理の後、暗転してるので一時的に戻す。
        click_deck = false;
        Cancel();

        Destroy(deck_card);
    }

    //相手のオブジェクトとして動かすとおかしくなるので、自身のオブジェクトを動かして、コンタクトを表示する。
    private IEnumerator Contact()
    {
        // Overlapping calls are not merged: the first call hides the popup two seconds after it
        // started, even if a newer message is showing.
        contact_object.SetActive(true);

        yield return new WaitForSeconds(2f);

        contact_object.SetActive(false);
        yield return null;
    }
}
