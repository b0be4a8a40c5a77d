// Console host: does the engine's part. It builds the game's scene, wires the scripts' fields and
// turns typed commands into button presses, touches and contacts, one frame at a time.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Boot());
        // Application.hasQuit is checked before each read, so once a command sets it the next
        // input line is never read; the loop also ends at end of input, when ReadLine gives null.
        for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;) Console.WriteLine(Do(line));
    }

    public static string Boot()
    {
        // The builder is registered before LoadScene, which looks it up by name and runs it after
        // killing every live object.
        SceneManager.builders["Game"] = Build;
        SceneManager.LoadScene("Game");
        // One frame sends Start to the new scene's enabled scripts before the first screen is
        // drawn.
        Engine.Frame();
        return Screen();
    }

    // The scene, in screen pixels of a 1080 x 1920 portrait screen.
    static void Build()
    {
        Camera.main = Add<Camera>("Main Camera");
        var manager = Add<GameManager>("GameManager");
        manager.StartMenu = new GameObject("start");
        manager.GameOverMenu = new GameObject("game over");
        manager.Score = Add<Text>("Score");
        manager.BestScore = Add<Text>("Best");
        manager.LifeLeft = Add<Text>("Lives");
        manager.HighScore = Add<Text>("High");
        manager.GameOverScore = Add<Text>("Final");
        var message = Add<Text>("Message");

        var ball = Add<BallMovement>("ball", 0, 0, 80);
        ball.gameObject.tag = "Player";
        ball.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        ball.BallSound = ball.gameObject.AddComponent<AudioSource>();
        // The ball stays inactive as a kinematic template, so FindObjectsOfType skips it: Screen's
        // ball count leaves it out, and Do never takes it for the ball in the air.
        ball.gameObject.SetActive(false);
        manager.ball = ball.gameObject;
        manager.Ballspawnpoint = new GameObject("Spawn point").transform;
        // Every swipe in the tests begins at this point.
        manager.Ballspawnpoint.position = new Vector3(540, 300, 0);

        var hoop = Add<BasketHoop>("hoop", 540, 1500, 60);
        // As a trigger, the hoop receives OnTriggerEnter from Do, while board and miss receive
        // OnCollisionEnter.
        hoop.GetComponent<Collider>().isTrigger = true;
        hoop.ShowHideText = message;
        hoop.HoopAnim = hoop.gameObject.AddComponent<Animator>();
        hoop.Basket = hoop.gameObject.AddComponent<AudioSource>();
        var board = Add<BasketBoard>("board", 540, 1650, 250);
        board.basketBoardAudio = board.gameObject.AddComponent<AudioSource>();
        Add<GameOver>("miss", 540, 1000, 100).ShowHideText = message;
    }

    /// <summary>
    /// A radius of 0 adds no collider, so Physics.Raycast can never hit the object. The collider is
    /// attached before T, so T's Awake, which Attach sends, already finds it.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, float radius = 0) where T : Component, new()
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        if (radius > 0) g.AddComponent<Collider>().radius = radius;
        return g.AddComponent<T>();
    }

    // Runs one command, then one frame, and returns the screen.
    public static string Do(string line)
    {
        var w = line.Trim().Split(' ');
        // Arguments are parsed with the invariant culture, so "0.25" reads the same in any locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        var manager = GameManager.Instance;
        switch (w[0])
        {
            case "start": manager.startGame(); break;
            case "menu": manager.quitGamefromGame(); break;
            case "restart": manager.restartGame(); break;
            case "clear": manager.ClearSaveGame(); break;
            case "quit": manager.quitGame(); break;
            case "wait":
                // The loop runs one frame fewer than round(seconds * 60), and the shared frame at
                // the end makes up the count: "wait 1" gives 59 + 1 = 60 frames, one second at
                // 1/60 s a frame.
                for (var n = (int)Math.Round(F(1) * 60); n > 1; n--) Engine.Frame();
                break;
            case "swipe":
                Touch(F(1), F(2), TouchPhase.Began);
                // The finger jumps straight to the end point and stays there: "swipe … 0.25" gives
                // one Began frame, 14 Moved frames and one Ended frame, 16 in all.
                for (var n = (int)Math.Round(F(5) * 60); n > 1; n--) Touch(F(3), F(4), TouchPhase.Moved);
                // Ended gets no frame of its own here; the frame after the switch delivers it.
                Input.touches = new[] { new Touch { position = new Vector2(F(3), F(4)), phase = TouchPhase.Ended } };
                break;
            case "hoop" or "board" or "miss":
                // The physics engine's part: the ball in the air meets that object.
                var ball = Object.FindObjectsOfType<Rigidbody>().LastOrDefault(b => !b.isKinematic);
                if (ball == null) return "No ball in the air";
                // The names hoop, board and miss come from Build; First throws if that object is
                // inactive.
                var target = Object.FindObjectsOfType<Collider>().First(c => c.gameObject.name == w[0]);
                if (target.isTrigger) target.gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
                else target.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = ball.gameObject });
                break;
            default: return "Unknown command";
        }
        Engine.Frame();
        // Touches are cleared after the frame so that the next command's frames don't see the last
        // touch again, such as an Ended touch repeated through a wait.
        Input.touches = new Touch[0];
        return Screen();
    }

    static void Touch(float x, float y, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
        Engine.Frame();
    }

    static string Screen()
    {
        var manager = GameManager.Instance;
        // Texts come in creation order (Score, Best, Lives, High, Final, Message), and the tests
        // match on that order; disabled or empty texts are left out.
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text));
        var menus = new[] { manager.StartMenu, manager.GameOverMenu }.Where(m => m.activeSelf).Select(m => m.name);
        var balls = Object.FindObjectsOfType<Rigidbody>();
        // This is the force of the last thrown ball, printed with no decimals, or "none" when no
        // ball is in the air.
        var force = balls.LastOrDefault(b => !b.isKinematic)?.force;
        // Index 0 is the hoop's Animator, the only one Build adds.
        var moving = Object.FindObjectsOfType<Animator>()[0].GetBool("HoopAnimStart");
        return string.Join(" | ", texts.Select(t => $"{t.gameObject.name} \"{t.text}\"")) +
            $" | menus: {string.Join(", ", menus.DefaultIfEmpty("none"))} | balls: {balls.Length}" +
            $" | thrown: {(force is Vector3 f ? $"({f.x:0}, {f.y:0}, {f.z:0})" : "none")} | hoop {(moving ? "moving" : "still")}";
    }
}
