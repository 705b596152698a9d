// The host's part of the game, in place of its Unity scene: builds the objects that the scripts
// reference, wires their fields and buttons as the scene would, and carries out a player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object that Make creates goes into all, in the order it was made. Clickable, Body and
/// Describe search that list, so when two objects share a name, the earlier one wins.
/// </summary>
public class Scene
{
    public readonly GameObject startScreen, mainScreen, playScreen, food;
    public readonly MainController main;
    public readonly PlayController play;
    public readonly ScrollRect scrollRect;
    readonly List<GameObject> all = new List<GameObject>();
    /// <summary>
    /// These are the starting local y of each wrestler body, read as standingY[level - 1]. For
    /// example, level 3 reads -6.93.
    /// </summary>
    static readonly float[] standingY = { -7.44f, -7.44f, -6.93f, -6.87f };

    public Scene()
    {
        // Runs before any object is made. A new Scene in the same process then starts without the
        // behaviours, pending actions, quit flag, cached PlayerPrefs or service state of an
        // earlier one.
        Engine.Reset();
        startScreen = Make("start", null);
        // Only the start screen is active, so the first frame runs only the behaviours under it.
        // Engine skips behaviours whose object is not active in the hierarchy.
        mainScreen = Make("mainScreen", null, active: false);
        playScreen = Make("playScreen", null, active: false);
        startScreen.AddComponent<start>().MainScreen = mainScreen;
        main = mainScreen.AddComponent<MainController>();
        main.audioSource = mainScreen.AddComponent<AudioSource>();
        play = playScreen.AddComponent<PlayController>();
        playScreen.AddComponent<AudioSource>();
        // This must follow the assignments of main and play, because Set calls GetType on both and
        // a null script would throw.
        Set("mainScreen", mainScreen);
        Set("playScreen", playScreen);

        GameObject panelMain = Ui<Image>("panelMain", mainScreen).gameObject;
        // A scale of 0 keeps this object out of Clickable and out of Describe's images until
        // something scales it up.
        Ui<Image>("imgTitle", panelMain, 0);
        Ui<Image>("imgTapToPlay", panelMain);
        // Ui has already stored the button in any controller field named btnTapToPlay. Here its
        // click is bound straight to the controller's method.
        Ui<Button>("btnTapToPlay", panelMain).onClick = main.play;
        Ui<Image>("imgGo", panelMain, 0);

        GameObject panelSetting = Ui<Image>("panelSetting", mainScreen).gameObject;
        Ui<Button>("btnSetting", panelSetting, 0).onClick = main.setting;
        Ui<Image>("imgSetting", panelSetting);
        Ui<Button>("btnBack", panelSetting, 0).onClick = main.back;
        Ui<Button>("btnVote", panelSetting, 0).onClick = main.vote;
        Button btnSound = Ui<Button>("btnSound", panelSetting, 0);
        btnSound.onClick = main.sound;
        // Describe reads the sprite of this Image through main.btnSound, so the sound button needs
        // an Image as well as the Button.
        btnSound.gameObject.AddComponent<Image>();
        Ui<Button>("btnMail", panelSetting, 0).onClick = main.mail;

        // panelResult starts inactive. Everything under it, including the scroll view and its
        // buttons, stays out of Clickable and Describe until the panel is shown.
        GameObject panelResult = Ui<Image>("panelResult", mainScreen, active: false).gameObject;
        foreach (string text in new[] { "txtCurrentPoint", "txtBest", "txtBestPoint", "txtTotal", "txtTotalPoint" })
        {
            Ui<Text>(text, panelResult);
        }
        Ui<Image>("imgNew", panelResult, 0);
        scrollRect = Ui<ScrollRect>("scrollRect", panelResult);
        // Command's drag calls these three in order, with the new position set between the begin
        // and value-changed calls.
        scrollRect.onBeginDrag = main.BeginDrag;
        scrollRect.onValueChanged = main.onScroll;
        scrollRect.onEndDrag = main.DragEnd;
        foreach (string image in new[] { "sumo2", "sumo3", "sumo4", "blackSumo2", "blackSumo3", "blackSumo4" })
        {
            Ui<Image>(image, scrollRect.gameObject);
        }
        foreach (string text in new[] { "nameSumo1", "nameSumo2", "nameSumo3", "nameSumo4", "txtBestRequest", "txtBestPointRequest", "txtTotalRequest", "txtTotalPointRequest" })
        {
            Ui<Text>(text, scrollRect.gameObject);
        }
        Ui<Button>("btnDetectTouch", panelResult).onClick = main.back;
        Ui<Button>("share", panelResult).onClick = main.shareFacebook;
        Ui<Button>("leaderboard", panelResult).onClick = main.leaderBoard;

        // LoadAll takes the files directly inside that folder, sorted by path. Index 0 is the
        // first of them, and an empty folder throws IndexOutOfRangeException.
        food = Make("food", playScreen, -15, 2.75f);
        food.AddComponent<SpriteRenderer>().sprite = Resources.LoadAll<Sprite>("Sprites/Play/Food")[0];
        Set("food", food);
        Ui<Text>("txtScore", playScreen);
        Ui<Image>("imgPerfect", playScreen, 0);

        // Each level gets an inactive body with an Animator. Each body has a head, arms ending in
        // hands that hold a plate, and legs ending in feet.
        for (int level = 1; level <= 4; level++)
        {
            GameObject body = Make("bodyLevel" + level, null, 0.03f, standingY[level - 1], active: false);
            body.AddComponent<Animator>();
            Make("Head", body, 0, 2.6f).AddComponent<SpriteRenderer>();
            GameObject leftHand = Make("Left Hand", Make("Left Arm", body, -1.2f, 1.4f));
            // The plate is a grandchild of the arm, so it follows both the arm's and the hand's
            // transforms.
            Set("plate_food_left_level" + level, Make("Plate food left", leftHand, -0.4f, 1.3f));
            GameObject rightHand = Make("Right Hand", Make("Right Arm", body, 1.2f, 1.4f));
            Set("plate_food_right_level" + level, Make("Plate food right", rightHand, 0.4f, 1.3f));
            Make("Left foot", Make("Left Leg", body, -0.6f, -1.5f));
            Make("Right Foot", Make("Right Leg", body, 0.6f, -1.5f));
            // The body is stored under both bodyLevelN and body_levelN, so whichever of these
            // field names a script declares receives it. Names that no script declares are
            // ignored.
            Set("bodyLevel" + level, body);
            Set("body_level" + level, body);
        }

        Set("tempTween", Make("tempTween", null));
        Set("tempTween1", Make("tempTween1", null));
        play.tempTween = Make("playTempTween", null);
        // Each clip is named after the field it fills, and Describe-free output such as
        // PlayOneShot prints that name.
        foreach (string clip in new[] { "clickButton", "highScore", "cutNormal", "cutMiss", "cutPerfect", "upLevel" })
        {
            Set(clip, new AudioClip { name = clip });
        }
        Set("spriteSoundON", new Sprite { name = "spriteSoundON" });
        Set("spriteSoundOFF", new Sprite { name = "spriteSoundOFF" });
    }

