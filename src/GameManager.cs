/*
 * Sets up and runs a battle. On start it places three fixed cards on each side's field, shuffles
 * both decks and deals the opening hands, and only then finds the two CostManagers. PlayerTurn and
 * EnemyTurn, called later, refill that side's cost and draw one card from the front of its deck.
 * Each drawn CardEntity moves to the matching hand list and is shown as a new prefab instance
 * built from its ID, face down for the CPU.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    GameObject cardPrefab;

    [SerializeField]
    Transform playerHand;

    [SerializeField]
    Transform playerFieldCenter;

    [SerializeField]
    Transform playerFieldLeft;

    [SerializeField]
    Transform playerFieldRight;

    [SerializeField]
    Transform enemyHand;

    [SerializeField]
    Transform enemyFieldCenter;

    [SerializeField]
    Transform enemyFieldLeft;

    [SerializeField]
    Transform enemyFieldRight;

    // プレイヤーのデッキ
    public List<CardEntity> p_deck;

    // プレイヤーの手札
    public List<CardEntity> p_hand;

    // CPUのデッキ
    public List<CardEntity> e_deck;
    
    // CPUの手札
    public List<CardEntity> e_hand;

    //何枚ドローするか
    [SerializeField]
    private int inHand = 5;

    //何枚ドローするか
    [SerializeField]
    private int cpuhand = 5;

    //ターン終了時ごとにデッキから持ってくる
    private int handIndex;

    //最大20枚
    private int maxDeck = 20;

    // スクリプト
    private CostManager enemy_cost;
    /// <summary>
    /// Scratch reference reused by each draw to reach the new card's model for ToggleFace.
    /// </summary>
    private CardModel card_model;
    private CostManager player_cost;

    public CostManager EnemyCost
    {
        get
        {
            return enemy_cost;
        }
    }

    public CostManager PlayerCost
    {
        get
        {
            return player_cost;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        // Order matters here. The decks are shuffled before the opening draws, and player_cost and
        // enemy_cost stay null until the lookups below, so PlayerTurn, EnemyTurn and PlayerCost
        // users must not run before Start.
        StartGame();
        ShuffleDeck();
        PlayerDrawCard(inHand);
        CpuDrawCard(cpuhand);

        // CostManagerスクリプトの取得
        player_cost = GameObject.Find("PlayerManager").GetComponent<CostManager>();
        enemy_cost = GameObject.Find("EnemyManager").GetComponent<CostManager>();

    }

    //ゲームのシーンが開始されたら呼び出される
    void StartGame()
    {
        // Player field slots get card IDs 1, 2 and 3 in centre, right and left order; the CPU side
        // repeats this and tags each card "CPU".
        GameObject put = Instantiate(cardPrefab, playerFieldCenter);
        CardController player_card;
        player_card = put.GetComponent<CardController>();
        player_card.Init(1);

        put = Instantiate(cardPrefab, playerFieldRight);
        player_card = put.GetComponent<CardController>();
        player_card.Init(2);

        put = Instantiate(cardPrefab, playerFieldLeft);
        player_card = put.GetComponent<CardController>();
        player_card.Init(3);

        CardController cpu_card;
        put = Instantiate(cardPrefab, enemyFieldCenter);
        cpu_card = put.GetComponent<CardController>();
        cpu_card.Init(1);
        cpu_card.transform.gameObject.tag = "CPU";

        put = Instantiate(cardPrefab, enemyFieldRight);
        cpu_card = put.GetComponent<CardController>();
        cpu_card.Init(2);
        cpu_card.transform.gameObject.tag = "CPU";

        put = Instantiate(cardPrefab, enemyFieldLeft);
        cpu_card = put.GetComponent<CardController>();
        cpu_card.Init(3);
        cpu_card.transform.gameObject.tag = "CPU";

        // Scene objects named "CardManager" and "TurnManager" must exist, because GameObject.Find
        // returns null otherwise and GetComponent then throws.
        var cm = GameObject.Find("CardManager").GetComponent<CardManager>();
        cm.Set();

        var tm = GameObject.Find("TurnManager").GetComponent<TurnChange>();
        tm.ProcessObjectSet();
    }

    void ShuffleDeck()
    {
        // Fisher–Yates shuffle: walking n down from the end, each slot n swaps with a random index
        // from 0 to n, since Random.Range's int upper bound is exclusive. For 3 cards, slot 2
        // swaps with 0–2, then slot 1 with 0–1.
        int n = p_deck.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            CardEntity value = p_deck[k];
            p_deck[k] = p_deck[n];
            p_deck[n] = value;
        }

        n = e_deck.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            CardEntity value = e_deck[k];
            e_deck[k] = e_deck[n];
            e_deck[n] = value;
        }


    }

    void PlayerDrawCard(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Cards come off the front of the deck. When the deck runs out the loop stops early,
            // so fewer than count cards may be dealt.
            if (p_deck.Count > 0)
            {
                CardEntity drawnCard = p_deck[0];
                p_deck.RemoveAt(0);
                p_hand.Add(drawnCard);

                //手札を視認できるようにする
                GameObject put = Instantiate(cardPrefab, playerHand);
                CardController cc;
                cc = put.GetComponent<CardController>();
                cc.Init(p_hand[p_hand.Count-1].GetCardID());
                // Player hand cards are tagged "Deck" and left face up.
                cc.transform.gameObject.tag = "Deck";
            }
            else
            {
                Debug.Log("デッキにはもうカードが存在しない");
                break;
            }
        }
    }

    void CpuDrawCard(int count)
    {
        for (int i = 0; i < count; i++)
        {
             if (e_deck.Count > 0)
             {
                 CardEntity drawnCard = e_deck[0];
                 e_deck.RemoveAt(0);
                 e_hand.Add(drawnCard);
                
                 //手札を視認できるようにする
                 GameObject put = Instantiate(cardPrefab, enemyHand);
                 CardController cc;
                 cc = put.GetComponent<CardController>();
                 cc.Init(e_hand[e_hand.Count-1].GetCardID());
                card_model = put.GetComponent<CardModel>();
                // CPU hand cards show their back.
                card_model.ToggleFace(put, true);
                 Debug.Log("引かれたカード: " + drawnCard);

             }
             else
             {
                 Debug.Log("デッキにはもうカードが存在しない");
                 break;
             }
        }
    }
    //プレイヤーのターン
    public void PlayerTurn()
    {
        player_cost.TurnEndUpdate();
        DrawCard(playerHand, false);
    }
    //エネミーのターン
    public void EnemyTurn()
    {
        enemy_cost.TurnEndUpdate();
        DrawCard(enemyHand, true);
    }

    //デッキから手札へ
    public void DrawCard(Transform whoseHand, bool back)
    {
        // back selects both the side and the face: true draws from the CPU deck with the back
        // shown, and false draws from the player deck face up. An empty deck leaves everything
        // unchanged.
        List<CardEntity> deck = back ? e_deck : p_deck;

        // デッキにカードがあるか確認
        if (deck.Count > 0)
        {
            // デッキから一枚引く
            CardEntity drawnCard = deck[0];

            // 手札にカードを表示するためのオブジェクトを作成
            GameObject put = Instantiate(cardPrefab, whoseHand);
            card_model = put.GetComponent<CardModel>();
            card_model.ToggleFace(put, back);

            CardController cc = put.GetComponent<CardController>();
            // Each draw tightens the hand's horizontal spacing by 17 so the extra card fits.
            HandAlignment(whoseHand, true);

            if (back)
            {
                e_deck.RemoveAt(0);
                e_hand.Add(drawnCard);
                cc.Init(e_hand[e_hand.Count - 1].GetCardID());
                cc.transform.gameObject.tag = "Deck";
            }
            else
            {
                p_deck.RemoveAt(0);
                p_hand.Add(drawnCard);
                cc.Init(p_hand[p_hand.Count - 1].GetCardID());
                cc.transform.gameObject.tag = "Deck";
            }
        }
    }

    //ターン終了後の場所間隔調整
    public void HandAlignment(Transform whoseHand, bool up)
    {
        if(up)
        {
            // up narrows the GridLayoutGroup's x spacing by 17 and false widens it by 17, so
            // spacing 10 becomes -7 after one draw. The hand needs a GridLayoutGroup, or this line
            // throws.
            whoseHand.GetComponent<GridLayoutGroup>().spacing -= new Vector2(17,0);
        }
        else
        {
            whoseHand.GetComponent<GridLayoutGroup>().spacing += new Vector2(17,0);
        }
    }
}
