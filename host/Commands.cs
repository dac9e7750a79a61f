// The start's typed commands: wait, show, click, send, type, press (a path or a screen point), touch, release, back, load, pause, quit.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        /// <summary>
        /// The object held by the last "press", kept across calls to Run: "touch" sends it drags
        /// and "release" sends it OnPress(false) and clears it.
        /// </summary>
        static GameObject pressed;

        /// <summary>Runs one command line, writing what it prints to output; false after quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            // Splits into at most two pieces, the command word and the rest left whole, so a path
            // with spaces survives: "click UI Root/Ok Button" gives "click" and "UI Root/Ok
            // Button".
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line does nothing and keeps the loop going.
            if (words.Length == 0)
            {
                return true;
            }
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse under any locale; text that is not a
                    // number throws out of Run.
                    PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "click":
                    // Target prints and gives null for an unknown path, and Click then does
                    // nothing, so a bad path only costs a line of output.
                    Click(Target(rest, output), output);
                    break;
                case "send":
                    Send(rest, output);
                    break;
                case "type":
                    Type(rest, output);
                    break;
                case "press":
                    Press(PressTarget(rest, output));
                    break;
                case "touch":
                    Touch(rest);
                    break;
                case "release":
                    Release();
                    break;
                case "back":
                    // The phone's back key: Escape is down for one frame.
                    Input.keysDown.Add(KeyCode.Escape);
                    PlayerLoop.Frame();
                    break;
                case "load":
                    Application.LoadLevel(rest);
                    PlayerLoop.Frame();
                    break;
                case "pause":
                    Pause();
                    break;
                case "quit":
                    // Quit ends the loop at once; every other command ends it only if the game
                    // itself has quit by then.
                    return false;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return !Application.HasQuit;
        }

        static GameObject Target(string path, TextWriter output)
        {
            // GameObject.Find matches only active objects, so a hidden button is reported as
            // missing.
            GameObject go = GameObject.Find(path.Trim());
            if (go == null)
            {
                output.WriteLine("no active object " + path);
            }
            return go;
        }

        /// <summary>The tap NGUI delivers: OnPress(true), OnPress(false), OnClick (and OnSafeClick).</summary>
        public static void Click(GameObject go, TextWriter output)
        {
            if (go == null)
            {
                return;
            }
            Collider c = go.GetComponent<Collider>();
            // A disabled collider turns the tap away, but an object with no collider at all still
            // gets the messages.
            if (c != null && !c.enabled)
            {
                output.WriteLine(go.name + " takes no taps now");
                return;
            }
            // A fresh touch for each tap, so a handler that reads UICamera.currentTouch sees this
            // object and not the state of an earlier press or drag.
            UICamera.currentTouch = new UICamera.MouseOrTouch();
            UICamera.currentTouch.current = go;
            // DontRequireReceiver lets an object that lacks any of these handlers take the tap
            // without an error; the order copies a real tap, down then up then click.
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnSafeClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Splits "PATH REST": the longest run of leading words that names an active object (a path may hold spaces).</summary>
        static GameObject Split(string rest, out string after, TextWriter output)
        {
            // Split without removing empty entries keeps double spaces as empty words, so the text
            // joined back into after keeps its spacing.
            string[] words = rest.Trim().Split(' ');
            // Tries the longest prefix first and shortens it: for "UI Root/Name Field hello world"
            // the words are UI, Root/Name, Field, hello, world; five and four words find nothing,
            // three find the field, and after is "hello world".
            for (int n = words.Length; n >= 1; n--)
            {
                GameObject go = GameObject.Find(string.Join(" ", words, 0, n));
                if (go != null)
                {
                    after = string.Join(" ", words, n, words.Length - n);
                    return go;
                }
            }
            // No prefix names an active object, even the first word alone.
            after = "";
            output.WriteLine("no active object " + rest);
            return null;
        }

        static void Send(string rest, TextWriter output)
        {
            string after;
            GameObject go = Split(rest, out after, output);
            if (go == null)
            {
                return;
            }
            // The first word after the path is the method name; everything after it is one string
            // argument, or null when absent.
            string[] parts = after.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                output.WriteLine("send PATH METHOD [ARG]");
                return;
            }
            // RequireReceiver makes Unity log an error when no script on the object has that
            // method, so a misspelt name shows up.
            go.SendMessage(parts[0], parts.Length > 1 ? parts[1] : null, SendMessageOptions.RequireReceiver);
        }

        static void Type(string rest, TextWriter output)
        {
            string after;
            GameObject go = Split(rest, out after, output);
            if (go == null)
            {
                return;
            }
            UIInput input = go.GetComponent<UIInput>();
            if (input == null)
            {
                output.WriteLine(go.name + " has no UIInput");
                return;
            }
            // An empty remainder clears the field.
            input.text = after;
        }

        /// <summary>"press PATH", or "press X Y": the collider under that screen point, as NGUI finds it.</summary>
        static GameObject PressTarget(string rest, TextWriter output)
        {
            string[] xy = rest.Trim().Split(' ');
            float x, y;
            // Anything but exactly two numbers is read as a path, so "press 10 20" is a point
            // while "press UI Root/Ok" is a path.
            if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return Target(rest, output);
            }
            // The pointer moves to the pressed point first, so a later "touch" measures its drag
            // delta from here.
            Input.mousePosition = new Vector3(x, y, 0f);
            RaycastHit hit;
            // Needs an active object at "UI Root/Camera" with a Camera; the ray goes through the
            // screen point and the first collider it hits is pressed.
            if (!Physics.Raycast(GameObject.Find("UI Root/Camera").GetComponent<UnityEngine.Camera>().ScreenPointToRay(Input.mousePosition), out hit))
            {
                output.WriteLine("nothing to press at " + rest);
                return null;
            }
            return hit.collider.gameObject;
        }

        static void Press(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // A second press replaces the held object without sending the first one
            // OnPress(false).
            pressed = go;
            UICamera.currentTouch = new UICamera.MouseOrTouch();
            UICamera.currentTouch.current = go;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }

        static void Touch(string rest)
        {
            // Needs two numbers, x then y; extra numbers are ignored and fewer throw.
            string[] xy = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Vector3 now = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
            // Read before overwriting, so the delta is from the last pointer spot: press at (100,
            // 200), then "touch 130 180" gives a delta of (30, -20).
            Vector3 before = Input.mousePosition;
            Input.mousePosition = now;
            // With nothing pressed, touch only moves the pointer and sends nothing.
            if (pressed != null)
            {
                if (UICamera.currentTouch != null)
                {
                    UICamera.currentTouch.pos = new Vector2(now.x, now.y);
                    UICamera.currentTouch.delta = new Vector2(now.x - before.x, now.y - before.y);
                }
                pressed.SendMessage("OnDrag", new Vector2(now.x - before.x, now.y - before.y), SendMessageOptions.DontRequireReceiver);
            }
        }

        static void Release()
        {
            // Release with nothing pressed does nothing.
            if (pressed != null)
            {
                pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                pressed = null;
            }
        }

        /// <summary>The phone's home button: every active object hears OnApplicationPause(true).</summary>
        static void Pause()
        {
            // Each root broadcasts down its own tree, so every hierarchy in the scene gets the
            // pause; only true is ever sent.
            foreach (GameObject g in RootObjects())
            {
                g.BroadcastMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>The active objects as a tree, with each one's scripts, label texts, sprite names and input texts.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in RootObjects())
            {
                ShowTree(g, 0, sb);
            }
            return sb.ToString();
        }

        static System.Collections.Generic.List<GameObject> RootObjects()
        {
            System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject>();
            foreach (UnityEngine.Transform t in Roots())
            {
                roots.Add(t.gameObject);
            }
            return roots;
        }

        static System.Collections.Generic.IEnumerable<UnityEngine.Transform> Roots()
        {
            // Many transforms share one root; HashSet.Add is false for a root already seen, so
            // each root is yielded once, in the order first met.
            System.Collections.Generic.HashSet<UnityEngine.Transform> seen = new System.Collections.Generic.HashSet<UnityEngine.Transform>();
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Transform)))
            {
                UnityEngine.Transform root = ((UnityEngine.Transform)o).root;
                if (seen.Add(root))
                {
                    yield return root;
                }
            }
        }

        static void ShowTree(GameObject g, int depth, StringBuilder sb)
        {
            // Skipping an inactive object also skips its whole subtree, so hidden panels leave no
            // trace in the listing.
            if (!g.activeInHierarchy)
            {
                return;
            }
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            // Lists every component type name except Transform, which every object has.
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is UnityEngine.Transform)
                {
                    continue;
                }
                sb.Append(" [").Append(c.GetType().Name).Append(']');
            }
            UILabel label = g.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                // Escaping line breaks keeps each object on a single output line.
                sb.Append(" label=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
            }
            UISprite sprite = g.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                sb.Append(" sprite=").Append(sprite.spriteName);
            }
            UIInput input = g.GetComponent<UIInput>();
            if (input != null)
            {
                sb.Append(" input=\"").Append(input.text).Append('"');
            }
            // Flags an x scale of zero, a state in which the object is still active and listed.
            if (g.transform.localScale.x == 0f)
            {
                sb.Append(" scale=0");
            }
            UIWidget widget = g.GetComponent<UIWidget>();
            // Alpha at or above 0.999 counts as opaque and is left out; 0.5 prints as
            // "alpha=0.50".
            if (widget != null && widget.alpha < 0.999f)
            {
                sb.Append(" alpha=").Append(widget.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            }
            sb.AppendLine();
            // Children go one level deeper, two more spaces of indent each.
            foreach (UnityEngine.Transform child in g.transform)
            {
                ShowTree(child.gameObject, depth + 1, sb);
            }
        }
    }
}
