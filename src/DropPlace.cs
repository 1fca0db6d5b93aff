/*
 * Accepts a card dropped onto this area. If the dragged object is a card not in the "Character"
 * position and the player has enough cost, the cost is paid, the card is marked used, and then the
 * card is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropPlace : MonoBehaviour, IDropHandler
{
    private CardModel cardModel;
    public void OnDrop(PointerEventData eventData)
    {
        CardController d_card = eventData.pointerDrag.GetComponent<CardController>();
        if (d_card == null)
        {
            return;
        }
        cardModel = d_card.transform.gameObject.GetComponent<CardModel>();

        // GameManagerの取得
        GameManager gm = GameObject.FindFirstObjectByType<GameManager>();

        // gmがnullでなく、d_cardも存在する場合にのみ処理を進める.
        // さらにデッキにあるカードのみ
        if (gm != null && d_card != null && cardModel.CardPosition != "Character")
        {
            //コスト条件
            //maxCostについては先行ターンに置いては1、それ以降は2ターン目3ターン目と増えていく。
            //ターンが終了するたびに、maxCostはインクリメントされる。
            //使用されたコストに準拠して現在のコストはマイナスされ、ターンが終了することに満タンになる。
            if (gm.PlayerCost.CurrentCostPoint >= cardModel.Cost)
            {
                // A card is affordable when current cost is at least its cost. With 2 points, a
                // cost-2 card is played and leaves 0, while a cost-3 card only logs a message.
                d_card.movement.cardParent = transform;
                gm.PlayerCost.ReduceCostPoint(cardModel.Cost);

                //カードの使用に対する処理、パネルの表示等を行う
                d_card.DropField();

                Destroy(d_card.gameObject);
            }
            else
            {
                Debug.Log("このカード使えません。");
            }
        }
    }
}
