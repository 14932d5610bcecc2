// The host's part: what Unity does for the main scene. It sets the screen size, loads and starts the
// scene, then turns each line of standard input into time, a tap, a closed ad or a button press, and
// prints what changed on the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UIFields: With DeclaredOnly, reflection sees only UIManager's own fields and none inherited from
/// MonoBehaviour. With NonPublic, it also reaches private [SerializeField] fields, as the editor
/// would.
/// </summary>
public static class Program
{
    const BindingFlags UIFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Each object named here gets an Animator in LoadScene, so Describe can report the last
    /// trigger set on it.
    /// </summary>
    static readonly string[] Animated = { "RollingWood", "KnifeGenerator", "MiniGameBG", "KnifeStuckCountText", "MiniGameScoreText" };
    /// <summary>
    /// These objects are switched off only after all wiring is done. Each name may hold a
    /// GameObject or a component.
    /// </summary>
    static readonly string[] HiddenAtStart = { "EarnedMoneyPanel", "CheatPanel", "TutorialPanel", "PurchaseTutorialPanel", "AutoFlipTutorialPanel", "SkinPanel", "TimeWarpPanel", "PooEmoji", "ImageX10", "HUD_RollingWoodMode", "RollingWoodObject" };

    /// <summary>
    /// A UIManager field's value, serialized privately or not.
    /// </summary>
    public static T Field<T>(UIManager ui, string name)
    {
        // A name that is not a field gives null from GetField, so the call throws
        // NullReferenceException. A field of another type throws InvalidCastException.
        return (T)typeof(UIManager).GetField(name, UIFields).GetValue(ui);
    }

    /// <summary>
    /// Builds the main scene as the editor wires it: the managers on one object, and a blank object
    /// named after each serialized UIManager field. Started by the next frame.
    /// </summary>
    public static UIManager LoadScene()
    {
        // All managers sit on one object. AddComponent runs Awake and OnEnable at once, but Start
        // waits for the first Engine.Run, so every reference set below is in place before any
        // Start reads it.
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.skinsManager = game.gameObject.AddComponent<SkinsManager>();
        game.backgroundManager = game.gameObject.AddComponent<BackgroundManager>();
        game.groundManager = game.gameObject.AddComponent<GroundManager>();
        game.shopManager = game.gameObject.AddComponent<ShopManager>();
        game.tutorialManager = game.gameObject.AddComponent<TutorialManager>();
        // A disabled behaviour gets neither Start nor Update from Engine.Run until something
        // enables it. In the tests, the idle tutorial does this.
        game.tutorialManager.enabled = false;
        game.inputManager = game.gameObject.AddComponent<InputManager>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        game.uiManager = ui;
        // Only public or [SerializeField] fields of type GameObject or Component are filled here.
        // Colours, arrays and other values are set by hand below. Each component field gets its
        // own object named after the field.
        foreach (FieldInfo field in typeof(UIManager).GetFields(UIFields))
        {
            if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
            {
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(ui, new GameObject(field.Name));
                }
                else if (field.FieldType.IsSubclassOf(typeof(Component)))
                {
                    field.SetValue(ui, new GameObject(field.Name).AddComponent(field.FieldType));
                }
            }
        }
        // Both fields then point to one button, so Screenshot reports its changes under both
        // names.
        ui.SkinButton = ui.skinButton;
        ui.failRedColor = new Color(1, 0.2f, 0.2f, 1);
        ui.iceBlueColor = new Color(0.6f, 0.9f, 1, 1);
        ui.falseCountImage.fillAmount = 0;
        // The array field is skipped by the loop above, so its two colliders are made here.
        // Screenshot lists them by index.
        ui.woodColliders = new[] { new GameObject("WoodCollider1").AddComponent<Collider2D>(), new GameObject("WoodCollider2").AddComponent<Collider2D>() };
        foreach (string name in Animated)
        {
            // ObjectOf lets the field hold either a GameObject or a component such as a Text.
            ObjectOf(Field<object>(ui, name)).AddComponent<Animator>();
        }
        ui.RollingWoodObject.AddComponent<Rigidbody2D>();
        game.rollManager = ui.RollingItemManagerTransform.AddComponent<RollManager>();

