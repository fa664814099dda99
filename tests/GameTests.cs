/*
 * Runs the game through Program.Main and Program.Command and checks it through the printed screen
 * lines, the error log and the fields of the engine and src/ components. Each test first types
 * commands through Start, which returns once its text runs out. Later commands go straight to
 * Program.Command, one at a time. Static state lasts from one test to the next: the scene,
 * ScoreKeeper.score, Fireball.speed and Time.timeScale. Each load of StartScreen empties
 * Engine.objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program as `dotnet run` does and types its commands.</summary>
public class GameTests
{
    /// <summary>
    /// Takes Program's screen lines and usage messages from Console.Out.
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    /// <summary>
    /// Takes Console.Error, where MonoBehaviour.print writes.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Application.Quit leaves Engine.quit set, and Main's read loop would then stop at once,
        // so each test clears it first.
        Engine.quit = false;
        Console.SetOut(screen);
        Console.SetError(log);
    }

    void Start(string typed)
    {
        // Main runs one frame on StartScreen, then runs the typed lines until the reader is empty.
        Console.SetIn(new StringReader(typed));
        Program.Main();
    }

    /// <summary>
    /// The first test shows the fade is half done after 1 s and the level is loaded between 1.95 s
    /// and 2.05 s, so 2.05 s (123 frames) is just enough.
    /// </summary>
    void StartLevel() => Start("click StartGame\nwait 2.05");

    static void Type(params string[] lines)
    {
        foreach (var line in lines) Program.Command(line);
    }

    /// <summary>
    /// "wait 0.0167" rounds to one frame (0.0167 × 60 = 1.002). The check fails after 9000 frames,
    /// 150 s of play.
    /// </summary>
    static void FrameUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 60 * 150, "never happened");
            Program.Command("wait 0.0167");
        }
    }

    /// <summary>
    /// Show prints only when the screen changes, so the last printed line is the current screen.
    /// </summary>
    string Shown => screen.ToString().TrimEnd().Split('\n').Last();

    /// <summary>
    /// Single throws unless exactly one active component of that type is in the scene.
    /// </summary>
    static T Find<T>() => Engine.Active<T>().Single();

    static GameObject[] Fireballs => Engine.objects.Where(o => o.name == "Fireball(Clone)").ToArray();

    /// <summary>
    /// A spawned fireball stays still while it fades in, so a non-zero x velocity marks one that is
    /// flying.
    /// </summary>
    static GameObject Flying() => Fireballs.FirstOrDefault(f => f.GetComponent<Rigidbody2D>().velocity.x != 0);

    /// <summary>
    /// A material that was never given "_Fade" reads 0 here.
    /// </summary>
    static float Fade(Component sprite) => sprite.GetComponent<SpriteRenderer>().material.GetFloat("_Fade");

    /// <summary>Faces the next flying fireball's side, or away from it, and strikes once it is inside that side's ring.</summary>
    static void StrikeInside(Func<Ring, bool> colour, bool away = false)
    {
        GameObject fireball = null;
        FrameUntil(() => (fireball = Flying()) != null);
        // When away is false, the player faces the fireball's side: LeftArrow for a fireball at x
        // < 0, RightArrow otherwise.
        bool left = fireball.transform.position.x < 0;
        var ring = Engine.Active<Ring>().Single(r => r.isLeft == left && colour(r));
        Type(left != away ? "key LeftArrow" : "key RightArrow");
        // Rings are 1 unit wide, so being within 0.5 of the ring's centre means the fireball's
        // centre is inside it.
        FrameUntil(() => Math.Abs(fireball.transform.position.x - ring.transform.position.x) < 0.5f);
        Type("key S", "wait 0.1");
    }

    [Fact]
    public void StartScreenShowsTheLastScoreFadesOutIntoTheLevelAndQuits()
    {
        // Set before loading so that StartScreen shows it.
        ScoreKeeper.score = 150;
        Start("click StartGame\nwait 1");
        Assert.Equal("StartScreen | Score : 150", Shown);
        var menu = Find<StartScreen>();
        Assert.InRange(Fade(menu), 0.45f, 0.55f);
        Type("wait 0.95");
        Assert.Equal("StartScreen", Engine.scene);
        Type("wait 0.1");
        Assert.InRange(Fade(menu), 0f, 0.001f);
        Assert.Equal("SampleScene | Score : 0", Shown);

        // QuitGame sets Engine.quit, so Main stops before reading "click StartGame" and the scene
        // stays StartScreen.
        Start("click QuitGame\nclick StartGame\nwait 3");
        Assert.True(Engine.quit);
        Assert.Equal("StartScreen", Engine.scene);
    }

    [Fact]
    public void LevelSpawnsOnTheBeatInFourPhasesFadesAndEndsOnTheWinScreen()
    {
        StartLevel();
        var manager = Find<GameManager>();
        var background = Find<Dissolve>();
        var spawnPoints = manager.SpawnPoints.Select(p => p.transform.position).ToList();
        // The mouse press makes the manager print songTimer, which must appear in the log.
        Type("wait 1", "mouse 1", "wait 0.0167");
        Assert.InRange(Fade(background), 0.45f, 0.55f);
        Assert.Contains(manager.songTimer + "\n", log.ToString());

        var seen = new HashSet<GameObject>();
        var spawns = new List<(float timer, float speed)>();
        FrameUntil(() =>
        {
            foreach (var fireball in Fireballs.Where(seen.Add))
            {
                Assert.Contains(fireball.transform.position, spawnPoints);
                spawns.Add((manager.songTimer, Fireball.speed));
            }
            // At this songTimer, about 1.5 s before the win screen at -11, the background is
            // halfway through fading back.
            if (manager.songTimer is < -9.5f and > -9.52f) Assert.InRange(Fade(background), 0.45f, 0.55f);
            return Engine.scene == "WinScreen";
        });
        Assert.Equal(0f, Fade(background));
        Assert.InRange(manager.songTimer, -11.05f, -11f);
        Assert.Equal("WinScreen | You won the song!", Shown);

        // The first spawn comes at songTimer 125 - 2.643 = 122.357, since the timer counts down.
        Assert.Equal(125 - 2.643f, spawns[0].timer, 0.05f);
        void Phase(float from, float to, float speed, params float[] gaps)
        {
            // Takes spawns strictly between the two bounds. Each gap between neighbouring spawns
            // must be within 0.06 of one of the listed gaps.
            var inPhase = spawns.Where(s => s.timer < from && s.timer > to).ToList();
            Assert.All(inPhase, s => Assert.Equal(speed, s.speed));
            for (int i = 1; i < inPhase.Count; i++)
                Assert.Contains(gaps, gap => Math.Abs(inPhase[i - 1].timer - inPhase[i].timer - gap) < 0.06f);
        }
        Phase(125, 107, 0.6f, 2.243f, 2.643f);
        Phase(100, 75, 0.6f, 0.4f, 1.2f);
        Phase(69.5f, 59.5f, 1f, 5f);
        Phase(49.9f, 0, 1f, 2.23f, 2.63f);
    }

    [Fact]
    public void PauseFreezesTheLevelAndResumeUndoesIt()
    {
        StartLevel();
        var manager = Find<GameManager>();
        // The first fireball spawns near 122.36 and flies 1.2 s later, near 121.16, so one is
        // flying once the timer is below 120.5.
        FrameUntil(() => manager.songTimer < 120.5f);
        var fireball = Flying();
        Type("click OnPauseButton");
        var timer = manager.songTimer;
        var at = fireball.transform.position;
        // With timeScale 0, deltaTime is 0, so the 300 frames move nothing, spawn nothing and
        // leave the timer unchanged.
        Type("wait 5");
        Assert.Equal("SampleScene | Score : 0 | Paused", Shown);
        Assert.Equal(timer, manager.songTimer);
        Assert.Equal(at, fireball.transform.position);
        Assert.Single(Fireballs);
        Assert.False(manager.song.isPlaying);

        Type("click OnResumeButton");
        Assert.Equal("SampleScene | Score : 0", Shown);
        Type("wait 0.5");
        // After resuming, 30 frames take the timer down by about 0.5 s.
        Assert.Equal(timer - 0.5f, manager.songTimer, 0.02f);
        Assert.NotEqual(at, fireball.transform.position);
        Assert.Equal(2, Fireballs.Length);
        Assert.True(manager.song.isPlaying);
    }

    [Fact]
    public void QuitFromThePausedLevelRunsTimeAgainAndShowsThatGamesScore()
    {
        StartLevel();
        StrikeInside(ring => ring.isBlue);
        Type("click OnPauseButton", "click OnQuitButton", "wait 1");
        Assert.Equal(1, Time.timeScale);
        // A blue strike is worth 100, so the start screen shows the score of the game that was
        // quit.
        Assert.Equal("StartScreen | Score : 100", Shown);
    }

    [Fact]
    public void AFireballFadesInThenFliesAtThePlayerAndReachesHimInAboutOneOverSpeed()
    {
        StartLevel();
        var manager = Find<GameManager>();
        FrameUntil(() => Fireballs.Any());
        var fireball = Fireballs.Single();
        var spawn = fireball.transform.position;
        var spawned = manager.songTimer;
        Type("wait 1");
        Assert.InRange(Fade(fireball.transform), 0.45f, 0.55f);
        Assert.Equal(spawn, fireball.transform.position);
        FrameUntil(() => Flying() != null);
        // The fireball fades in for 1.2 s before it is given a velocity.
        Assert.Equal(1.2f, spawned - manager.songTimer, 0.02f);
        var velocity = fireball.GetComponent<Rigidbody2D>().velocity;
        // The velocity is 0.6 times the distance to the player, so reaching the player's centre
        // would take 1 / 0.6 ≈ 1.67 s.
        Assert.Equal((Player.pos.x - spawn.x) * 0.6f, velocity.x, 0.001f);
        Assert.Equal((Player.pos.y - spawn.y) * 0.6f, velocity.y, 0.001f);
        FrameUntil(() => !Engine.objects.Contains(fireball));
        // The fireball is removed 0.85 / 0.6 ≈ 1.42 s to 1.67 s after it starts to fly, once the
        // colliders touch and before it reaches the player's centre.
        Assert.InRange(spawned - manager.songTimer, 1.2f + 0.85f / 0.6f, 1.2f + 1 / 0.6f);
    }

    [Fact]
    public void PlayerTurnsStrikesAndMissesWhenAFireballReachesHim()
    {
        StartLevel();
        var player = Find<Player>();
        // Each key lasts for one frame, and facing left sets flipX.
        Type("key LeftArrow", "wait 0.0167");
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Type("key RightArrow", "wait 0.0167");
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Type("key S", "wait 0.4");
        // The animator's clip length is set to 0.5 s, so the strike is still playing at 0.4 s and
        // the player is idle again by 0.6 s.
        Assert.False(player.animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle"));
        Type("wait 0.2");
        Assert.True(player.animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle"));

        FrameUntil(() => Flying() != null);
        var fireball = Flying();
        FrameUntil(() => Shown.Contains("Miss"));
        Assert.Equal("SampleScene | Score : 0 | Miss", Shown);
        Assert.DoesNotContain(fireball, Engine.objects);
        // The Miss label is still shown after 27 frames and gone after 6 more, so it lasts about
        // half a second.
        Type("wait 0.45");
        Assert.Equal("SampleScene | Score : 0 | Miss", Shown);
        Type("wait 0.1");
        Assert.Equal("SampleScene | Score : 0", Shown);
    }

    [Fact]
    public void StrikingFacingARingScoresEarlyPerfectOrLateUntilTheLevelLoadsAgain()
    {
        StartLevel();
        StrikeInside(ring => ring.isRed);
        Assert.Equal("SampleScene | Score : 50 | Early", Shown);
        StrikeInside(ring => ring.isBlue);
        Assert.Equal("SampleScene | Score : 150 | Perfect", Shown);
        StrikeInside(ring => ring.isGreen);
        Assert.Equal("SampleScene | Score : 200 | Late", Shown);
        Type("wait 0.5");
        Assert.Equal("SampleScene | Score : 200", Shown);

        // Quitting and starting again builds a new ScoreKeeper, which shows 0.
        Type("click OnQuitButton", "wait 0.1", "click StartGame", "wait 2.05");
        Assert.Equal("SampleScene | Score : 0", Shown);
    }

    [Fact]
    public void AGameAfterOneThatReachedTheThirdPhaseFliesItsFirstFireballAt06()
    {
        StartLevel();
        // Fireball.speed is static, and it reads 1 once the game reaches the third phase.
        FrameUntil(() => Fireball.speed == 1);
        Type("click OnQuitButton", "wait 0.1", "click StartGame", "wait 2.05");
        FrameUntil(() => Fireballs.Any());
        var spawn = Fireballs.Single().transform.position;
        FrameUntil(() => Flying() != null);
        Assert.Equal((Player.pos.x - spawn.x) * 0.6f, Flying().GetComponent<Rigidbody2D>().velocity.x, 0.001f);
    }

    [Fact]
    public void StrikingFacingAwayScoresNothingAndTheFireballStillHits()
    {
        StartLevel();
        // Striking while facing away from the fireball must score nothing, and the fireball flies
        // on until it reaches the player and shows Miss.
        StrikeInside(ring => ring.isBlue, away: true);
        Assert.Equal(0, ScoreKeeper.score);
        FrameUntil(() => Flying() == null);
        Assert.Equal("SampleScene | Score : 0 | Miss", Shown);
    }
}
