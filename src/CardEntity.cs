/*
 * Asset holding one card's base stats, icon and position; CardModel.MakeCardbyID copies these
 * fields into a live card by its ID.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CardEntity", menuName = "Create CardEntity")]
public class CardEntity : ScriptableObject
{
    //カードの番号IDを定義
    [SerializeField]
    int cardID;

    public string name;
    public int cost;
    public int power;
    public int HP;
    public int effect;
    public string ability;
    public string CardPosition;
    public Sprite icon;

    public int GetCardID() { return cardID; }
}