    /// <summary>
    /// parent?.transform leaves a root object when parent is null. The scale sets x and y while z
    /// stays 1, and SetActive runs after the transform is placed.
    /// </summary>
    GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float scale = 1, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y);
        made.transform.localScale = new Vector3(scale, scale, 1);
        made.SetActive(active);
        all.Add(made);
        return made;
    }

    /// <summary>
    /// The object's name doubles as the controller field name. That name is also what Command
    /// matches in "click NAME".
    /// </summary>
    T Ui<T>(string name, GameObject parent, float scale = 1, bool active = true) where T : Component, new()
    {
        T component = Make(name, parent, scale: scale, active: active).AddComponent<T>();
        Set(name, component);
        return component;
    }

    /// <summary>Sets the field of that name on each script that has one, as the scene's inspector would.</summary>
    void Set(string field, object value)
    {
        foreach (MonoBehaviour script in new MonoBehaviour[] { main, play })
        {
            script.GetType().GetField(field)?.SetValue(script, value);
        }
    }

    /// <summary>The buttons that are active and not at scale 0.</summary>
    public IEnumerable<Button> Clickable()
    {
        return all.Where(o => o.activeInHierarchy && o.transform.localScale.x != 0 && o.transform.localScale.y != 0)
            .Select(o => o.GetComponent<Button>()).Where(b => b != null);
    }

    GameObject Body()
    {
        // Limb objects such as Head never match the prefix. The result is null while every body is
        // inactive.
        return all.FirstOrDefault(o => o.activeInHierarchy && o.name.StartsWith("bodyLevel"));
    }

    /// <summary>wait SECONDS, tap, click NAME, drag POSITION, escape or quit.</summary>
    public void Command(string line)
    {
        // The line is split into at most two words, so everything after the first space is one
        // argument. For example, "wait 0.5" calls Engine.Wait(0.5), which runs Math.Round(0.5 *
        // 60) = 30 frames. An empty line leaves words empty, and FirstOrDefault then gives null,
        // which falls to default.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        bool number = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        Button button = Clickable().FirstOrDefault(b => b.name == argument);
        switch (words.FirstOrDefault())
        {
            case "wait" when number:
                Engine.Wait(value);
                break;
            case "tap":
                Engine.Frame(tap: true);
                break;
            case "escape":
                Engine.Frame(escape: true);
                break;
            // This guarded case must come before the plain "click" case below. A click invokes the
            // handler directly, then runs one frame so the scripts react.
            case "click" when button != null:
                button.onClick();
                Engine.Frame();
                break;
            case "click":
                Console.WriteLine("no button " + argument + " to click");
                break;
            // A drag with no number, or while the scroll view is hidden, falls through to the help
            // text.
            case "drag" when number && scrollRect.gameObject.activeInHierarchy:
                scrollRect.onBeginDrag();
                scrollRect.horizontalNormalizedPosition = value;
                scrollRect.onValueChanged();
                scrollRect.onEndDrag();
                Engine.Frame();
                break;
            case "quit":
                // This sets Engine.quit, which stops Main's read loop and any Wait that is still
                // running.
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, tap, click NAME, drag POSITION, escape, quit");
                break;
        }
    }

    /// <summary>What the screen shows, a few lines.</summary>
    public string Describe()
    {
        List<string> lines = new List<string>();
        // activeSelf checks each screen's own flag. The first active one among start, main and
        // play is reported, and a null name prints as empty.
        string screen = new[] { startScreen, mainScreen, playScreen }.FirstOrDefault(s => s.activeSelf)?.name;
        string panels = string.Join(", ", all.Where(o => o.name.StartsWith("panel") && o.activeInHierarchy).Select(o => o.name));
        lines.Add("screen: " + screen + (panels == "" ? "" : " (" + panels + ")"));
        lines.Add("buttons: " + string.Join(", ", Clickable().Select(b => b.name)));
        IEnumerable<Text> texts = all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled);
        lines.Add("texts: " + string.Join(", ", texts.Select(t => t.name + " " + t.text)));
        // Panels and buttons are left out. So are images at x scale 0, disabled images, and images
        // whose CanvasRenderer alpha is 0.
        IEnumerable<Image> images = all.Where(o => o.activeInHierarchy && !o.name.StartsWith("panel") && o.GetComponent<Button>() == null && o.transform.localScale.x != 0)
            .Select(o => o.GetComponent<Image>()).Where(i => i != null && i.enabled && i.canvasRenderer.alpha > 0);
        lines.Add("images: " + string.Join(", ", images.Select(i => i.name + " " + Number(i.transform.localScale.x))));
        lines.Add("sound button: " + main.btnSound.GetComponent<Image>().sprite?.name);
        if (food.activeInHierarchy)
        {
            lines.Add("dish: x " + Number(food.transform.position.x));
        }
        GameObject body = Body();
        if (body != null)
        {
            Animator animator = body.GetComponent<Animator>();
            Vector3 at = body.transform.position;
            // A null animator state is shown as "standing", and a disabled Animator is marked
            // paused.
            lines.Add("wrestler: " + body.name + " at (" + Number(at.x) + ", " + Number(at.y) + "), " + (animator.state ?? "standing") + " " + Number(animator.normalizedTime) + (animator.enabled ? "" : " (paused)"));
        }
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    static string Number(float value)
    {
        // Replaces negative zero with 0, so a position of -0 prints as 0.00.
        return (value == 0 ? 0 : value).ToString("0.00", CultureInfo.InvariantCulture);
    }
}
