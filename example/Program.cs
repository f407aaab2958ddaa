/*
 * Builds a small game scene in code, then drives it with one text command per input line until
 * input ends. Build creates each object, attaches components with Add and fills their fields
 * through Link's reflection, including private serialized ones. It calls Engine.LoadScene last, so
 * Awake runs only on components that are already wired. Run splits a line into a command and an
 * object name, and looks that name up among active objects. It then taps buttons, advances frames,
 * kills the character, sends a trigger, sets the next video result, fills the collect panel or
 * prints the hierarchy with Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Kept directly so the collect command reaches this component without a name lookup, which
    /// would fail while its object is inactive.
    /// </summary>
    private static spinagain collect;

    public static void Main()
    {
        Build();
        string line;
        // ReadLine gives null at end of input, which ends the loop and the program.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Build()
    {
        // Clears objects, coroutines and time scale, so Build can run again on a fresh scene, as
        // the tests do many times.
        Engine.NewScene();
        GameObject player = Make("Player");
        MainCharacter character = Add<MainCharacter>(player);
        // The "enter" command hands this Collider to OnTriggerEnter.
        Add<Collider>(player);

        GameObject managers = Make("Managers");
        Add<GameManager>(managers);
        UIManager ui = Add<UIManager>(managers);
        SC_ShopScreen.StorePage skins = new SC_ShopScreen.StorePage { skin_buttons = { Skin("SkinA", managers), Skin("SkinB", managers) } };
        // The skin page is the fourth page, index 3, after three empty ones; skin_buttons[1] on it
        // is SkinB.
        Add<SC_ShopScreen>(managers, "store_pages", new List<SC_ShopScreen.StorePage> { new SC_ShopScreen.StorePage(), new SC_ShopScreen.StorePage(), new SC_ShopScreen.StorePage(), skins });
        // Built inactive, so the panel stays out of Find and Show until something activates it.
        Add<SC_DailyReward>(managers, "panel", Hidden("DailyReward", managers));
        // PlaySoundEffect finds clips by these names; any other name plays nothing.
        Add<SC_SoundManager>(managers, "audioSource", Add<AudioSource>(managers), "clips", new List<AudioClip> { new AudioClip { name = "wheel" }, new AudioClip { name = "tp" } });
        Add<CoinAnimation>(managers, "coinBurst", Hidden("CoinBurst", managers));

        DeathScreenReviveOrSkip death = Add<DeathScreenReviveOrSkip>(Make("DeathScreen"));
        GameObject screen = Make("Screen", death.gameObject);
        GameObject timer = Make("Timer", screen);
        // Arguments alternate field name and value; Revive and Skip both call death.AdRequest, and
        // NoThanks calls death.Failure.
        Link(death, "screen", screen, "timerGameObject", timer, "timerImage", Add<Image>(timer), "timerText", Add<Text>(timer),
            "reviveGameObject", Button("Revive", screen, death.AdRequest), "skipGameObject", Button("Skip", screen, death.AdRequest),
            "noThanksGameObject", Button("NoThanks", screen, death.Failure));
        // Fills MainCharacter's private deathScreen, which Die needs.
        Link(character, "deathScreen", death);

        StartScreenDoubleCoinGain start = Add<StartScreenDoubleCoinGain>(Make("StartScreen"));
        Link(ui, "doubleCoinOffer", Button("DoubleCoin", start.gameObject, start.AdRequest));
        EndScreenMultiplyGain end = Add<EndScreenMultiplyGain>(Make("EndScreen"));
        Add<MultiplyCoinEarn>(end.gameObject, "offer", Button("Multiply", end.gameObject, end.AdRequest));

        WheelOfFortuneManager wheel = Add<WheelOfFortuneManager>(Make("Wheel"));
        wheel.Spinner = Make("Spinner", wheel.gameObject);
        Link(wheel, "spinDuration", 3f, "numberTurnBeforeStop", 3, "animCurve", AnimationCurve.Linear(0, 0, 1, 1), "CoinValueGreen", 100, "CoinValueYellow", 50, "CoinValueBlue", 200);
        foreach (string text in new[] { "GreenCoinValue", "YellowCoinValue1", "YellowCoinValue2" })
        {
            Link(wheel, text, Add<Text>(Make(text, wheel.Spinner)));
        }
        // Creates DisableMask1 to DisableMask4 and links each to the wheel field of the same name.
        for (int i = 1; i <= 4; i++)
        {
            Link(wheel, "DisableMask" + i, Make("DisableMask" + i, wheel.Spinner));
        }
        // An assignment yields its value, so this line sets both the panel field and the Text on
        // that panel.
        wheel.BlueCoinValue = Add<Text>(wheel.BlueRewardPanelCoin = Make("BlueRewardPanelCoin", wheel.Spinner));
        wheel.SkinRewardIcon = Add<Image>(wheel.BlueRewardPanelSkin = Make("BlueRewardPanelSkin", wheel.Spinner));
        // Button returns the GameObject, and these fields are typed Button, hence GetComponent.
        wheel.SpinButton = Button("Spin", wheel.gameObject, wheel.SelectRandomReward).GetComponent<Button>();
        wheel.SpinAgainButton = Button("SpinAgain", wheel.gameObject, wheel.AdRequest).GetComponent<Button>();
        wheel.nothanks = Button("WheelNoThanks", wheel.gameObject, wheel.NoThanks).transform;
        wheel.SkinIcon = Add<Image>(wheel.NewSkinPanel = Make("NewSkin", wheel.gameObject));
        // Equip and Keep differ only in the flag passed to UnlockSkin.
        Button("Equip", wheel.NewSkinPanel, () => wheel.UnlockSkin(true));
        Button("Keep", wheel.NewSkinPanel, () => wheel.UnlockSkin(false));

        portalManager portal = Add<portalManager>(Make("Portal"));
        // The portal sits at z 20 and its exit at z 50; the tests expect the character to land at
        // (0, 0, 50).
        portal.transform.position = new Vector3(0, 0, 20);
        portal.smokeEffect = Add<ParticleSystem>(portal.gameObject);
        portal.portalOut = Make("PortalOut", portal.gameObject);
        portal.portalOut.transform.position = new Vector3(0, 0, 50);

        collect = Add<spinagain>(Make("Collect"));
        collect.BackGroundSprite = Add<Image>(collect.gameObject);
        collect.SkinPanel = Make("SkinPanel", collect.gameObject);
        Add<Image>(collect.SkinPanel);
        collect.CoinPanel = Make("CoinPanel", collect.gameObject);
        Add<Text>(collect.CoinPanel);
        // Runs Awake and OnEnable on active root objects and their active children, so Hidden
        // objects wait until they are activated.
        Engine.LoadScene();
    }

    public static void Run(string line)
    {
        // At most two parts, so a name containing spaces stays whole; "tap Revive" gives ["tap",
        // "Revive"], and "die" leaves arg as "".
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Find runs for every command, even when arg is a number or empty; a miss just gives null.
        GameObject target = GameObject.Find(arg);
        switch (words[0])
        {
            case "tap":
                Button button = target?.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("no active button " + arg);
                }
                // The null-conditional call keeps a missing button from throwing after the
                // message.
                button?.onClick.Invoke();
                break;
            case "wait":
                // Converts seconds to frames of 1/30 s: "wait 0.5" runs 15 frames, "wait 3.5" runs
                // 105.
                for (int i = (int)Math.Round(float.Parse(arg) * 30); i > 0; i--)
                {
                    Engine.Frame(1 / 30f);
                }
                break;
            case "die":
                MainCharacter.Instance.Die();
                break;
            case "enter":
                // Sends to every component on the target; with no active target, nothing is sent.
                target?.SendMessage("OnTriggerEnter", MainCharacter.Instance.gameObject.GetComponent<Collider>());
                break;
            case "ad":
                // Stored in AndroidJavaObject.videoResult, which the showVideo call passes to
                // videoCallBack.
                AndroidJavaObject.videoResult = arg;
                break;
            case "collect":
                bool skin = arg == "skin";
                // "skin" gives a blue colour and amount 0; any other argument must parse as an
                // int, or int.Parse throws.
                collect.setupCollectObject(skin ? new Color(0, 0, 1) : new Color(1, 0.8f, 0), skin, skin ? 0 : int.Parse(arg), new Sprite { name = "skin" });
                break;
            case "show":
                if (target == null)
                {
                    Console.WriteLine("no active object " + arg);
                }
                else
                {
                    Show(target, "");
                }
                break;
            default:
                Console.WriteLine("unknown command " + line);
                break;
        }
    }

    private static void Show(GameObject o, string indent)
    {
        // Prints the object line, then one line per component, then recurses with two more spaces
        // of indent.
        Console.WriteLine($"{indent}{o.name} position={o.transform.position} rotation={o.transform.eulerAngles} scale={o.transform.localScale}");
        foreach (Component c in o.GetComponents<Component>())
        {
            // Only public instance fields are listed, so private [SerializeField] fields and
            // properties do not appear.
            IEnumerable<string> values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(c)));
            Console.WriteLine($"{indent}  {c.GetType().Name} {string.Join(" ", values)}");
        }
        // Inactive children are skipped along with their whole subtree.
        foreach (Transform child in o.transform.children.Where(t => t.gameObject.activeSelf))
        {
            Show(child.gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// Unity objects print by name; null prints as "", since null + "" is "".
    /// </summary>
    private static string Format(object value) => value is UnityEngine.Object o ? o.name : value + "";

    private static GameObject Make(string name, GameObject parent = null) => new GameObject(name, parent?.transform);

    /// <summary>
    /// Deactivated before LoadScene, so its components get no Awake until it is activated.
    /// </summary>
    private static GameObject Hidden(string name, GameObject parent)
    {
        GameObject o = Make(name, parent);
        o.SetActive(false);
        return o;
    }

    private static GameObject Button(string name, GameObject parent, Action onClick)
    {
        GameObject o = Make(name, parent);
        Add<Image>(o);
        // The click listener is attached once, here; the returned GameObject carries both an Image
        // and a Button.
        Add<Button>(o).onClick.AddListener(onClick);
        return o;
    }

    /// <summary>
    /// Each skin is a character item whose unique name and icon name equal the object's name.
    /// </summary>
    private static SC_SkinButton Skin(string name, GameObject parent) => Add<SC_SkinButton>(Make(name, parent), "cl_buyable_item",
        new SC_BuyableItem { buyable_type = "character", s_unique_name = name, spr_icon = new Sprite { name = name } });

    private static T Add<T>(GameObject o, params object[] fields) where T : Component, new() => Link(o.AddComponent<T>(), fields);

    private static T Link<T>(T component, params object[] fields)
    {
        // Reads pairs from index 0; an odd count throws IndexOutOfRangeException, an unknown field
        // name makes GetField return null and throws, and a value of the wrong type makes SetValue
        // throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
