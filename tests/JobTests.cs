/*
 * Tests drive the game end to end by sending text commands through GameHost.Execute and then
 * reading the player, scene, audio and UI objects that GameHost exposes. Every test starts its own
 * host after the constructor has cleared the static engine state, so no test depends on another.
 * Time passes only through "wait" commands, so a test's asserted positions, fill amounts and
 * levels follow from its exact sequence of moves and waits. MakeCoffeeAndGoOutside chains the
 * brewing and the door walk into one reusable setup for the freeze and delivery tests.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the start's own objects and scenes, with the start's commands.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test.
        Engine.Reset();
    }

    [Fact]
    public void MoveInputWalksTurnsTheSpriteAndPlaysFootsteps()
    {
        GameHost host = GameHost.Start();
        Animator animator = host.Player.GetComponent<Animator>();
        SpriteRenderer sprite = host.Player.GetComponent<SpriteRenderer>();

        Run(host, "move -1 0", "wait 0.5");
        // The third argument makes xUnit round both values to that many decimal places before
        // comparing.
        Assert.Equal(0.5, host.Player.transform.position.x, 2);
        // Packing both animator parameters into one tuple checks them in a single assertion.
        Assert.Equal((1, 0), (animator.GetInteger("Move"), animator.GetInteger("DirectionY")));
        Assert.False(sprite.flipX);
        Assert.Equal("floor walk", host.Effects.clip.name);
        Assert.True(host.Effects.isPlaying);
        Assert.Equal(0.7f, host.Effects.volume);

        // A diagonal step down-right turns the sprite and keeps the footsteps going.
        Run(host, "move 0.71 -0.71");
        Assert.True(sprite.flipX);
        Assert.True(host.Effects.isPlaying);
        Run(host, "wait 0.5");
        Assert.Equal(-1.065, host.Player.transform.position.y, 2);

        Run(host, "move 0 1");
        Assert.Equal(1, animator.GetInteger("DirectionY"));
        Run(host, "move 0 0");
        Assert.Equal(0, animator.GetInteger("Move"));
        Assert.False(host.Effects.isPlaying);
    }

    [Fact]
    public void SoundManagerTakesTheSavedVolume()
    {
        // The saved volume must be written before Start, because the assertion expects the host to
        // pick it up as it starts.
        PlayerPrefs.SetFloat("Volume", 0.25f);

        GameHost host = GameHost.Start();

        Assert.Equal(0.25f, host.Effects.volume);
    }

    [Fact]
    public void PickAtTheMachineBrewsACupWhileThePlayerStands()
    {
        GameHost host = GameHost.Start();
        SetCup setCup = host.Player.GetComponent<SetCup>();

        // Picking away from the machine must not start brewing, so the bar stays hidden.
        Run(host, "pick");
        Assert.False(host.Bar.gameObject.activeSelf);

        Run(host, "move -1 0", "wait 1.5", "move 0 0");
        Assert.True(host.MachineButton.activeSelf);
        // The move command sent during brewing is asserted below to leave x at -2.5, and after 1
        // second of brewing the bar is at 0.5.
        Run(host, "pick", "move 1 0", "wait 1");
        Assert.True(host.Bar.gameObject.activeSelf);
        Assert.Equal(0.5, host.Bar.fillAmount, 1);
        Assert.Equal("coffee maker", host.Effects.clip.name);
        Assert.Equal(-2.5, host.Player.transform.position.x, 2);

        // The two waits after picking add up to 2.1 seconds, by which time the cup is held and the
        // bar is hidden.
        Run(host, "wait 1.1");
        Assert.True(setCup.IsCupPicked);
        Assert.True(host.Cup.activeSelf);
        Assert.False(host.Bar.gameObject.activeSelf);

        // With a cup already held, picking again does not bring the bar back.
        Run(host, "pick");
        Assert.False(host.Bar.gameObject.activeSelf);
        Run(host, "move 1 0", "wait 1");
        Assert.Equal(0.5, host.Player.transform.position.x, 2);
        Assert.False(host.MachineButton.activeSelf);
    }

    [Fact]
    public void TheDoorFadesToTheOtherAreaWithItsMusicAndFootsteps()
    {
        GameHost host = GameHost.Start();

        Run(host, "move 1 0", "wait 0.9");
        // A range rather than an exact alpha is asserted, because the check lands partway through
        // the fade.
        Assert.InRange(host.Fade.color.a, 0.1f, 0.9f);
        Run(host, "move 0 0", "wait 1");
        Assert.Equal("Street", host.SceneName);
        Assert.Equal(8, host.Player.transform.position.x, 2);
        Assert.Equal(0f, host.Fade.color.a);
        Assert.Equal("street music", host.Music.clip.name);
        Assert.True(host.Music.isPlaying);
        Run(host, "move 1 0");
        Assert.Equal("snow walk", host.Effects.clip.name);

        // The final move left is needed only to switch the footstep clip, which the assertions
        // below read.
        Run(host, "move -1 0", "wait 1", "move 0 0", "wait 1", "move -1 0");
        Assert.Equal("CoffeeShop", host.SceneName);
        Assert.Equal(2, host.Player.transform.position.x, 2);
        Assert.Equal("coffee music", host.Music.clip.name);
        Assert.Equal("floor walk", host.Effects.clip.name);
    }

    [Fact]
    public void OutsideWithACupTheColdRisesUntilTheCupIsLost()
    {
        GameHost host = GameHost.Start();
        FreezeLogic freezeLogic = host.Player.GetComponent<FreezeLogic>();
        SetCup setCup = host.Player.GetComponent<SetCup>();
        Animator bar = host.FreezeBar.GetComponent<Animator>();

        MakeCoffeeAndGoOutside(host);
        Assert.True(host.FreezeBar.activeSelf);
        // The level is read before waiting, so the check below depends only on the one-step rise,
        // not on the bar's starting value.
        int heatLevel = bar.GetInteger("HeatLevel");
        Run(host, "wait 20");
        Assert.Equal(1, freezeLogic.Level);
        Assert.Equal(heatLevel + 1, bar.GetInteger("HeatLevel"));

        // Back inside with the cup stops the cold and resets the level.
        Run(host, "move -1 0", "wait 1", "move 0 0", "wait 1");
        Assert.Equal(0, freezeLogic.Level);
        Assert.False(host.FreezeBar.activeSelf);

        // The wait 60 takes the level to 3 with the cup still held; the next 20 seconds lose the
        // cup and count one fail.
        Run(host, "move 1 0", "wait 1", "move 0 0", "wait 1", "wait 60");
        Assert.Equal(3, freezeLogic.Level);
        Assert.True(setCup.IsCupPicked);
        Run(host, "wait 20");
        Assert.False(setCup.IsCupPicked);
        Assert.False(host.Cup.activeSelf);
        Assert.Equal(1, Tasks.Instance.Fails);
        Assert.False(host.FreezeBar.activeSelf);
    }

    [Fact]
    public void ACustomerTalksAndTakesTheCupOnlyWhenOneIsHeld()
    {
        GameHost host = GameHost.Start();
        FreezeLogic freezeLogic = host.Player.GetComponent<FreezeLogic>();
        MakeCoffeeAndGoOutside(host);
        Run(host, "wait 20");
        Assert.Equal(1, freezeLogic.Level);

        Run(host, "move 1 0", "wait 1.2");
        Assert.True(host.Panel.activeSelf);
        Assert.Equal("Miguel", host.Portrait.sprite.name);
        Assert.InRange(host.DialogueText.text.Length, 1, 20);
        // In xUnit the expected start comes first, so this passes when the full line begins with
        // the shown text, a partial line of 1 to 20 characters.
        Assert.StartsWith(host.DialogueText.text, "Гг: Здравствуйте… доставка из кофейни.");
        Assert.Equal(0, freezeLogic.Level);
        Assert.Equal(11, host.Player.transform.position.x, 1);

        Run(host, "move 1 0", "wait 40");
        // x is still 11 after a move and 40 seconds, so the player does not move while the
        // dialogue runs.
        Assert.Equal(11, host.Player.transform.position.x, 1);
        Assert.False(host.Panel.activeSelf);
        Assert.False(host.Player.GetComponent<SetCup>().IsCupPicked);
        Assert.Equal(1, Tasks.Instance.Wins);

        // Up into Lina without a cup: the player moves again, and nothing starts.
        Run(host, "move 0 1", "wait 1");
        Assert.Equal(3, host.Player.transform.position.y, 1);
        Assert.False(host.Panel.activeSelf);
        Assert.Equal(1, Tasks.Instance.Wins);
    }

    [Fact]
    public void AfterADeliveryTheNextTripFreezesFromLevelZero()
    {
        GameHost host = GameHost.Start();
        FreezeLogic freezeLogic = host.Player.GetComponent<FreezeLogic>();
        MakeCoffeeAndGoOutside(host);
        // Delivers, then stays until the freeze routine ends by itself, with no cup.
        Run(host, "move 1 0", "wait 1.2", "wait 60");
        Assert.Equal(1, Tasks.Instance.Wins);

        Run(host, "move -1 0", "wait 2", "move 0 0", "wait 1");
        MakeCoffeeAndGoOutside(host);
        // The level is read again before any waiting outside, so the new trip has to start from 0.
        Assert.Equal(0, freezeLogic.Level);
        Run(host, "wait 20");
        Assert.Equal(1, freezeLogic.Level);
    }

    private static void MakeCoffeeAndGoOutside(GameHost host)
    {
        // Walks left to the machine, stops, picks, and waits 2.1 seconds for the cup; the second
        // line walks right to the door, stops and waits for the fade into Street.
        Run(host, "move -1 0", "wait 1.5", "move 0 0", "pick", "wait 2.1");
        Run(host, "move 1 0", "wait 2.5", "move 0 0", "wait 1");
        Assert.Equal("Street", host.SceneName);
    }

    private static void Run(GameHost host, params string[] commands)
    {
        foreach (string command in commands)
        {
            // A reply that contains "unknown" fails the test at that command.
            Assert.DoesNotContain("unknown", host.Execute(command));
        }
    }
}
