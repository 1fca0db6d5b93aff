/*
 * Holds the live state of one card. MakeCardbyID copies a stored CardEntity into the fields, and
 * the properties expose them to the view, the controller and the managers. ToggleFace shows or
 * hides the card's back.
 */
using UnityEngine;

public class CardModel : MonoBehaviour
{
    //カード固有の番号IDを定義
    [SerializeField]
    int cardID;

    //カードの名前を定義
    [SerializeField]
    string cardName;

    //カードのコストを定義
    [SerializeField]
    int cost;

    //カードの攻撃力を定義
    [SerializeField]
    int power;

    //カードのヒットポイントを定義
    [SerializeField]
    int hp;

    //TurnEndEffect
    [SerializeField]
    int effect;

    //カードの能力
    [SerializeField]
    string ability;


    //カードの画像アイコンを定義
    [SerializeField]
    Sprite icon;

    //カードがフィールドにあるのか手札にあるのかを記録
    [SerializeField]
    string cardPosition;

    //カードを使用出来るかどうか
    [SerializeField]
    bool canUse;

    //裏面のスプライトに適用するゲームオブジェクトのため
    private GameObject back;

    //カードの表と裏
    public Sprite[] faces;
    public Sprite cardBack;

    public int cardIndex;

    public void MakeCardbyID(int id)
    {
        // The asset path is built from the ID, so ID 2 loads "CardEntityList/Card2". If no such
        // asset exists, the load yields null and the next line throws.
        CardEntity card = Resources.Load<CardEntity>("CardEntityList/Card" + id);
        cardID = card.GetCardID();
        cardName = card.name;
        cost = card.cost;
        power = card.power;
        hp = card.HP;
        effect = card.effect;
        ability = card.ability;
        icon = card.icon;
        // canUse is not copied here and keeps its serialized value.
        cardPosition = card.CardPosition;
    }



    //カードIDのGetter,Setter
    public int CardID
    {
        get { return cardID; }
        set { cardID = value; }
    }

    public string CardName
    {
        get { return cardName; }
        set { cardName = value; }
    }

    public int Cost
    {
        get { return cost; }
        set { cost = value; }
    }

    public int Power
    {
        get { return power; }
        set { power = value; }
    }

    public int HP
    {
        get { return hp; }
        set { hp = value; }
    }

    public int Effect
    {
        get { return effect; }
        set { effect = value; }
    }

    public string Ability
    {
        get { return ability; }
        set { ability = value; }
    }

    public Sprite Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    /// <summary>
    /// CardView shows cost and ability when this is "Deck", and DropPlace refuses cards whose
    /// position is "Character".
    /// </summary>
    public string CardPosition
    {
        get { return cardPosition; }
        set { cardPosition = value; }
    }

    /// <summary>
    /// Set to false by CardController.DropField once the card has been played.
    /// </summary>
    public bool CanUse
    {
        get { return canUse; }
        set { canUse = value; }
    }

    //カードの表面と裏面の表示を切り替える関数
    public void ToggleFace(GameObject cardObject, bool showBack)
    {
        // カードの裏面のゲームオブジェクトを取得
        back = cardObject.transform.GetChild(6).gameObject;

        //showBackがtrueが引数で来たら、false→trueにして裏面のオブジェクトを表示する
        //showBackがfalseが引数で来たら、true→falseにして裏面のオブジェクトを非表示にする
        if(showBack)
        {
            // Activating the back child covers the face. The back is found as child index 6, so
            // the prefab's child order must keep it there or GetChild throws.
            back.SetActive(showBack);
        }
        else
        {
            back.SetActive(showBack);
        }

    }
}
