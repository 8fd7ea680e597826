/*
 * Drives the game from the command line. Main writes the option pairs into the game's singletons,
 * sets the screen, runs the effects demo, resets the host and builds the scene, then handles one
 * input line at a time. Each line becomes engine notifications or a reflected method call. After
 * that, RunSeconds steps fixed frames through Host.RunFrame, and the board, the open windows and
 * the sprites over the board are printed. The last press is kept in static fields, which a later
 * drag and release refer back to.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, runs frames, delivers touches and button presses read
/// from standard input, and prints what the game's scripts did.
///
/// Options: --screen WIDTHxHEIGHT (default 1080x1920), --stage N (the stage to play, default 1),
/// --mode N (the stage's mode, default 3, gather; 13 is a boss stage), --moves N (the stage's moves,
/// default 30), --highest-stage N (writes the HighestStage record first).
/// Input, one a line: `press X Y` (touch the cube of row X, column Y), `drag DX DY` (move the touch
/// by DX, DY screen pixels from the press), `release`, `send OBJECT METHOD [ARGS]` (a button press:
/// calls the public method on the named object's scripts with int, bool or string arguments, `null`
/// for a null one), `wait SECONDS`. Frames run after each line.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame is 1/30 s, so RunSeconds(1f) runs 30 frames and RunSeconds(0.1f) runs 3.
    /// </summary>
    const float FRAME = 1f / 30f;
    /// <summary>
    /// The last press's cell and screen point; before any press they hold 0 and the zero vector, so
    /// a drag or release then refers to row 0, column 0.
    /// </summary>
    static int pressedX;
    static int pressedY;
    static Vector3 touch;

    public static void Main(string[] args)
    {
        int width = 1080;
        int height = 1920;
        // Options come in pairs, so the index steps by two; a last option without a value and any
        // unknown option are skipped, and a repeated option's last value wins.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--screen")
            {
                // For example 720x1280 splits into 720 and 1280; anything int.Parse can't read
                // throws.
                string[] size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            else if (args[i] == "--stage")
            {
                // These options are written before the scene is built, so its scripts find them as
                // they start.
                UserManager.GetInstance().Stage = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--mode")
            {
                StageManager.GetInstance().LoadedStageMode = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--moves")
            {
                StageManager.GetInstance().LoadedStageMoves = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--highest-stage")
            {
                StageManager.HighestStage = int.Parse(args[i + 1]);
            }
        }
        Screen.SetResolution(width, height, true);

        RunEffects();
        Host.Reset();

        // For a 1080-wide screen the cell is 80 / (640 / 1080) = 135 pixels.
        Debug.Log("== Board (stage " + UserManager.GetInstance().Stage + ", highest stage " + StageManager.HighestStage
            + ", screen " + width + "x" + height + ", one cell = " + CellPixels() + " px)");
        GameScene.Build();
        // One second of frames lets the new scene's scripts run their first frames before the
        // first print.
        RunSeconds(1f);
        PrintBoard();
        PrintWindows();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Debug.Log("> " + line);
            Input(words);
            PrintBoard();
            PrintWindows();
            PrintBoardSprites();
        }
        RunSeconds(3f);
        Debug.Log("== End");
        PrintBoard();
        PrintWindows();
        PrintBoardSprites();
    }

    static float CellPixels()
    {
        return 80f / MyUIRootScale();
    }

    static float MyUIRootScale()
    {
        return 640f / Screen.width;
    }

    static void Input(string[] words)
    {
        GameEngine engine = GameEngine.GetInstance();
        switch (words[0])
        {
            case "press":
                pressedX = int.Parse(words[1]);
                pressedY = int.Parse(words[2]);
                GameCube cube = engine.GetCubeScriptWithTarget(pressedX, pressedY);
                // The cell's panel position is scaled to screen pixels: at 1080 width a cube at x
                // = 100 lies at 168.75 px. A drag adds its offset to this point.
                touch = engine.GetCubePosition(pressedX, pressedY) * (1f / MyUIRootScale());
                // A press on an empty cell still records the cell and point but tells the engine
                // nothing.
                if (cube != null)
                {
                    engine.NotifyCubePress(pressedX, pressedY, cube, touch);
                }
                RunSeconds(0.1f);
                break;
            case "drag":
                // Offsets count from the press, not from the last drag, and are parsed with the
                // invariant culture so 12.5 reads the same in every locale.
                engine.NotifyCubeDrag(touch + new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0));
                RunSeconds(0.1f);
                break;
            case "release":
                engine.NotifyCubeRelease(pressedX, pressedY);
                RunSeconds(1f);
                break;
            case "send":
                Send(words);
                RunSeconds(1f);
                break;
            case "wait":
                RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            default:
                Debug.Log("unknown input: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// A button press: the named public method of the object's scripts, with the arguments turned
    /// into the parameters' types.
    /// </summary>
    static void Send(string[] words)
    {
        GameObject target = GameObject.Find(words[1]);
        if (target == null)
        {
            Debug.Log("no object " + words[1]);
            return;
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in script.GetType().GetMethods())
            {
                ParameterInfo[] parameters = method.GetParameters();
                // given counts the words after OBJECT and METHOD. A method fits when its name
                // matches, it takes at least that many parameters, and the first one left out is
                // optional; C# puts optional parameters last, so the rest are too.
                int given = words.Length - 3;
                if (method.Name != words[2] || given > parameters.Length || (given < parameters.Length && !parameters[given].IsOptional))
                {
                    continue;
                }
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    // Left-out parameters take their defaults, the word null gives null, and other
                    // words are converted to the parameter's type, so send W M 3 true fills an int
                    // and a bool. The first fitting method found is called and the search ends.
                    values[i] = i >= given ? parameters[i].DefaultValue
                        : words[3 + i] == "null" ? null : Convert.ChangeType(words[3 + i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
                }
                method.Invoke(script, values);
                return;
            }
        }
        Debug.Log("no method " + words[2] + " on " + words[1]);
    }

    static void PrintBoard()
    {
        GameEngine engine = GameEngine.GetInstance();
        // Rows print from the highest index down, so row 0 is the last line, at the bottom as on
        // screen.
        for (int x = engine.row - 1; x >= 0; x--)
        {
            string line = "row " + x + ":";
            for (int y = 0; y < engine.colum; y++)
            {
                GameCube cube = engine.GetCubeScriptWithTarget(x, y);
                line += " " + (cube == null ? "." : cube.CubeType.ToString());
            }
            Debug.Log(line);
        }
        Debug.Log("moves left " + StageManager.GetInstance().StageMoves + ", playing " + engine.GameTimePlaying());
    }

    static void PrintWindows()
    {
        Transform windows = MessageWindow.GetInstance().transform;
        for (int i = 0; i < windows.childCount; i++)
        {
            Transform window = windows.GetChild(i);
            string line = "window " + window.gameObject.name + " at " + window.localPosition + Contents(window);
            StageTargetGatherObj goal = window.GetComponent<StageTargetGatherObj>();
            if (goal != null)
            {
                line += goal.bossGoal.activeSelf ? " (boss goal)" : " (gather goal)";
            }
            Debug.Log(line);
        }
    }

    /// <summary>
    /// The label texts of a window's children at any depth, and the picture of a texture child.
    /// </summary>
    static string Contents(Transform parent)
    {
        // Goes depth first: a label with empty text is skipped, line breaks are escaped to keep
        // the output on one line, and each child's own children follow it.
        string line = "";
        for (int j = 0; j < parent.childCount; j++)
        {
            Transform child = parent.GetChild(j);
            UILabel label = child.GetComponent<UILabel>();
            if (label != null && label.text != "")
            {
                line += " " + child.gameObject.name + "=\"" + label.text.Replace("\n", "\\n") + "\"";
            }
            UITexture texture = child.GetComponent<UITexture>();
            if (texture != null && texture.material != null)
            {
                // A texture without a main texture prints its material's name, such as the default
                // profile material.
                line += " " + child.gameObject.name + "=" + (texture.material.mainTexture != null ? texture.material.mainTexture.name : texture.material.name);
            }
            line += Contents(child);
        }
        return line;
    }

    /// <summary>
    /// What shows over the board: the gliding hint sprite and the combo banners.
    /// </summary>
    static void PrintBoardSprites()
    {
        GameEngine engine = GameEngine.GetInstance();
        UISprite hint = engine.hintDragSprite;
        if (hint.alpha > 0)
        {
            Vector3 p = hint.transform.localPosition;
            // Local position becomes a fractional cell: with a tile height of 100, y = 250 gives
            // (250 - 50) / 100 = 2.0, the centre of row 2, and 2.5 lies halfway to row 3.
            Debug.Log("hint " + hint.spriteName + " at row " + ((p.y - engine.tileHeight / 2) / engine.tileHeight).ToString("0.0", CultureInfo.InvariantCulture)
                + ", column " + ((p.x - engine.tileWidth / 2) / engine.tileWidth).ToString("0.0", CultureInfo.InvariantCulture));
        }
        Transform panel = engine._powerPanel.transform;
        for (int i = 0; i < panel.childCount; i++)
        {
            SpriteUpInDownOut1 banner = panel.GetChild(i).GetComponent<SpriteUpInDownOut1>();
            if (banner != null)
            {
                Debug.Log("combo banner " + banner.SpriteName);
            }
        }
    }

    /// <summary>
    /// Each effect script gets its own object; three seconds run with a log after each, and the
    /// child is destroyed after the second one.
    /// </summary>
    static void RunEffects()
    {
        Debug.Log("== Effects");
        GameObject rotator = new GameObject("AutoRotate");
        rotator.AddComponent<CFX2_AutoRotate>();

        GameObject burst = new GameObject("AutoDestructShuriken");
        burst.AddComponent<CFX_AutoDestructShuriken>();
        ParticleSystem particles = burst.GetComponent<ParticleSystem>();
        // A single one-second emission of half-second particles ends well within the three logged
        // seconds.
        particles.loop = false;
        particles.duration = 1f;
        particles.startLifetime = 0.5f;

        GameObject holder = new GameObject("AutodestructWhenNoChildren");
        holder.AddComponent<CFX_AutodestructWhenNoChildren>();
        GameObject child = new GameObject("Child");
        child.transform.parent = holder.transform;

        GameObject randomDir = new GameObject("RandomDir");
        randomDir.AddComponent<CFX_Demo_RandomDir>();

        GameObject mover = new GameObject("RandomDirectionTranslate");
        mover.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;

        GameObject centre = new GameObject("RotationCentre");
        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = centre.transform;

        Debug.Log("RandomDir euler angles " + randomDir.transform.eulerAngles);
        for (int second = 1; second <= 3; second++)
        {
            RunSeconds(1f);
            if (second == 2)
            {
                UnityEngine.Object.Destroy(child);
            }
            Debug.Log("t=" + second + "s AutoRotate euler " + rotator.transform.eulerAngles
                + ", AutoDestructShuriken " + State(burst)
                + ", AutodestructWhenNoChildren " + State(holder)
                + ", RandomDirectionTranslate at " + mover.transform.position
                + ", Camera at " + camera.transform.position + " euler " + camera.transform.eulerAngles);
        }
    }

    static string State(GameObject o)
    {
        // Unity's equality makes a destroyed object compare equal to null, so this tells destroyed
        // from deactivated.
        if (o == null)
        {
            return "destroyed";
        }
        return o.activeSelf ? "alive" : "deactivated";
    }

    static void RunSeconds(float seconds)
    {
        // The 1e-4 slack absorbs float rounding in the summed frame times. For 0.1 s, t reaches
        // about 0.1 after three frames, which is above 0.0999, so exactly three frames run rather
        // than four.
        for (float t = 0; t < seconds - 1e-4f; t += FRAME)
        {
            Host.RunFrame(FRAME);
            // Frames take their time, as the engine's do, so that pages fetched meanwhile arrive.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(FRAME));
        }
    }
}
