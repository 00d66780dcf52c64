// The start: does Unity's part. Builds the scene, runs the frames, turns typed commands into joystick moves and
// button taps, and prints what the screen shows.
//   dotnet run --project examples/Play -- [save file] [--seed N] < commands
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public static class Program
{
    /// <summary>
    /// Each simulated frame lasts a thirtieth of a second, so wait 1 runs 30 of them.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>
    /// Printed at start, and returned for any unknown or malformed command.
    /// </summary>
    const string Usage = "commands: joy X Y | release | goto TAG | tap COMPONENT METHOD [ARG...] | wait SECONDS | show | quit";

    public static void Main(string[] args)
    {
        string saveFile = null;
        // --seed N seeds Unity's random generator before the scene is built, so spawn positions
        // repeat between runs. Any other argument, including a --seed with nothing after it, is
        // taken as the save file, and the last one wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[++i]));
            else saveFile = args[i];
        }
        PlayerPrefs.UseFile(saveFile);
        GameScene.Build();
        Engine.Step(FrameTime);
        Console.WriteLine(Usage);
        Console.Write(Screen());

        string line;
        // Reads commands until input ends or quit arrives. Blank lines and lines starting with #
        // are skipped without echo, and an exception from one command is printed by type and
        // message without stopping the loop.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
        Application.Quit();
    }

    // Runs one typed command and returns what it prints.
    public static string Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        // A command with the wrong word count or an unreadable number falls out of the switch to
        // the usage text: joy 1 has only two words, so it prints usage.
        switch (words[0])
        {
            case "joy":
                if (words.Length != 3 || !tryFloat(words[1], out x) || !tryFloat(words[2], out y)) break;
                GameLogic.LinkOnObj.joystick.Push(x, y);
                return "";
            case "release":
                GameLogic.LinkOnObj.joystick.OnPointerUp(null);
                return "";
            case "wait":
                if (words.Length != 2 || !tryFloat(words[1], out x)) break;
                Wait(x);
                return "";
            case "goto":
                if (words.Length != 2) break;
                return GoTo(words[1]);
            case "tap":
                if (words.Length < 3) break;
                return Tap(words[1], words[2], words.Skip(3).ToArray(), line);
            case "show":
                return Screen();
        }
        return Usage + "\n";
    }

    public static void Wait(float seconds)
    {
        // The 1e-4 margin keeps float sums from adding a frame. wait 0.1 runs 3 frames even if
        // three additions of 1/30 land a hair under 0.1, while wait 0.05 still rounds up to 2
        // frames and wait 0 runs none.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Invariant culture, so 0.5 is read with a dot whatever the machine's locale.
    /// </summary>
    static bool tryFloat(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // A tap on a button: the public method that its OnClick names, with its argument. A last string parameter gets
    // the rest of the line, spaces and all (empty when nothing follows), as an input field hands on its text.
    static string Tap(string componentName, string methodName, string[] words, string line)
    {
        // Picks the first component, in Engine.allObjects order, whose class name matches exactly.
        Component target = Engine.allObjects.SelectMany(obj => obj.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == componentName);
        // Takes the first public instance method of that name that either takes the rest of the
        // line or has room for every word, with the remaining parameters optional; tap GameLogic
        // startGame 1 matches startGame(int).
        MethodInfo method = target == null ? null : target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && (takesRest(m, words.Length) || m.GetParameters().Length >= words.Length && m.GetParameters().Skip(words.Length).All(p => p.IsOptional)));
        if (method == null) return "no such button: " + componentName + "." + methodName + "\n" + Usage + "\n";
        ParameterInfo[] parameters = method.GetParameters();
        // The line opens with tap, the component, the method and the parameters.Length - 1 earlier
        // arguments, parameters.Length + 2 words in all. The regex skips that many and keeps the
        // rest, so for a lone string parameter, tap Comp Method John  Smith passes "John  Smith"
        // with both spaces.
        if (takesRest(method, words.Length))
            words = words.Take(parameters.Length - 1).Append(Regex.Match(line, @"^\s*(?:\S+(?:\s+|$)){" + (parameters.Length + 2) + "}(.*)$").Groups[1].Value).ToArray();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // Only optional parameters can run out of words here, because of how the method was
            // chosen. Enum names match regardless of case, so survive works, and other values
            // convert in invariant culture.
            if (i >= words.Length) values[i] = parameters[i].DefaultValue;
            else if (type.IsEnum) values[i] = Enum.Parse(type, words[i], true);
            else values[i] = Convert.ChangeType(words[i], type, CultureInfo.InvariantCulture);
        }
        try
        {
            method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            // Unwrapped so that Main reports the called method's own exception type and message
            // rather than the reflection wrapper.
            throw e.InnerException;
        }
        return "";
    }

    static bool takesRest(MethodInfo method, int wordCount)
    {
        ParameterInfo[] parameters = method.GetParameters();
        // True when the last parameter is a string and the words cover every parameter before it:
        // for (int, string) and the single word 2, the string receives an empty rest.
        return parameters.Length > 0 && parameters.Length - 1 <= wordCount && parameters[parameters.Length - 1].ParameterType == typeof(string);
    }

    // Steers the joystick to the nearest active object with that tag until the player touches it.
    static string GoTo(string tag)
    {
        PlayerController pl = GameLogic.LinkOnObj.plController;
        // Only active objects with exactly this tag count, and the nearest is picked by its
        // distance from the player's body.
        GameObject target = Engine.allObjects.Where(obj => obj.tag == tag && obj.activeInHierarchy)
            .OrderBy(obj => Vector2.Distance(obj.transform.position, pl.bodyTransform.position)).FirstOrDefault();
        if (target == null) return "nothing tagged " + tag + " in sight\n";
        Vector3 last = target.transform.position;
        // Stops after 20 simulated seconds, when the target goes inactive, when it moves a unit or
        // more between frames, when the round leaves the game interface, or when the body comes
        // within 0.5 of it. The joystick is released in every case.
        for (float t = 0; t < 20 && target.activeInHierarchy && Vector3.Distance(target.transform.position, last) < 1
            && GameLogic.LinkOnObj.getGameStatus() == GameLogic.INTERFACE_GAME; t += FrameTime)
        {
            last = target.transform.position;
            Vector2 way = last - pl.bodyTransform.position;
            if (way.magnitude < 0.5f) break;
            // The direction is normalised, so the stick is always pushed its full unit length.
            GameLogic.LinkOnObj.joystick.Push(way.normalized.x, way.normalized.y);
            Engine.Step(FrameTime);
        }
        GameLogic.LinkOnObj.joystick.OnPointerUp(null);
        return "";
    }

    // What the screen shows: the state line, the active interface and what is near the player.
    public static string Screen()
    {
        GameLogic logic = GameLogic.LinkOnObj;
        PlayerController pl = logic.plController;
        List<string> lines = new List<string>();
        // Indexed by the game status, whose values 0, 1 and 2 are GameLogic's menu, game and
        // end-of-round interfaces.
        string[] status = { "menu", "game", "end of round" };
        AudioSource sound = SoundManager.LinkOnObj.sourceSound;
        lines.Add(string.Format(CultureInfo.InvariantCulture, "[{0}] mode {1} | time {2:0.0} s | HP {3:0}/{4:0} | DNA {5} | LVL {6} | level {7} | at {8}{9}",
            status[logic.getGameStatus()], logic.GameMode, logic.sessionTime, pl.getPlayerHealth(), pl.getPlayerMaxHealth(),
            pl.getPlayerMoney(), pl.getPlayerSpecMoney(), pl.getPlayerLevel(), pl.playerTransform.position,
            sound.isPlaying ? " | sound: " + sound.clip.name : ""));
        // Starts from the canvas, the parent of every interface panel, so the quest text and the
        // menu monster view are walked too.
        describe(logic.objInterfaces[0].transform.parent, 0, lines);
        if (logic.getGameStatus() != GameLogic.INTERFACE_MENU)
        {
            // Outside the menu this lists up to 8 active, tagged objects with a collider within 8
            // units of the player's body, nearest first, each with its offset. Bot bodies add the
            // name shown on their bar.
            IEnumerable<string> near = Engine.allObjects
                .Where(obj => obj.activeInHierarchy && obj.GetComponent<Collider2D>() != null && obj.tag != "PlayerBody" && obj.tag != "Untagged")
                .Select(obj => new { obj, way = (Vector2)(obj.transform.position - pl.bodyTransform.position) })
                .Where(o => o.way.magnitude < 8).OrderBy(o => o.way.magnitude).Take(8)
                .Select(o => o.obj.tag + (o.obj.tag == "EnemyBody" ? "(" + o.obj.transform.parent.GetComponent<EnemyController>().txtBarName.text + ")" : "") + " " + o.way);
            lines.Add("near: " + string.Join(", ", near));
        }
        return string.Join("\n", lines) + "\n";
    }

    static void describe(Transform trs, int depth, List<string> lines)
    {
        GameObject obj = trs.gameObject;
        // An inactive object hides its whole subtree.
        if (!obj.activeSelf) return;
        string said = null;
        Text text = obj.GetComponent<Text>();
        InputField field = obj.GetComponent<InputField>();
        Button button = obj.GetComponent<Button>();
        Image image = obj.GetComponent<Image>();
        // The first matching rule names the object: Panel tag, Icon tag, non-empty text, input
        // field, then button.
        if (obj.tag == "Panel") said = "== " + obj.name + " ==";
        else if (obj.tag == "Icon") said = "(" + obj.name + ")";
        else if (text != null && text.text.Length > 0) said = obj.name + ": " + text.text.Replace("\n", " ");
        else if (field != null) said = obj.name + ": [" + field.text + "]";
        else if (button != null) said = "[" + obj.name + "]" + (button.interactable ? "" : " (off)");
        // A partly filled image adds its percentage, truncated: a fill of 0.456 shows 45%.
        if (image != null && image.fillAmount < 1) said = (said ?? obj.name) + " " + (int)(image.fillAmount * 100) + "%";
        if (said != null) lines.Add(new string(' ', depth * 2) + said);
        // Children indent only under an object that printed a line, so silent containers add no
        // depth.
        for (int i = 0; i < trs.childCount; i++) describe(trs.GetChild(i), said != null ? depth + 1 : depth, lines);
    }
}
