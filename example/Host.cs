/*
 * Drives the scene from typed commands. Start builds the scene, runs every Awake through
 * Engine.Begin and plays one frame. Each Run call then splits a line into words and hands it to
 * Tap, Hit, Swipe, Show or a run of frames. Every command that changes the game ends by advancing
 * at least one frame of 1/60 s, so objects shown by a handler get Start and Update before the next
 * command. Every lookup walks Engine.Objects() in tree order, and Tap treats later objects as
 * drawn on top.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the scene, runs its frames at 60 a second and turns the
/// player's typed commands into touches, taps and contacts.
/// </summary>
public class Host
{
    const float FrameTime = 1f / 60;

    /// <summary>Builds the scene, runs all Awakes and the first frame.</summary>
    public static Host Start()
    {
        // Build must come before Begin, because Begin only wakes objects that are scene roots at
        // that moment. The first Frame then runs each Start.
        Scene.Build();
        Engine.Begin();
        Engine.Frame(FrameTime);
        return new Host();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word after the command is parsed as a float with the invariant culture, so "0.5"
        // works but "0,5" does not. A word that does not parse becomes NaN, which makes numeric
        // false. For example, "swipe 540 200 540 1500" gives [540, 200, 540, 1500].
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        bool numeric = numbers.All(n => !float.IsNaN(n));
        // A blank or all-space line has no words, so FirstOrDefault gives null and nothing is
        // printed.
        switch (words.FirstOrDefault())
        {
            case null: return "";
            case "tap" when words.Length == 2: return Tap(words[1]);
            case "hit" when words.Length == 2: return Hit(words[1]);
            case "show" when words.Length == 1: return Show();
            case "wait" when words.Length == 2 && numeric:
                // Seconds become a whole number of frames: "wait 0.5" runs 0.5 / (1/60) = 30
                // frames, and "wait 0.01" rounds 0.6 up to 1 frame. A wait of zero or less runs no
                // frame.
                for (int i = 0; i < Math.Round(numbers[0] / FrameTime); i++) Engine.Frame(FrameTime);
                return "";
            case "swipe" when words.Length == 5 && numeric:
                Swipe(numbers[0], numbers[1], numbers[2], numbers[3]);
                return "";
            // A known command with the wrong word count or a non-numeric argument also ends here,
            // for example "wait x".
            default: return "Unknown command: " + line + " (tap NAME, swipe X1 Y1 X2 Y2, hit NAME, wait SECONDS, show)\n";
        }
    }

    string Tap(string name)
    {
        // When several buttons share the name, active ones sort first because false orders before
        // true. An inactive button is picked only when no active one exists, and then gives the
        // "not on the screen" reply.
        Button button = Engine.Objects().Select(g => g.GetComponent<Button>())
            .Where(b => b != null && b.name == name).OrderBy(b => !b.gameObject.activeInHierarchy).FirstOrDefault();
        if (button == null) return "No button named " + name + "\n";
        if (!button.gameObject.activeInHierarchy) return name + " is not on the screen\n";
        // An open panel (the prompts, the shop, the scores menu) drawn after the button, over it, takes the click.
        GameObject panel = Engine.Objects().SkipWhile(g => g != button.gameObject).FirstOrDefault(g => g.activeInHierarchy
            && (g.GetComponent<PromptUIScript>() != null || g.GetComponent<ShopScript>() != null || g.GetComponent<ScoresScript>() != null));
        // The search starts at the button's own object and runs forward in tree order. So only a
        // panel built later, such as the shop or the prompts, can cover the button, while a panel
        // that is an ancestor of it never does.
        if (panel != null) return name + " is covered by " + panel.name + "\n";
        // This check comes after the cover test, so a button that is both covered and disabled
        // reports the cover.
        if (!button.enabled || !button.interactable) return name + " can't be clicked now\n";
        button.onClick.Invoke();
        // The frame after the click lets objects the handler switched on run their Start and first
        // Update.
        Engine.Frame(FrameTime);
        return "";
    }

    /// <summary>A touch drag in screen pixels over a few frames.</summary>
    void Swipe(float x1, float y1, float x2, float y2)
    {
        // Holding the button while moving the position imitates a drag over four frames, at 0,
        // 1/4, 1/2 and 3/4 of the way. For example, from y 200 to y 1000 the frames see 200, 400,
        // 600 and 800.
        Input.mouseButtonHeld = true;
        for (int i = 0; i < 4; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 4, y1 + (y2 - y1) * i / 4, 0);
            Engine.Frame(FrameTime);
        }
        // The release frame has the button up and the position at the end point, so code reading
        // the release sees the whole drag.
        Input.mouseButtonHeld = false;
        Input.mousePosition = new Vector3(x2, y2, 0);
        Engine.Frame(FrameTime);
    }

    /// <summary>Every ball in flight touches the object, as a trigger or a collision.</summary>
    string Hit(string name)
    {
        // When names repeat, the first active object in tree order wins.
        GameObject target = Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (target == null) return "No object named " + name + " on the screen\n";
        Collider2D collider = target.GetComponent<Collider2D>();
        if (collider == null) return name + " can't be touched\n";
        // Only balls with bSwiped set are in flight, so a ball still waiting to be swiped gets no
        // contact.
        var balls = Engine.Objects().Select(g => g.GetComponent<BallScript>()).Where(b => b != null && b.gameObject.activeInHierarchy && b.bSwiped).ToList();
        if (balls.Count == 0) return "No ball in flight\n";
        // A trigger collider is delivered as OnTriggerEnter2D with the collider itself. A solid
        // one is delivered as OnCollisionEnter2D with a Collision2D naming the target.
        foreach (BallScript ball in balls)
            if (collider.isTrigger) ball.gameObject.SendMessage("OnTriggerEnter2D", collider);
            else ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target));
        Engine.Frame(FrameTime);
        return "";
    }

    /// <summary>What the screen shows, in tree order, and the sounds playing.</summary>
    string Show()
    {
        // Prints one line per visible part in tree order, so an object with several parts gives
        // several lines. Disabled Text and Image parts are skipped. A Button is listed even when
        // disabled, with a marker. A SpriteRenderer is listed only when it has a sprite.
        var screen = new StringBuilder();
        foreach (GameObject g in Engine.Objects().Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Text>() is Text text && text.enabled) screen.AppendLine("Text " + g.name + ": " + text.text);
            if (g.GetComponent<Button>() is Button button) screen.AppendLine("Button " + g.name + (button.enabled && button.interactable ? "" : " (disabled)"));
            // An Image with no sprite prints nothing after the colon.
            if (g.GetComponent<Image>() is Image image && image.enabled) screen.AppendLine("Image " + g.name + ": " + image.sprite?.name);
            if (g.GetComponent<Slider>() is Slider slider) screen.AppendLine("Slider " + g.name + ": " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.sprite != null) screen.AppendLine("Sprite " + g.name + " at " + (Vector2)g.transform.position);
            // isPlaying holds only for the clip's length after Play, so a sound drops off this
            // list once its clip has run out.
            if (g.GetComponent<AudioSource>() is AudioSource sound && sound.isPlaying) screen.AppendLine("Sound " + g.name + ": " + sound.clip.name);
        }
        return screen.ToString();
    }
}
