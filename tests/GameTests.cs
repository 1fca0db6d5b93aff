/*
 * Plays the game end to end through Program's text commands, each of which returns the screen as
 * text that the tests search for lines. Shared static state (Engine.scene, Time.time, GUI.pressed,
 * the loaded scene's objects) is why the assembly turns off parallel tests. Each test starts fresh
 * with Program.Begin. The helpers below find objects by hierarchy path and drive a battle: Battle
 * and Enter set it up with optional decks, Attack performs one player attack, and PlayToResult
 * repeats attacks until the scene leaves Battle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the start as a player does: its scenes, its commands, frames at the fixed step.
public class GameTests
{
    /// <summary>
    /// A deck of twenty copies of card 4; in the hand-card theory, using card 4 leaves six cards in
    /// hand with a ドロー as the sixth.
    /// </summary>
    static readonly int[] Draws = Enumerable.Repeat(4, 20).ToArray();

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static int Count(string name) => GameObject.Find(name).transform.childCount;

    /// <summary>
    /// A slot's index is its child order, 0, 1, 2 for Left, Center, Right; the card is the slot's
    /// first child.
    /// </summary>
    static CardModel Field(string side, int slot) => GameObject.Find(side).transform.GetChild(slot).GetChild(0).GetComponent<CardModel>();

    /// <summary>
    /// The slot's anchored position shows whether a selected card is raised: 0 is resting, 80 is
    /// raised.
    /// </summary>
    static Vector2 Slot(string side, int slot) => GameObject.Find(side).transform.GetChild(slot).GetComponent<RectTransform>().anchoredPosition;

    /// <summary>
    /// Card IDs map to the Resources path CardEntityList/Card{id}, so the order of ids is the draw
    /// order of the deck.
    /// </summary>
    static List<CardEntity> Deck(int[] ids) => ids.Select(id => Resources.Load<CardEntity>("CardEntityList/Card" + id)).ToList();

    static string Battle(bool second = false, int[] player = null, int[] cpu = null)
    {
        Program.Begin("Lobby");
        return Enter(second, player, cpu);
    }

    // From the lobby into the battle; a deck given as card IDs is laid before the battle's first frame.
    static string Enter(bool second, int[] player, int[] cpu)
    {
        if (second) Program.Command("press 先攻後攻入れ替え");
        // The press is handed straight to GUI.pressed, and a single Engine.Frame loads the battle,
        // so the GameManager can be found and its decks replaced before wait 1 returns the first
        // battle screen.
        GUI.pressed = "GAME START";
        Engine.Frame();
        var game = Get<GameManager>("GameManager");
        game.p_deck = player == null ? game.p_deck : Deck(player);
        game.e_deck = cpu == null ? game.e_deck : Deck(cpu);
        return Program.Command("wait 1");
    }

    /// <summary>
    /// mine and theirs are slot indices. Attack selects the player's card, presses 攻撃, then clicks
    /// the CPU's card, and returns the screen after that click.
    /// </summary>
    static string Attack(int mine, int theirs)
    {
        Program.Command($"click PlayerManager/{mine}/0");
        Program.Command("press 攻撃");
        return Program.Command($"click EnemyManager/{theirs}/0");
    }

    /// <summary>
    /// Only cards with HP above 0 count. Ties keep the lower slot, because OrderByDescending is
    /// stable. First throws if a side has no living card, which PlayToResult avoids by stopping
    /// once the scene leaves Battle.
    /// </summary>
    static int Strongest(string side) =>
        Enumerable.Range(0, 3).Where(i => Field(side, i).HP > 0).OrderByDescending(i => Field(side, i).Power).First();

    // The player's strongest living card attacks the CPU's strongest, turn after turn.
    static string PlayToResult()
    {
        var screen = "";
        // 400 rounds bound the loop if a game never ends; the screen stays empty if the scene was
        // not Battle to begin with.
        for (int i = 0; i < 400 && Engine.scene == "Battle"; i++)
        {
            // On the CPU's turn the test only waits one second at a time and lets the CPU play.
            screen = Get<TurnChange>("TurnManager").MyTurn ? Attack(Strongest("PlayerManager"), Strongest("EnemyManager")) : Program.Command("wait 1");
        }
        return screen;
    }

    [Fact]
    public void TitleButtonsOpenTheLobbyAndQuit()
    {
        Program.Begin("Title");
        Assert.StartsWith("--- Lobby", Program.Command("click StartButton"));

        Program.Begin("Title");
        Program.Command("click QuitButton");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LobbySwapsWhoGoesFirstAndStartsTheBattleInThatOrder()
    {
        // Swapping the order before starting makes the battle open on the CPU's turn.
        Assert.Contains("PlayFirst/Image [first]", Program.Begin("Lobby"));
        Assert.Contains("PlayFirst/Image [second]", Program.Command("press 先攻後攻入れ替え"));
        var screen = Program.Command("press GAME START");
        Assert.StartsWith("--- Battle", screen);
        Assert.Contains("TurnText: 相手のターン", screen);
    }

    [Fact]
    public void BattleSetsUpFieldHandsDecksAndCosts()
    {
        var screen = Battle();
        // Both sides start with cards 3, 1, 2 in Left, Center, Right, at the power and HP of their
        // assets.
        foreach (var side in new[] { "PlayerManager", "EnemyManager" })
        {
            int slot = 0;
            foreach (var id in new[] { 3, 1, 2 })
            {
                var asset = Resources.Load<CardEntity>("CardEntityList/Card" + id);
                var card = Field(side, slot++);
                Assert.Equal((id, asset.power, asset.HP), (card.CardID, card.Power, card.HP));
                Assert.Contains($"{side}/{new[] { "Left", "Center", "Right" }[slot - 1]}/Card(Clone)/Name: {asset.name}", screen);
            }
        }
        Assert.Equal(5, Count("PlayerHands"));
        Assert.Equal(5, screen.Split('\n').Count(l => l.StartsWith("EnemyHands/") && l.EndsWith("/Back [back]")));
        // Both players start with 1/1 cost points, five cards in hand and fifteen in the deck; the
        // CPU's hand shows only card backs.
        Assert.Equal((15, 15), (Get<GameManager>("GameManager").p_deck.Count, Get<GameManager>("GameManager").e_deck.Count));
        Assert.Contains("PlayerCost: 1/1", screen);
        Assert.Contains("EnemyCost: 1/1", screen);
        Assert.Contains("TurnText: 自分のターン", screen);
    }

    [Fact]
    public void AttackDamagesTheEnemyCardAndPassesTheTurn()
    {
        // The CPU gets the Draws deck so that its first turn plays the same way in each run.
        Battle(cpu: Draws);
        Program.Command("click PlayerManager/Right/0");
        Program.Command("press 攻撃");
        // OnPointerClick is called directly, with null event data, so the target is clicked
        // without a frame passing before the next step.
        Field("EnemyManager", 1).GetComponent<CardMovement>().OnPointerClick(null);
        // Clicks on another field card and on a hand card while the attack is on its way change nothing.
        Engine.Frame();
        Field("PlayerManager", 0).GetComponent<CardMovement>().OnPointerClick(null);
        GameObject.Find("PlayerHands").transform.GetChild(0).GetComponent<CardMovement>().OnPointerClick(null);
        // The Center card's HP drops from 5 to 1. After four more seconds the turn has passed: the
        // CPU has 2/2 points and has drawn a sixth card.
        Assert.Contains("EnemyManager/Center/Card(Clone)/HP: 1", Program.Command("wait 1"));
        var screen = Program.Command("wait 4");
        Assert.Contains("TurnText: 相手のターン", screen);
        Assert.Contains("EnemyCost: 2/2", screen);
        Assert.Equal(6, Count("EnemyHands"));
        // The CPU's card that takes no target is told as such.
        Assert.Contains("Contact: 相手がドローを使用しました。", Program.Command("wait 2"));
    }

    [Fact]
    public void CancelUndoesTheSelection()
    {
        Battle();
        // Selecting a field card offers 攻撃 and キャンセル.
        Assert.Contains("buttons: 攻撃 | キャンセル", Program.Command("click PlayerManager/Center/0"));
        Assert.Contains("buttons: \n", Program.Command("press キャンセル"));
        Assert.False(Field("PlayerManager", 1).GetComponent<UnityEngine.UI.Outline>().enabled);
        // With the selection cancelled, clicking a CPU card deals no damage.
        Assert.Contains("EnemyManager/Center/Card(Clone)/HP: 5", Program.Command("click EnemyManager/Center/0"));
        // Choosing another card lowers the first one back onto its slot's place.
        Program.Command("click PlayerManager/Center/0");
        Program.Command("click PlayerManager/Right/0");
        Assert.Equal((0f, 80f), (Slot("PlayerManager", 1).y, Slot("PlayerManager", 2).y));
    }

    // Going second, the player's first turn has 2/2 points and six hand cards of one kind.
    [Theory]
    [InlineData(4, null, "PlayerCost: 1/2", "PlayerHands/5/Name: ドロー", 6)]
    [InlineData(8, null, "PlayerCost: 0/3", "PlayerCost: 0/3", 5)]
    [InlineData(5, "PlayerManager/Left/0", "PlayerCost: 1/2", "PlayerManager/Left/Card(Clone)/HP: 9", 5)]
    [InlineData(6, "PlayerManager/Left/0", "PlayerCost: 0/2", "PlayerManager/Left/Card(Clone)/Power: 3", 5)]
    [InlineData(10, null, "PlayerCost: 2/2", "Contact: このカードは 使用できません", 6)]
    public void HandCardsTakeEffectAndCostPoints(int card, string target, string cost, string effect, int hand)
    {
        // Every row plays its card from a deck of that one card, after wait 9 lets the CPU's turn
        // pass. Row 10 keeps 2/2 points and six cards, so a refused card costs nothing and stays
        // in the hand.
        Battle(second: true, player: Enumerable.Repeat(card, 20).ToArray(), cpu: Draws);
        Program.Command("wait 9");
        Program.Command("click PlayerHands/0");
        var screen = Program.Command("press 使用");
        if (target != null) screen = Program.Command("click " + target);
        Assert.Contains(cost, screen);
        Assert.Contains(effect, screen);
        Assert.Equal(hand, Count("PlayerHands"));
    }

    [Fact]
    public void DamageHalfHalvesTheNextHitOnThePlayersCard()
    {
        // Card 9 is used without a target, then Attack(1, 0) ends the player's turn, so the CPU
        // strikes back within wait 15.
        Battle(second: true, player: Enumerable.Repeat(9, 20).ToArray(), cpu: Draws);
        Program.Command("wait 9");
        Program.Command("click PlayerHands/0");
        Program.Command("press 使用");
        Attack(1, 0);
        // The CPU's 魔法使い (4) hits the 戦士 (HP 5) for 2.
        Assert.Contains("PlayerManager/Center/Card(Clone)/HP: 3", Program.Command("wait 15"));
    }

    [Fact]
    public void CpuUsesItsDearestAffordableCardAndItsStrongestLivingCardAttacks()
    {
        // The CPU's whole deck is its hand: costs 1, 2, 3 with 2 points to spend.
        Battle(cpu: new[] { 4, 6, 7, 4, 6 });
        // Attack(2, 2) kills the Right card, which has HP 0 afterwards.
        Attack(2, 2);
        var screen = Program.Command("wait 15");
        // 攻撃の書 went to the 戦士, the strongest still alive, which then took the 魔法使い.
        Assert.Contains("EnemyManager/Center/Card(Clone)/Power: 4", screen);
        Assert.Contains("EnemyCost: 0/2", screen);
        Assert.Equal(4, Count("EnemyHands"));
        Assert.Contains("PlayerManager/Right/Card(Clone)/HP: 0", screen);
        Assert.Contains("PlayerManager/Center/Card(Clone)/HP: 5", screen);
        Assert.Contains("TurnText: 自分のターン", screen);
        Assert.Contains("PlayerCost: 2/2", screen);
        Assert.Equal(6, Count("PlayerHands"));
    }

    [Fact]
    public void DeadCardsGreyOutAndTheLastOneEndsTheGame()
    {
        Battle(player: Draws, cpu: Draws);
        Attack(2, 2);
        Program.Command("wait 15");
        // A dead card is tinted grey at RGBA(0.5, 0.5, 0.5, 1), and clicking it offers no buttons.
        var screen = Program.Command("click PlayerManager/Right/0");
        Assert.Contains("PlayerManager/Right/Card(Clone) [] RGBA(0.5, 0.5, 0.5, 1)", screen);
        Assert.Contains("buttons: \n", screen);
        screen = PlayToResult();
        Assert.StartsWith("--- Result", screen);
        Assert.Contains("ResultText: YOU WIN", screen);
    }

    [Fact]
    public void RestartReturnsToTheLobbyAndTheNextGameHasItsOwnResult()
    {
        // With the same decks, going second ends in YOU LOSE. After the restart, Enter is called
        // without Begin because the restart already lands in the lobby, and going first ends in
        // YOU WIN.
        Battle(second: true, player: Draws, cpu: Draws);
        Assert.Contains("ResultText: YOU LOSE", PlayToResult());
        Assert.StartsWith("--- Lobby", Program.Command("click RestartButton"));
        Enter(false, Draws, Draws);
        Assert.Contains("ResultText: YOU WIN", PlayToResult());
    }

    [Fact]
    public void DroppingAHandCardOnASlotPaysItsCost()
    {
        Battle(player: Draws);
        // Console output is captured to read the refusal message, and it is put back in finally so
        // that later tests still print.
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        try
        {
            // The first drop spends 1 of 1 point and the hand goes from 5 to 4 cards. The second
            // drop, with 0 points left, is refused and the hand stays at 4.
            Assert.Contains("PlayerCost: 0/1", Program.Command("drop PlayerHands/0 PlayerManager/Center"));
            Assert.Equal(4, Count("PlayerHands"));
            Program.Command("drop PlayerHands/0 PlayerManager/Center");
            Assert.Equal(4, Count("PlayerHands"));
            Assert.Contains("このカード使えません。", log.ToString());
            // Dropping a field card, or something that is not a card, onto a slot moves nothing
            // and costs nothing.
            Program.Command("drop PlayerManager/Left/0 PlayerManager/Center");
            var screen = Program.Command("drop PlayerCost PlayerManager/Center");
            Assert.Contains("PlayerManager/Left/Card(Clone)/Name: 騎士", screen);
            Assert.Contains("PlayerCost: 0/1", screen);
            Assert.Equal(4, Count("PlayerHands"));
        }
        finally
        {
            Console.SetOut(output);
        }
    }

    [Fact]
    public void CollisionWithACharacterCardTakesItsPowerOffHP()
    {
        Battle(player: Draws);
        // The 戦士 (3, HP 5) and the CPU's 魔法使い (4, HP 3) hit each other.
        var screen = Program.Command("collide PlayerManager/Center/0 EnemyManager/Right/0");
        Assert.Contains("PlayerManager/Center/Card(Clone)/HP: 1", screen);
        Assert.Contains("EnemyManager/Right/Card(Clone)/HP: 0", screen);
        // A hand card deals nothing, whatever its power.
        GameObject.Find("PlayerHands").transform.GetChild(0).GetComponent<CardModel>().Power = 5;
        // The Left card keeps its full HP of 7.
        Assert.Contains("PlayerManager/Left/Card(Clone)/HP: 7", Program.Command("collide PlayerManager/Left/0 PlayerHands/0"));
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOnceTheyAreChosen()
    {
        Program.Begin("Samples");
        Assert.Contains("Text: Error: Please make a selection", Program.Command("click Button"));
        // Both dropdowns have to be set before the button shows the values instead of the error.
        Program.Command("select DropdownWithPlaceholder 2");
        Program.Command("select DropdownWithoutPlaceholder 1");
        Assert.Contains("Text: Selected values: 1 - 2", Program.Command("click Button"));
    }

    [Fact]
    public void CommandsThatCannotBeDoneChangeNothing()
    {
        Program.Begin("Title");
        // These cover a missing object, a button absent from this scene, a select and a type sent
        // to a button, a wait that is not a number, and an unknown verb.
        foreach (var command in new[] { "click Nowhere", "press GAME START", "select StartButton 1", "type StartButton 1", "wait soon", "jump" })
        {
            Assert.StartsWith("cannot do that", Program.Command(command));
        }
        // Time.time is unchanged, so none of the failed commands ran a frame.
        Assert.Equal(("Title", 1f), (Engine.scene, Time.time));
    }
}
