/*
 * Turns pointer clicks on a card into CardManager calls and draws IMGUI buttons for the card's
 * current state. Clicks only count on the player's turn while the card is alive, and the tag picks
 * the route: Deck cards, other player cards and CPU cards each go to a different handler.
 * CardManager sets and clears the AttackOn, Preparation and DeckUse flags, which decide the
 * buttons OnGUI shows. Dead greys the card and clears Alive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// カードの操作に関わるクラス
/// </summary>
public class CardMovement : MonoBehaviour,IPointerClickHandler
{
    public Transform cardParent;
    [SerializeField]
    private GUISkin skin;
    CardManager card_manager;
    TurnChange turn_change;
    //カードのクリック操作状態を判定するフラグ
    bool attackOn = false;
    //攻撃対象カードが選ばれて攻撃準備段階かを判断するフラグ
    bool preparation = false;
    bool deckUse = false;
    //ボタンの座標
    Rect button_pos = new Rect(1550,800, 300, 100);
    /// <summary>
    /// Attack and use share one rectangle; cancel sits 150 pixels below it, in fixed screen pixels.
    /// </summary>
    Rect cancel_button_pos = new Rect(1550, 950, 300, 100);

    //カードが生存しているか
    bool alive = true;
    public bool Alive { get => alive; set => alive = value; }

    //生存していない時のビジュアル変化を行う変数。
    Color deadColor = Color.gray;

    public bool AttackOn { get => attackOn; set => attackOn = value; }
    public bool Preparation { get => preparation; set => preparation = value; }
    public bool DeckUse { get => deckUse; set => deckUse = value; }

    // Start is called before the first frame update
    
    /// <summary>
    /// 必要な変数を取得
    /// </summary>
    void Start()
    {
        card_manager = GameObject.Find("CardManager").GetComponent<CardManager>();
        turn_change = GameObject.Find("TurnManager").GetComponent<TurnChange>();
    }

    /// <summary>
    /// カードがクリックされた時の処理
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if(turn_change.MyTurn && alive == true)
        {
            //デッキカードがクリックされた場合
            if (gameObject.tag == "Deck")
            {
                card_manager.OnClickDeck(gameObject);
            }
              
            //自分の攻撃カードがクリックされた場合
            else if (gameObject.tag != "CPU")
            {
                card_manager.OnClickCard(gameObject);
            }

            //エネミーカードがクリックされた場合
            else
            {
                // The parent slot is passed, because CardManager matches slots against its
                // enemyCards list.
                card_manager.SetAttackTarget(transform.parent.gameObject);
            }
        }
    }
    /// <summary>
    /// ここでキャンセルボタン表示、クリックされた時の処理
    /// </summary>
    public void OnGUI()
    {
        GUI.skin = skin;

        // The flag is tested first, so the button is only drawn while it is set; pressing it
        // clears AttackOn and lets Attack dim the screen.
        if (AttackOn == true && GUI.Button(button_pos,"攻撃"))
        {
            AttackOn = false;//フラグを戻す              
            card_manager.Attack();
        }

        if (DeckUse == true && GUI.Button(button_pos, "使用"))
        {
            //フラグを戻す
            DeckUse = false;            
            card_manager.Use();
        }

        // Preparation keeps cancel visible after the attack or use button has been pressed.
        if (AttackOn == true || DeckUse == true || Preparation == true)
        {
            if (GUI.Button(cancel_button_pos, "キャンセル"))
            {              
                card_manager.Cancel();
            }
        }            
    }

    /// <summary>
    /// カードをdeadColorに変更する。
    /// </summary>
    public void Dead()
    {
        // A card without an Image is still marked dead.
        Image image = gameObject.GetComponent<Image>();
        if (image != null)
        {
            image.color = deadColor;
        }

        //フラグを戻す
        Alive = false;
    }
}
