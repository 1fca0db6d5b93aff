/*
 * Ties one card object's data, display and movement together. Awake picks up the sibling CardView
 * and CardMovement, and Init fills the CardModel from a card ID and draws it. Later calls mark the
 * card as used or apply collision damage. Init must run after Awake, because it relies on view
 * already being set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardController : MonoBehaviour
{
    //CardViewの保有
    public CardView view;

    //CardModelの保有
    public CardModel cardModel;

    //CardMovementを保有
    public CardMovement movement;

    //攻撃力の表示
    public GameObject AttackPower;

    void Awake()
    {
        view = GetComponent<CardView>();
        movement = GetComponent<CardMovement>();
    }

    public void Init(int cardID)
    {
        cardModel = gameObject.GetComponent<CardModel>();
        cardModel.MakeCardbyID(cardID);
        view.Show(cardModel);
    }

    public void SetCardModel(CardModel cm)
    {
        cardModel = cm;
    }

    public void SetCardView(CardView cv)
    {
        view = cv;
    }

    public void DropField()
    {
        //すでに使用された！
        cardModel.CanUse = false;
        view.SetCanUsePanel(cardModel.CanUse);

        // Ray を飛ばして Drop できそうな場所へエビデンス
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, raycastResults);
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        CardModel otherCardModel = collision.gameObject.GetComponent<CardModel>();
        // Only a colliding card whose position is "Character" deals damage. With HP 5 and the
        // other card's Power 2, HP becomes 3 and the card is redrawn.
        if (otherCardModel != null && otherCardModel.CardPosition == "Character")
        {
            cardModel.HP -= otherCardModel.Power;
            view.Show(cardModel);
        }
    }
}
