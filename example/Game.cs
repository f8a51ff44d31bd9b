// Plays Unity's part for the game's scripts: starts a scene, turns each typed line into input,
// runs the frame, and prints what a player would now see and hear that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class Game
{
    /// <summary>Each line is one frame of this many seconds; a wait runs as many as fit.</summary>
    public const float FrameTime = 1f / 32f;

    private Dictionary<string, string> shown = new Dictionary<string, string>();
    private bool ended;

    public Game(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Start(scene);
        RunFrame(null);
        Print();
    }

    public bool Running => !ended && !Engine.Quitting;

    /// <summary>
    /// press KEY, hold BUTTON, click NAME, slide NAME VALUE, touch A B, state OBJECT STATE,
    /// event OBJECT METHOD, walk VALUE, move OBJECT X Y Z, wait SECONDS, quit. Names with spaces
    /// go in quotes; "#2" picks the second of several objects with one name.
    /// </summary>
    public void Do(string line)
    {
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0) return;
        try
        {
            Act(words);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        Print();
    }

    /// <summary>Keys, buttons and sliders are set before the frame; the other events happen in it.</summary>
    private void Act(string[] w)
    {
        Action events = null;
        switch (w[0])
        {
            case "press": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
            case "hold": Input.HoldMouseButton(int.Parse(w[1])); break;
            case "slide": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2]); break;
            case "walk": Find("ThirdPersonController").GetComponent<Animator>().SetFloat("Forward", float.Parse(w[1])); break;
            case "move": Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
            case "click":
                Button button = Find(w[1]).GetComponent<Button>();
                events = () => { if (button.interactable) button.onClick.Invoke(); };
                break;
            case "touch":
                GameObject a = Find(w[1]), b = Find(w[2]);
                events = () => Engine.Touch(a, b);
                break;
            case "state":
                Animator animator = Find(w[1]).GetComponent<Animator>();
                events = () => animator.Play(w[2]);
                break;
            case "event":
                GameObject target = Find(w[1]);
                events = () => target.SendMessage(w[2]);
                break;
            case "wait":
                for (int i = 1; i < Math.Round(float.Parse(w[1]) / FrameTime); i++) RunFrame(null);
                break;
            case "quit":
                ended = true;
                return;
            default: throw new ArgumentException("unknown line");
        }
        RunFrame(events);
    }

    /// <summary>The first frame of a newly loaded scene runs too, as the one that shows it.</summary>
    private static void RunFrame(Action events)
    {
        GameObject player = GameObject.Find("ThirdPersonController");
        // The enemies' AI control, as on their prefabs: go for the player.
        foreach (GameObject enemy in player == null ? new GameObject[0] : GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<NavMeshAgent>().SetDestination(player.transform.position);
        }
        if (Engine.Frame(FrameTime, events)) Engine.Frame(FrameTime);
    }

    private static GameObject Find(string spec)
    {
        string[] parts = spec.Split('#');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        return Engine.Objects.Where(o => o.activeInHierarchy && o.name == parts[0]).ElementAtOrDefault(nth - 1)
            ?? throw new ArgumentException("nothing active is called " + spec);
    }

    private void Print()
    {
        Dictionary<string, string> now = Screen();
        if (now["scene"] != shown.GetValueOrDefault("scene")) shown.Clear();
        foreach (KeyValuePair<string, string> line in now.Where(l => shown.GetValueOrDefault(l.Key) != l.Value))
        {
            Console.WriteLine(line.Key + " = " + line.Value);
        }
        foreach (string gone in shown.Keys.Except(now.Keys)) Console.WriteLine(gone + " = -");
        foreach (string sound in AudioSource.Started) Console.WriteLine("sound " + sound);
        AudioSource.Started.Clear();
        shown = now;
    }

    /// <summary>What the active objects show: texts, sliders, buttons, pips, bars, panels, animations, sounds.</summary>
    private static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> lines = new Dictionary<string, string> { ["scene"] = SceneManager.GetActiveScene().name };
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            int nth = seen[o.name] = seen.GetValueOrDefault(o.name) + 1;
            string key = nth == 1 ? o.name : o.name + "#" + nth;
            AudioSource[] sources = o.GetComponents<AudioSource>();
            if (sources.Any(s => s.clip != null || s.Paused))
            {
                lines[key + " audio"] = string.Join(" | ", sources.Select(s => (s.clip?.name ?? "-") + (s.Paused ? " (paused)" : "")));
            }
            foreach (Component c in o.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: lines[key] = t.text; break;
                    case TextMeshPro t: lines[key] = t.text; break;
                    case TextMesh t: lines[key] = t.text + " (" + t.font?.name + ", " + t.GetComponent<Renderer>().sharedMaterial?.name + ")"; break;
                    case Slider s: lines[key] = s.value.ToString(); break;
                    case Button b: lines[key] = b.interactable ? "button" : "button (disabled)"; break;
                    case Image i: lines[key] = i.enabled ? "shown" : "hidden"; break;
                    case Canvas: lines[key] = "shown"; break;
                    case RectTransform r: lines[key] = "width " + r.sizeDelta.x; break;
                    case ThirdPersonCharacter t: lines[key + " speed"] = "x" + t.MoveSpeedMultiplier; break;
                    case NavMeshAgent a: lines[key + " distance"] = a.remainingDistance.ToString("0.0"); break;
                    case Rigidbody r:
                        Vector3 p = r.transform.position;
                        lines[key] = r.transform.parent != null ? "in " + r.transform.parent.name : $"at ({p.x:0.0}, {p.y:0.0}, {p.z:0.0})";
                        break;
                    case Animator a:
                        lines[key] = a.CurrentState + string.Concat(a.Parameters.Select(v => v.Value switch
                        {
                            true => " " + v.Key,
                            int n => " " + v.Key + "=" + n,
                            float f when f != 0f => " " + v.Key + "=" + f,
                            _ => ""
                        }));
                        break;
                }
            }
        }
        return lines;
    }
}