        // One sword card is placed under SwordContentPanel, with its level Text as a child, so the
        // shop has a card to refresh.
        GameObject card = new GameObject("SwordCard");
        card.transform.SetParent(Field<GameObject>(ui, "SwordContentPanel").transform);
        SwordShopScript swordCard = card.AddComponent<SwordShopScript>();
        swordCard.levelText = new GameObject("LevelText").AddComponent<UnityEngine.UI.Text>();
        swordCard.levelText.transform.SetParent(card.transform);

        foreach (string name in HiddenAtStart)
        {
            // Deactivating the objects last keeps them hidden when the first frame starts.
            ObjectOf(Field<object>(ui, name)).SetActive(false);
        }
        return ui;
    }

    static GameObject ObjectOf(object value)
    {
        // A GameObject passes through unchanged; anything else is cast to Component. A value that
        // is neither throws InvalidCastException, and null throws NullReferenceException.
        return value as GameObject ?? ((Component)value).gameObject;
    }

    /// <summary>
    /// What a player sees of each UIManager object, the wood colliders, the money and the ads.
    /// </summary>
    static Dictionary<string, string> Screenshot(UIManager ui)
    {
        // Each key is "<field> <property>" and each value a string, so PrintChanges can diff two
        // snapshots by plain string comparison. Fields still null fail the type test and are
        // skipped.
        Dictionary<string, string> shown = new Dictionary<string, string>();
        foreach (FieldInfo field in typeof(UIManager).GetFields(UIFields))
        {
            object value = field.GetValue(ui);
            if (value is GameObject || value is Component)
            {
                Describe(shown, field.Name, ObjectOf(value));
            }
        }
        for (int i = 0; i < ui.woodColliders.Length; i++)
        {
            shown["woodColliders[" + i + "] enabled"] = ui.woodColliders[i].enabled.ToString();
        }
        // The money uses invariant culture with no grouping: 1234.5 prints as "$ 1234.5".
        shown["money"] = "$ " + ui.gameManager.Money.ToString(CultureInfo.InvariantCulture);
        // Shows the kind of ad currently open, or "none" when no ad is showing.
        shown["ad"] = VoodooSauce.adShowing ?? "none";
        shown["cross promo"] = VoodooSauce.crossPromoShown ? "shown" : "hidden";
        return shown;
    }

    static void Describe(Dictionary<string, string> shown, string name, GameObject gameObject)
    {
        shown[name + " shown"] = gameObject.activeSelf.ToString();
        shown[name + " position"] = gameObject.transform.localPosition.ToString();
        shown[name + " scale"] = gameObject.transform.localScale.ToString();
        // This cast holds because the stub's GameObject constructor gives every object a
        // RectTransform.
        shown[name + " size"] = ((RectTransform)gameObject.transform).sizeDelta.ToString();
        // The filter keeps only this object's own behaviours. Children, such as a card's level
        // text, are dropped. Two behaviours of the same type share one key, so the later one wins.
        foreach (Behaviour behaviour in gameObject.GetComponentsInChildren<Behaviour>().Where(b => b.gameObject == gameObject))
        {
            string kind = behaviour.GetType().Name;
            shown[name + " " + kind + " enabled"] = behaviour.enabled.ToString();
            // Each kind adds the one property a player can notice. Behaviours of other kinds
            // report only their enabled flag.
            switch (behaviour)
            {
                case UnityEngine.UI.Text text:
                    shown[name + " text"] = "\"" + text.text + "\"";
                    break;
                case UnityEngine.UI.Button button:
                    shown[name + " interactable"] = button.interactable.ToString();
                    break;
                case UnityEngine.UI.Image image:
                    shown[name + " fill"] = image.fillAmount.ToString(CultureInfo.InvariantCulture);
                    shown[name + " colour"] = image.color.ToString();
                    break;
                case SpriteRenderer sprite:
                    shown[name + " colour"] = sprite.color.ToString();
                    break;
                case Animator animator:
                    shown[name + " trigger"] = animator.lastTrigger;
                    break;
            }
        }
    }

    static void PrintChanges(Dictionary<string, string> before, Dictionary<string, string> after)
    {
        // Only keys that are new or changed are printed. A key missing from the new snapshot is
        // never reported.
        foreach (KeyValuePair<string, string> item in after)
        {
            if (!before.TryGetValue(item.Key, out string old) || old != item.Value)
            {
                Console.WriteLine(item.Key + ": " + item.Value);
            }
        }
    }

    static object Argument(string word, Type type, UIManager ui)
    {
        // An Action parameter is bound to the UIManager method named by the word. An unknown name
        // throws ArgumentException, which Run catches.
        if (type == typeof(Action))
        {
            return Delegate.CreateDelegate(typeof(Action), ui, word);
        }
        if (type == typeof(Vector3))
        {
            // Missing components are padded with zeros: "1,2" gives (1, 2, 0) and "3" gives (3, 0,
            // 0).
            float[] xyz = word.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).Concat(new float[2]).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        // Other types go through Convert.ChangeType, so "24" becomes a double 24 and "true" a
        // bool.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs one command: wait, tap, tap ui, ad, or a public UIManager method as a button calls it.
    /// </summary>
    static void Run(UIManager ui, string[] words)
    {
        // These built-in words take precedence over any UIManager method of the same name.
        switch (words[0])
        {
            case "wait":
                if (words.Length != 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                {
                    Console.WriteLine("bad argument for wait: expected seconds");
                    return;
                }
                // Engine.Run rounds to 1/60 s frames and always runs at least one, so "wait 0"
                // still advances a frame.
                Engine.Run(seconds);
                return;
            case "tap":
                // The tap only counts during a frame, so one is run at once. "tap ui" marks it as
                // landing on the UI.
                Engine.Tap(words.Length > 1 && words[1] == "ui");
                Engine.Run(0);
                return;
            case "ad":
                // This only closes the ad and runs no frame; the ad callbacks run straight away.
                VoodooSauce.CloseAd();
                return;
        }
        // GetMethod finds only public instance methods, inherited ones included. An overloaded
        // name throws AmbiguousMatchException, which Main prints.
        MethodInfo method = typeof(UIManager).GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public);
        if (method == null)
        {
            Console.WriteLine("unknown command: " + words[0]);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] arguments;
        try
        {
            // Words map to parameters by position. Too few words throws IndexOutOfRangeException,
            // and extra words are ignored; "setMoneyHUD 1234.5" passes 1234.5.
            arguments = parameters.Select((p, i) => Argument(words[i + 1], p.ParameterType, ui)).ToArray();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("bad argument for " + words[0] + ": expected " + string.Join(" ", parameters.Select(p => p.ParameterType.Name + " " + p.Name)));
            return;
        }
        // An exception thrown inside the method arrives wrapped in TargetInvocationException, so
        // Main prints the inner one.
        object result = method.Invoke(ui, arguments);
        if (result is IEnumerator routine)
        {
            // A method returning IEnumerator is started as a coroutine on ui. It runs to its first
            // yield at once, and later frames resume it.
            ui.StartCoroutine(routine);
        }
    }

    static void Main(string[] args)
    {
        int width = 1080, height = 1920;
        // Both numbers must parse, or the program prints usage and stops. A single argument is
        // ignored and the default 1080x1920 stays.
        if (args.Length >= 2 && (!int.TryParse(args[0], out width) || !int.TryParse(args[1], out height)))
        {
            Console.WriteLine("usage: example [width height]");
            return;
        }
        // The size is set before LoadScene, so every Start already sees it.
        Screen.SetResolution(width, height, true);
        UIManager ui = LoadScene();
        // The first snapshot is taken before any Start has run. The first frame runs every Start,
        // and the diff prints what that changed.
        Dictionary<string, string> before = Screenshot(ui);
        Engine.Run(0);
        Dictionary<string, string> after = Screenshot(ui);
        PrintChanges(before, after);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split on single spaces with empty entries removed, so blank or space-only
            // lines do nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(ui, words);
            }
            catch (Exception e)
            {
                // A failed command prints the inner exception and the loop goes on. The snapshot
                // below still prints whatever the command changed before failing.
                Console.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
            // Each diff compares against the previous command's snapshot, not the initial one.
            before = after;
            after = Screenshot(ui);
            PrintChanges(before, after);
        }
    }
}
