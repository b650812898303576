/*
 * Builds the game's objects by hand in place of scene files and drives them from text commands.
 * Start makes the kept objects once, setting each script's private fields through Engine.SetField
 * before activating it. It then registers two scene builders that the engine calls to make a
 * scene's objects, and runs one frame. Execute turns a command into an input message or a run of
 * frames, and Describe reads the public properties back as one line. MakeKeptObjects fills most of
 * those properties; the scene builders set SceneName, MachineButton and Fade.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.FormattableString;

/// <summary>
/// Plays the host's part: makes the objects that the engine would make from the scenes, sets their
/// fields, feeds the player's input as PlayerInput does and runs the frames.
/// </summary>
public class GameHost
{
    public GameObject Player { get; private set; }
    public GameObject Cup { get; private set; }
    public Image Bar { get; private set; }
    public GameObject FreezeBar { get; private set; }
    public GameObject Panel { get; private set; }
    public Text DialogueText { get; private set; }
    public Image Portrait { get; private set; }
    public Image Fade { get; private set; }
    public AudioSource Music { get; private set; }
    public AudioSource Effects { get; private set; }
    public GameObject MachineButton { get; private set; }
    public string SceneName { get; private set; }

    private SceneLoad _sceneLoad;

    /// <summary>
    /// Makes the kept objects once, registers the two scenes and loads the coffee shop.
    /// </summary>
    public static GameHost Start()
    {
        GameHost host = new GameHost();
        host.MakeKeptObjects();
        Engine.RegisterScene(1, "CoffeeShop", host.MakeCoffeeShop);
        Engine.RegisterScene(2, "Street", host.MakeStreet);
        SceneManager.LoadSceneAsync(1);
        // Time.deltaTime is the fixed 0.02 s step here, so 0.02 / 0.02 rounds to exactly one
        // frame, which gives the queued load its chance to finish; until a builder runs, SceneName
        // stays null.
        Engine.Run(Time.deltaTime);
        return host;
    }

    /// <summary>
    /// Runs one command, `move X Y`, `pick` or `wait S`, and returns what the game shows after it.
    /// </summary>
    public string Execute(string command)
    {
        // Empty entries are dropped, so "  move  1 0" still gives three words; a blank line leaves
        // no words and falls to the default case.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // The when clauses check the word count and the number syntax, so "move 1" or "move a
            // b" returns the unknown-command text and no description. No frame runs here, so the
            // position changes only after a later wait.
            case "move" when words.Length == 3 && TryNumber(words[1], out float x) && TryNumber(words[2], out float y):
                Player.SendMessage("OnMove", new InputValue(new Vector2(x, y)));
                break;
            case "pick" when words.Length == 1:
                Player.SendMessage("OnPick", new InputValue(1f));
                break;
            // "wait 0.5" runs Math.Round(0.5 / 0.02) = 25 frames; a value under half a step, or a
            // negative one, runs none but still returns a description.
            case "wait" when words.Length == 2 && TryNumber(words[1], out float seconds):
                Engine.Run(seconds);
                break;
            default:
                return $"unknown command: {command}";
        }

        return Describe();
    }

    /// <summary>
    /// Numbers go through Invariant, so the decimal point does not follow the machine's locale.
    /// </summary>
    public string Describe()
    {
        Vector3 position = Player.transform.position;
        Animator animator = Player.GetComponent<Animator>();
        // The result is "-" while no coffee shop has been built, and again after leaving it,
        // because the stub's == treats the destroyed button as null.
        string button = MachineButton == null ? "-" : MachineButton.activeSelf ? "shown" : "hidden";
        // F2 prints a fill of 0.5 as 0.50; an inactive bar prints hidden rather than its last
        // fill.
        string fill = Bar.gameObject.activeSelf ? Invariant($"{Bar.fillAmount:F2}") : "hidden";
        string heat = FreezeBar.activeSelf ? FreezeBar.GetComponent<Animator>().GetInteger("HeatLevel").ToString() : "hidden";
        // sprite?.name leaves the portrait part empty while no sprite has been set.
        string dialogue = Panel.activeSelf ? $"\"{DialogueText.text}\" portrait {Portrait.sprite?.name}" : "hidden";

        return string.Join(" | ",
            Invariant($"{Time.time:F2}s {SceneName} at ({position.x:F2}, {position.y:F2})"),
            Invariant($"move {animator.GetInteger("Move")} directionY {animator.GetInteger("DirectionY")}"),
            Invariant($"flipX {Player.GetComponent<SpriteRenderer>().flipX} button {button}"),
            Invariant($"cup {Player.GetComponent<SetCup>().IsCupPicked} fill {fill}"),
            Invariant($"freeze {Player.GetComponent<FreezeLogic>().Level} heat {heat}"),
            Invariant($"dialogue {dialogue}"),
            Invariant($"fade {Fade.color.a:F2} music {Music.clip.name}"),
            Invariant($"effect {Effects.clip?.name ?? "-"} playing {Effects.isPlaying} volume {Effects.volume:F2}"),
            Invariant($"wins {Tasks.Instance.Wins} fails {Tasks.Instance.Fails}"));
    }

    /// <summary>
    /// Each object is made inactive, given its scripts and fields, then activated, so that Awake and
    /// OnEnable find their fields set. The inactive ones would be children of kept objects.
    /// </summary>
    private void MakeKeptObjects()
    {
        // FillBar's OnEnable subscribes to _pickCup.CupPicked, so its object must stay inactive
        // until that field is set below.
        GameObject fillBarObject = MakeInactive("FillBar");
        fillBarObject.AddComponent<DontDestroy>();
        FillBar fillBar = fillBarObject.AddComponent<FillBar>();
        // The bar is kept but left inactive and out of the activation list, so it stays hidden
        // until FillBar's routine shows it.
        Bar = MakeKept("Bar").AddComponent<Image>();

        GameObject dialogueObject = MakeInactive("Dialogue");
        dialogueObject.AddComponent<DontDestroy>();
        TypingEffect typingEffect = dialogueObject.AddComponent<TypingEffect>();
        LockMovement lockMovement = dialogueObject.AddComponent<LockMovement>();
        Panel = MakeKept("DialoguePanel");
        DialogueText = Panel.AddComponent<Text>();
        Portrait = Panel.AddComponent<Image>();

        GameObject sceneLoadObject = MakeInactive("SceneLoad");
        sceneLoadObject.AddComponent<DontDestroy>();
        _sceneLoad = sceneLoadObject.AddComponent<SceneLoad>();
        // SetField finds fields by name through reflection, so a renamed or misspelled field shows
        // up only at run time, as a NullReferenceException on the missing FieldInfo.
        Engine.SetField(_sceneLoad, "_insideScene", "CoffeeShop");
        Engine.SetField(_sceneLoad, "_outsideScene", "Street");

        Player = MakeInactive("Player");
        Player.tag = "Player";
        Player.AddComponent<Rigidbody2D>();
        Player.AddComponent<BoxCollider2D>();
        Player.AddComponent<Animator>();
        // PlayerFlip starts facing left and takes the art to face the other way.
        Player.AddComponent<SpriteRenderer>().flipX = true;
        Player.AddComponent<PersistPlayer>();
        PlayerMovement movement = Player.AddComponent<PlayerMovement>();
        Player.AddComponent<PlayerAnimator>();
        Player.AddComponent<PlayerFlip>();
        CupTrigger cupTrigger = Player.AddComponent<CupTrigger>();
        PickCup pickCup = Player.AddComponent<PickCup>();
        SetCup setCup = Player.AddComponent<SetCup>();
        FreezeLogic freezeLogic = Player.AddComponent<FreezeLogic>();
        ConnectDialogue connectDialogue = Player.AddComponent<ConnectDialogue>();
        Cup = MakeKept("Cup");
        Engine.SetField(movement, "_speed", 3f);
        Engine.SetField(movement, "_fillBar", fillBar);
        Engine.SetField(pickCup, "_cupTrigger", cupTrigger);
        Engine.SetField(pickCup, "_cup", Cup);
        Engine.SetField(setCup, "_cup", Cup);
        Engine.SetField(setCup, "_fillBar", fillBar);
        Engine.SetField(setCup, "_typingEffect", typingEffect);
        Engine.SetField(freezeLogic, "_sceneLoad", _sceneLoad);
        Engine.SetField(connectDialogue, "_typingEffect", typingEffect);
        Engine.SetField(connectDialogue, "_freezeLogic", freezeLogic);
        Engine.SetField(connectDialogue, "_setCup", setCup);

        Engine.SetField(fillBar, "_pickCup", pickCup);
        Engine.SetField(fillBar, "_barImage", Bar);
        Engine.SetField(typingEffect, "_dialoguePanel", Panel);
        Engine.SetField(typingEffect, "_text", DialogueText);
        Engine.SetField(typingEffect, "_portrait", Portrait);
        Engine.SetField(lockMovement, "_playerMovement", movement);

        FreezeBar = MakeKept("FreezeBar");
        FreezeBar.AddComponent<Animator>();
        Engine.SetField(FreezeBar.AddComponent<FreezingBar>(), "_freezing", freezeLogic);
        Engine.SetField(freezeLogic, "_freezeBar", FreezeBar);

        GameObject musicObject = MakeInactive("Music");
        musicObject.AddComponent<DontDestroy>();
        MusicController musicController = musicObject.AddComponent<MusicController>();
        Music = musicObject.AddComponent<AudioSource>();
        Music.clip = Clip("coffee music");
        Music.loop = true;
        Engine.SetField(musicController, "_coffeeMusic", Music.clip);
        Engine.SetField(musicController, "_streetMusic", Clip("street music"));
        Engine.SetField(musicController, "_sceneLoad", _sceneLoad);

        GameObject soundObject = MakeInactive("SoundManager");
        SoundManager soundManager = soundObject.AddComponent<SoundManager>();
        Effects = soundObject.AddComponent<AudioSource>();
        Engine.SetField(soundManager, "_fillBar", fillBar);
        Engine.SetField(soundManager, "_sceneLoad", _sceneLoad);
        Engine.SetField(soundManager, "_playerMovement", movement);
        Engine.SetField(soundManager, "_freezeLogic", freezeLogic);
        // Every clip lasts one second, so the stub's AudioSource reports a non-looping effect as
        // stopped 50 frames after Play.
        Engine.SetField(soundManager, "_coffeMaker", Clip("coffee maker"));
        Engine.SetField(soundManager, "_snowWalk", Clip("snow walk"));
        Engine.SetField(soundManager, "_movement", Clip("floor walk"));
        Engine.SetField(soundManager, "_eatCoffe", Clip("eat coffee"));
        Engine.SetField(soundManager, "_freeze", Clip("freeze"));

        GameObject tasksObject = MakeInactive("Tasks");
        Tasks tasks = tasksObject.AddComponent<Tasks>();
        Engine.SetField(tasks, "_freezeLogic", freezeLogic);
        Engine.SetField(tasks, "_typingEffect", typingEffect);

        // The player comes before SoundManager, so that a Pick stops the footsteps before the
        // coffee maker asks whether the source is free.
        GameObject[] active = { fillBarObject, dialogueObject, sceneLoadObject, Player, musicObject, soundObject, tasksObject };
        // Outside a scene build, SetActive wakes at once, so each object's scripts run Awake then
        // OnEnable before the next object's do. The kept UI objects are not listed, so they stay
        // inactive.
        foreach (GameObject gameObject in active)
        {
            gameObject.SetActive(true);
        }

        // This starts at engine time 0, and because loop is set, the stub keeps isPlaying true
        // however long the game runs.
        Music.Play();
    }

    private void MakeCoffeeShop()
    {
        // The engine calls this after the previous scene's unkept objects are destroyed; objects
        // made here wake only once the method returns.
        SceneName = "CoffeeShop";
        // With default 1 × 1 boxes, a player at x = 2 is 3 units from the door at x = 5 and 5 from
        // the machine at x = -3, so it touches neither. Touching the door needs x between 4 and 6
        // with y near 0.
        Make("PlayerSpawn", 2f, 0f).tag = "PlayerSpawn";
        MakeDoor();

        GameObject machine = Make("CoffeeMachine", -3f, 0f);
        machine.AddComponent<BoxCollider2D>();
        MachineButton = Make("MachineButton", -3f, 1f);
        MachineButton.SetActive(false);
        Engine.SetField(machine.AddComponent<ActivateButtonUI>(), "_button", MachineButton);
    }

    private void MakeStreet()
    {
        SceneName = "Street";
        // The street spawn at x = 8 is 3 units from the door, beyond the 1-unit reach of two
        // default boxes, so arriving does not touch the door.
        Make("PlayerSpawn", 8f, 0f).tag = "PlayerSpawn";
        MakeDoor();

        // The customers stand 3 units apart in y, while two default boxes overlap only when under
        // 1 unit apart, so a player at (12, 0) meets only Miguel.
        MakeCustomer(Dialogue.CharacterType.Miguel, 12f, 0f);
        MakeCustomer(Dialogue.CharacterType.Lina, 12f, 3f);
        MakeCustomer(Dialogue.CharacterType.Ded, 12f, -3f);
    }

    /// <summary>
    /// Each scene has its own door and its own fader; the first fader is kept and the later copies
    /// give way to it.
    /// </summary>
    private void MakeDoor()
    {
        GameObject door = Make("Door", 5f, 0f);
        door.AddComponent<BoxCollider2D>();
        GameObject fader = Make("Fader", 0f, 0f);
        SceneTransition sceneTransition = fader.AddComponent<SceneTransition>();
        Image fadeImage = fader.AddComponent<Image>();
        // Fade is set only on the first call, so it keeps the coffee shop's image and Describe
        // never reads a later fader.
        Fade ??= fadeImage;
        Engine.SetField(sceneTransition, "_sceneTrigger", door.AddComponent<SceneTrigger>());
        Engine.SetField(sceneTransition, "_fadeImage", fadeImage);
        Engine.SetField(sceneTransition, "_sceneLoad", _sceneLoad);
    }

    private static void MakeCustomer(Dialogue.CharacterType characterType, float x, float y)
    {
        // The name and the sprite both come from the enum's ToString, such as Lina, so a portrait
        // shown from this sprite prints the character's name.
        GameObject customer = Make(characterType.ToString(), x, y);
        customer.AddComponent<BoxCollider2D>();
        Dialogue dialogue = customer.AddComponent<Dialogue>();
        Engine.SetField(dialogue, "_characterType", characterType);
        Engine.SetField(dialogue, "_sprite", new Sprite(characterType.ToString()));
    }

    private static GameObject Make(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0f);
        return gameObject;
    }

    private static GameObject MakeInactive(string name)
    {
        GameObject gameObject = Make(name, 0f, 0f);
        gameObject.SetActive(false);
        return gameObject;
    }

    private static GameObject MakeKept(string name)
    {
        GameObject gameObject = MakeInactive(name);
        // The engine destroys every object that is not kept before it builds the next scene.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        return gameObject;
    }

    /// <summary>
    /// A blank placeholder that lasts a second.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip(name, 1f);

    private static bool TryNumber(string word, out float value)
    {
        // With the invariant culture and the Float style, "0.5", "-2" and "1e-1" parse, but "0,5"
        // does not, on any locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
