/*
 * Draws a CardModel onto the card's text fields and icon, and chooses which stats to show from the
 * card's position.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardView : MonoBehaviour
{
    //Card上の名前Text
    [SerializeField]
    TextMeshProUGUI nameText;

    //カード上のpower
    [SerializeField]
    TextMeshProUGUI powerText;

    //カード上のcost
    [SerializeField]
    TextMeshProUGUI costText;

    //カード上のHP
    [SerializeField]
    TextMeshProUGUI HPtext;

    //カード上のability
    [SerializeField]
    TextMeshProUGUI abilityText;

    //Card上の顔アイコンのImage
    [SerializeField]
    Image iconImage;

    [SerializeField]
    GameObject Costpanel;

    //任意のカードからCardView上のTextを作る
    public void Show(CardModel cardmodel)
    {
        //名前をカードに適用
        nameText.text = cardmodel.CardName;
        //画像をカードに適用
        iconImage.sprite = cardmodel.Icon;
        //カードの場所によって、表示を変えています。
        if (cardmodel.CardPosition.Equals("Deck"))
        {
            // A "Deck" card shows its cost, ability and cost panel and hides HP and power; any
            // other position shows HP and power instead. Equals is called on CardPosition, so a
            // null position throws.
            costText.text = cardmodel.Cost.ToString();
            HPtext.gameObject.SetActive(false);
            powerText.gameObject.SetActive(false);
            abilityText.text = cardmodel.Ability;
            Costpanel.SetActive(true);
        }
        else
        {
            // Elements hidden here are not switched back on by either branch.
            costText.gameObject.SetActive(false);
            HPtext.text = cardmodel.HP.ToString();
            powerText.text = cardmodel.Power.ToString();
            abilityText.gameObject.SetActive(false);
            Costpanel.SetActive(false);
        }
    }

    internal void SetCanUsePanel(bool canUse)
    {
        Debug.Log("パネルを表示？");
    }
}
