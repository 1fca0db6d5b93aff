// The start: does the engine's part for the game in src/. It builds each scene that the scripts
// load, with the project's own components and their serialized fields set as a scene would set
// them, runs the frames on the stand-in in stubs/ and takes the player's commands, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // What each scene wires to its buttons, and the validator behind each input.
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    static readonly Dictionary<GameObject, TMP_InputValidator> inputs = new Dictionary<GameObject, TMP_InputValidator>();

    public static void Main(string[] args)
    {
        Console.Write(Begin(args.Length > 0 ? args[0] : "Title"));
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Command(line));
        }
    }

    // Opens the first scene on a fresh engine and runs a second of frames.
    public static string Begin(string scene)
    {
        Engine.Reset();
        buttons.Clear();
        inputs.Clear();
        Scenes();
        SceneManager.LoadScene(scene);
        return Run(1);
    }

    // Does one command, then runs a second of frames (or as long as `wait` says) and shows the screen.
    public static string Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        var args = rest.Split(' ', 2);
        var first = Find(args[0]);
        var second = args.Length > 1 ? Find(args[1]) : null;
        var eventData = new PointerEventData(EventSystem.current) { pointerDrag = first };
        switch (words[0])
        {
            case "click" when first != null && buttons.TryGetValue(first, out var click):
                Do(click);
                break;
            case "click" when Handlers<IPointerClickHandler>(first).Length > 0:
                foreach (var handler in Handlers<IPointerClickHandler>(first)) Do(() => handler.OnPointerClick(eventData));
                break;
            case "press" when GUI.drawn.Contains(rest):
                GUI.pressed = rest;
                break;
            case "drop" when first != null && Handlers<IDropHandler>(second).Length > 0:
                foreach (var handler in Handlers<IDropHandler>(second)) Do(() => handler.OnDrop(eventData));
                break;
            case "collide" when first != null && second != null:
                first.SendMessage("OnCollisionEnter2D", new Collision2D(second));
                second.SendMessage("OnCollisionEnter2D", new Collision2D(first));
                break;
            case "select" when first?.GetComponent<TMP_Dropdown>() != null && args.Length > 1 && int.TryParse(args[1], out var value):
                first.GetComponent<TMP_Dropdown>().value = value;
                break;
            case "type" when first != null && inputs.ContainsKey(first) && args.Length > 1:
                var field = first.GetComponent<TextMeshProUGUI>();
                foreach (var ch in args[1])
                {
                    var text = field.text ?? "";
                    var caret = text.Length;
                    if (inputs[first].Validate(ref text, ref caret, ch) != 0) field.text = text;
                }
                break;
            case "wait" when float.TryParse(rest, out var seconds) && seconds >= 0:
                return Run(seconds);
            default:
                return "cannot do that: " + line.Trim() + "\n";
        }
        return Run(1);
    }

    static void Do(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    // The handlers of the object or, as an event goes up the hierarchy, of its nearest parent that has one.
    static T[] Handlers<T>(GameObject o)
    {
        for (var t = o?.transform; t != null; t = t.parent)
        {
            if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject.GetComponents<T>();
        }
        return new T[0];
    }

    // Names or child indices joined by "/" from a root; only an active object is found.
    static GameObject Find(string path)
    {
        var names = path.Split('/');
        var o = Engine.roots.FirstOrDefault(r => r.name == names[0]);
        foreach (var name in names.Skip(1))
        {
            var children = Enumerable.Range(0, o?.transform.childCount ?? 0).Select(i => o.transform.GetChild(i).gameObject).ToList();
            o = children.FirstOrDefault(c => c.name == name) ?? (int.TryParse(name, out var i) && i >= 0 && i < children.Count ? children[i] : null);
        }
        return o != null && o.activeInHierarchy ? o : null;
    }

    static string Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.isQuitting; i++)
        {
            Engine.Frame();
        }
        var screen = new StringBuilder($"--- {Engine.scene}  {Time.time:0.00}s\n");
        foreach (var root in Engine.roots.ToArray()) Show(root, root.name, screen);
        return screen.Append("buttons: " + string.Join(" | ", GUI.drawn.Distinct()) + "\n").ToString();
    }

    // One line per active object that shows something; a card showing its back shows only that.
    static void Show(GameObject o, string path, StringBuilder screen)
    {
        if (!o.activeSelf) return;
        var text = o.GetComponent<TextMeshProUGUI>();
        var image = o.GetComponent<Image>();
        if (text != null) screen.Append($"{path}: {text.text?.Replace('\n', ' ')}\n");
        if (image != null && image.enabled && (image.sprite != null || image.color.r < 1)) screen.Append($"{path} [{image.sprite?.name}]{(image.color.r < 1 ? " " + image.color : "")}\n");
        if (o.GetComponent<TMP_Dropdown>() != null) screen.Append($"{path} <dropdown {o.GetComponent<TMP_Dropdown>().value}>\n");
        if (buttons.ContainsKey(o)) screen.Append($"{path} <button>\n");
        var t = o.transform;
        var names = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject.name).ToList();
        int from = o.GetComponent<CardModel>() != null && t.GetChild(6).gameObject.activeSelf ? 6 : 0;
        for (int i = from; i < t.childCount; i++)
        {
            var name = names.Count(n => n == names[i]) == 1 ? names[i] : i.ToString();
            Show(t.GetChild(i).gameObject, path + "/" + name, screen);
        }
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    // Adds a component with its serialized fields, given as name and value pairs.
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        var component = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static TextMeshProUGUI Text(string name, GameObject parent = null) => Add<TextMeshProUGUI>(Make(name, parent));

    static Sprite Blank(string name) => new Sprite { name = name };

    static void Button(GameObject o, Action click) => buttons[o] = click;

    static void Scenes()
    {
        Engine.scenes["Title"] = () =>
        {
            var start = Make("StartButton");
            Button(start, Add<ButtonClick>(start, "scene_name", "Lobby").Click);
            var quit = Make("QuitButton");
            Button(quit, Add<ButtonClick>(quit, "scene_name", "").Click);
        };
        Engine.scenes["Lobby"] = () =>
        {
            var playFirst = Make("PlayFirst");
            Add<PlayFirst>(playFirst, "first", Blank("first"), "second", Blank("second"), "scene_name", "Battle");
            Add<Image>(Make("Image", playFirst));
            var turnManager = Make("TurnManager");
            Add<TurnChange>(turnManager);
            Add<DontDestroy>(turnManager);
        };
        Engine.scenes["Battle"] = Battle;
        Engine.scenes["Result"] = () =>
        {
            Add<Result>(Text("ResultText").gameObject);
            var restart = Make("RestartButton");
            Button(restart, Add<ButtonClick>(restart).Restart);
        };
        Engine.scenes["Samples"] = () =>
        {
            var sample = Add<DropdownSample>(Make("DropdownSample"), "text", Text("Text"),
                "dropdownWithoutPlaceholder", Dropdown("DropdownWithoutPlaceholder", 0), "dropdownWithPlaceholder", Dropdown("DropdownWithPlaceholder", -1));
            Button(Make("Button"), sample.OnButtonClick);
            inputs[Text("PhoneNumber").gameObject] = new TMP_PhoneNumberValidator();
        };
    }

    static TMP_Dropdown Dropdown(string name, int value)
    {
        var dropdown = Add<TMP_Dropdown>(Make(name));
        dropdown.value = value;
        return dropdown;
    }

    static void Battle()
    {
        var player = Make("PlayerManager");
        Add<CostManager>(player, "costPointText", Text("PlayerCost"));
        var playerSlots = Slots(player);
        foreach (var slot in playerSlots) Add<DropPlace>(slot);
        var enemy = Make("EnemyManager");
        Add<EnemyManager>(enemy);
        Add<CostManager>(enemy, "costPointText", Text("EnemyCost"));
        var enemySlots = Slots(enemy);
        var playerHands = Make("PlayerHands");
        Add<GridLayoutGroup>(playerHands);
        var enemyHands = Make("EnemyHands");
        Add<GridLayoutGroup>(enemyHands);
        var blackPanel = Make("BlackPanel");
        Add<Image>(blackPanel).enabled = false;
        Add<Canvas>(blackPanel);
        Add<GameManager>(Make("GameManager"), "cardPrefab", Card(), "playerHand", playerHands.transform, "enemyHand", enemyHands.transform,
            "playerFieldLeft", playerSlots[0].transform, "playerFieldCenter", playerSlots[1].transform, "playerFieldRight", playerSlots[2].transform,
            "enemyFieldLeft", enemySlots[0].transform, "enemyFieldCenter", enemySlots[1].transform, "enemyFieldRight", enemySlots[2].transform,
            "p_deck", Deck(), "p_hand", new List<CardEntity>(), "e_deck", Deck(), "e_hand", new List<CardEntity>());
        var contact = Make("Contact");
        contact.SetActive(false);
        Add<CardManager>(Make("CardManager"), "contact_object", contact, "contact_text", Add<TextMeshProUGUI>(contact), "enemyCards", enemySlots.ToList());
        Text("TurnChangeObject");
        Text("TurnText");
        var winLose = Make("WinLose");
        Add<WinLose>(winLose, "p_card1", playerSlots[0], "p_card2", playerSlots[1], "p_card3", playerSlots[2],
            "e_card1", enemySlots[0], "e_card2", enemySlots[1], "e_card3", enemySlots[2]);
        Add<DontDestroy>(winLose);
        Add<EventSystem>(Make("EventSystem"));
    }

    static GameObject[] Slots(GameObject side) => new[] { "Left", "Center", "Right" }.Select(name => Make(name, side)).ToArray();

    // 20 hand cards, IDs 4 to 10 in turn.
    static List<CardEntity> Deck() => Enumerable.Range(0, 20).Select(i => Resources.Load<CardEntity>("CardEntityList/Card" + (4 + i % 7))).ToList();

    // The card prefab: outside the scene, so it gets no messages and is not found.
    static GameObject Card()
    {
        var card = Make("Card");
        Engine.roots.Remove(card);
        Add<Canvas>(card).sortingOrder = 2;
        Add<Image>(card);
        Add<Outline>(card).enabled = false;
        Add<CardModel>(card);
        var icon = Add<Image>(Make("Icon", card));
        var texts = new[] { "Name", "Power", "HP", "Ability" }.Select(name => Text(name, card)).ToArray();
        var costPanel = Make("CostPanel", card);
        var back = Make("Back", card);
        Add<Image>(back).sprite = Blank("back");
        back.SetActive(false);
        Add<CardView>(card, "iconImage", icon, "nameText", texts[0], "powerText", texts[1], "HPtext", texts[2], "abilityText", texts[3],
            "Costpanel", costPanel, "costText", Text("Cost", costPanel));
        Add<CardMovement>(card);
        Add<CardController>(card);
        return card;
    }
}
