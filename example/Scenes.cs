// Builds the three scenes in code, as the scene files would in Unity: the real classes of src/ with
// their fields joined, sprites left blank. A box is around each object's position, in units.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder below runs on every load of its scene, after Engine.Frame has emptied
/// Engine.objects, so a reload gets fresh components and no state left on the old ones.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["StartScreen"] = Menu;
        Engine.scenes["SampleScene"] = Level;
        Engine.scenes["WinScreen"] = () => Make("WinScreen", 0, 0, new WinScreen(), new Text { text = "You won the song!" });
    }

    /// <summary>
    /// The object is in the scene only because it is added to Engine.objects here, and its place in
    /// that list sets the order of its texts on the printed screen.
    /// </summary>
    static GameObject Make(string name, float x, float y, params Component[] components)
    {
        var made = new GameObject(name, components);
        made.transform.position = new Vector3(x, y, 0);
        Engine.objects.Add(made);
        return made;
    }

    /// <summary>
    /// The label object is named after its starting text, and only its Text is handed back.
    /// </summary>
    static Text Label(string text) => Make(text, 0, 0, new Text { text = text }).GetComponent<Text>();

    static void Menu()
    {
        var score = new Text();
        // The score Text is given both as StartScreen's field and as a component of the same
        // object, so Program.Show lists it after the scene name.
        Make("StartScreen", 0, 0, new SpriteRenderer(), new StartScreen { Score = score }, score);
    }

    static void Level()
    {
        // These labels are made before the ScoreKeeper object, so "Score : 0" comes first on the
        // screen and the other labels follow.
        var keeper = new ScoreKeeper { myScore = Label("Score : 0"), early = Label("Early"), perfect = Label("Perfect"), late = Label("Late"), miss = Label("Miss") };
        Make("ScoreKeeper", 0, 0, keeper);
        var animator = new Animator { entry = "PlayerIdle", clipLength = 0.5f };
        var player = new Player { animator = animator, ScoreKeeper = keeper };
        Make("Player", 0, 0, new SpriteRenderer(), animator, new Collider2D { size = new Vector2(1, 2) }, player);
        // Built without Make, this fireball never joins Engine.objects and stays out of the scene.
        // The loop below puts ring centres at x = ±5.5 (red), ±3.5 (blue) and ±1.5 (green).
        var fireball = new GameObject("Fireball", new SpriteRenderer(), new Rigidbody2D(), new Collider2D { size = new Vector2(0.5f, 0.5f) }, new Fireball());
        // Red farthest out, then blue, then green, a unit apart, on each side.
        for (int colour = 0; colour < 3; colour++)
            foreach (var side in new[] { -1, 1 })
                Make("Ring", side * (5.5f - 2 * colour), 0, new Collider2D { size = new Vector2(1, 8) },
                    new Ring { isRed = colour == 0, isBlue = colour == 1, isGreen = colour == 2, isLeft = side < 0, ScoreKeeper = keeper, player = player, Fireball = fireball });
        var manager = new GameManager
        {
            PausePanel = Label("Paused").gameObject,
            song = Make("Song", 0, 0, new AudioSource { isPlaying = true }).GetComponent<AudioSource>(),
            fireballPrefab = fireball,
            player = player.gameObject,
            dissolve = Make("Background", 0, 0, new SpriteRenderer(), new Dissolve()).GetComponent<Dissolve>(),
        };
        // Label makes the panel active, so it is hidden here, and its "Paused" text stays off the
        // screen until the panel is shown.
        manager.PausePanel.SetActive(false);
        // Spawn points 0 to 6 sit at x = -8 and points 7 to 13 at x = 8, with y running from -3 to
        // 3 on each side.
        for (int i = 0; i < 14; i++) manager.SpawnPoints.Add(Make("SpawnPoint", i < 7 ? -8 : 8, i % 7 - 3));
        Make("GameManager", 0, 0, manager);
    }
}
