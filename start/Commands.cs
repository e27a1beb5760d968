// The host's part: the player's hands and eyes. Each typed line stands for what a player does on
// the device (a tap, a key, a button's click, time passing) and `show` reads the screen, as
// Unity's input system, UI buttons and the display would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Commands {
    // Runs one command line and returns what it prints (empty for none; errors start with "error:").
    public static string Execute(string line) {
        string[] words = (line ?? string.Empty).Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return string.Empty;
        }
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0]) {
            case "run": return Run(rest);
            case "tap": EngineHost.MouseDown(0); EngineHost.Frame(); return string.Empty;
            case "key": return Key(rest);
            case "press": return Press(rest);
            case "show": return Show();
            case "quit": EngineHost.Quit(); return string.Empty;
            default: return "error: unknown command: " + words[0] + " (run SECONDS, tap, key NAME, press COMPONENT METHOD [ARG], show, quit)";
        }
    }

    static string Run(string arg) {
        float seconds;
        if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0) {
            return "error: run SECONDS: not a number of seconds: " + arg;
        }
        EngineHost.Run(seconds);
        return string.Empty;
    }

    static string Key(string name) {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key)) {
            return "error: key NAME: no such key: " + name;
        }
        EngineHost.KeyDown(key);
        EngineHost.Frame();
        return string.Empty;
    }

    // press COMPONENT METHOD [ARG]: the click of a button wired to COMPONENT.METHOD(ARG) (one of
    // Scene.Buttons), on the first active component of that type (COMPONENT@OBJECT: the first on
    // an object of that name).
    static string Press(string args) {
        string[] words = args.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2) {
            return "error: press COMPONENT METHOD [ARG]";
        }
        string arg = words.Length > 2 ? words[2].Trim() : null;
        string[] names = words[0].Split(new[] { '@' }, 2);
        string click = names[0] + "." + words[1], wired = arg == null ? click : click + " " + arg;
        if (!Scene.Buttons.Contains(wired) && !(arg != null && Scene.Buttons.Contains(click + " *"))) {
            return "error: press: no button of the scene is wired to " + wired;
        }
        Type type = FindType(names[0]);
        if (type == null) {
            return "error: press: no component type " + names[0];
        }
        Component target = ActiveComponents(type).FirstOrDefault(c => names.Length == 1 || c.gameObject.name == names[1]);
        if (target == null) {
            return "error: press: no active " + words[0] + " on screen";
        }
        MethodInfo method;
        object[] values;
        string problem = Bind(type, words[1], arg, out method, out values);
        if (problem != null) {
            return "error: press: " + problem;
        }
        string output = string.Empty;
        try {
            method.Invoke(target, values);
        } catch (TargetInvocationException e) {
            Exception inner = e.InnerException != null ? e.InnerException : e;
            Console.Error.WriteLine(inner);
            output = "error: press: " + words[0] + "." + words[1] + " threw " + inner.GetType().Name + ": " + inner.Message;
        }
        EngineHost.Frame();
        return output;
    }

    static Type FindType(string name) {
        foreach (Assembly assembly in new[] { typeof(Logic).Assembly, typeof(GameObject).Assembly }) {
            Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type != null) {
                return type;
            }
        }
        return null;
    }

    // The scene's components of a type on active objects, in the order of the hierarchy.
    static IEnumerable<Component> ActiveComponents(Type type) {
        foreach (GameObject root in EngineHost.Roots.ToList()) {
            foreach (Component c in root.GetComponentsInChildren(type, true)) {
                if (c != null && c.gameObject.activeInHierarchy) {
                    yield return c;
                }
            }
        }
    }

    // Picks the public method named name that takes no parameter (no ARG; an optional one keeps its
    // default) or one that ARG converts to (string, bool, number: what a button's click can pass).
    static string Bind(Type type, string name, string arg, out MethodInfo method, out object[] values) {
        method = null;
        values = null;
        MethodInfo[] candidates = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
        if (candidates.Length == 0) {
            return "no method " + type.Name + "." + name;
        }
        foreach (MethodInfo m in candidates) {
            ParameterInfo[] ps = m.GetParameters();
            try {
                if (arg == null && (ps.Length == 0 || ps[0].IsOptional)) {
                    values = ps.Select(p => p.DefaultValue).ToArray();
                } else if (arg != null && ps.Length == 1) {
                    values = new[] { System.Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                } else {
                    continue;
                }
            } catch (Exception) {
                continue;
            }
            method = m;
            return null;
        }
        return type.Name + "." + name + (arg == null ? " needs an argument" : " takes no argument \"" + arg + "\"");
    }

    // show: the active objects that hold or contain a visible text, as an indented tree; a chain of
    // objects with nothing else to say is written on one line ("UI / MainMenu / Coins: 12").
    static string Show() {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in EngineHost.Roots.ToList()) {
            if (root != null && Shown(root.transform)) {
                Write(sb, root.transform, 0, string.Empty);
            }
        }
        return sb.ToString().TrimEnd('\n');
    }

    static void Write(StringBuilder sb, Transform t, int depth, string prefix) {
        string text = TextOf(t.gameObject);
        List<Transform> kids = new List<Transform>();
        foreach (Transform child in t) {
            if (Shown(child) && HasText(child)) {
                kids.Add(child);
            }
        }
        if (text == null && kids.Count == 0) {
            return;
        }
        string label = prefix + t.name;
        if (text == null && kids.Count == 1) {
            Write(sb, kids[0], depth, label + " / ");
            return;
        }
        sb.Append(new string(' ', depth * 2)).Append(label);
        if (text != null) {
            sb.Append(": ").Append(text);
        }
        sb.Append('\n');
        foreach (Transform kid in kids) {
            Write(sb, kid, depth + 1, string.Empty);
        }
    }

    // Shown: active, not scaled to nothing, no Mask switched on (the ranking window masks an empty row).
    static bool Shown(Transform t) {
        Vector3 s = t.localScale;
        Mask mask = t.GetComponent<Mask>();
        return t.gameObject.activeSelf && s.x != 0 && s.y != 0 && (mask == null || !mask.enabled);
    }

    static bool HasText(Transform t) {
        if (TextOf(t.gameObject) != null) {
            return true;
        }
        foreach (Transform child in t) {
            if (Shown(child) && HasText(child)) {
                return true;
            }
        }
        return false;
    }

    static readonly Regex RichTags = new Regex("</?(color|b|i|size)(=[^>]*)?>");

    // The object's visible texts (Text, TextMesh, tk2dTextMesh, InputField), or null.
    static string TextOf(GameObject go) {
        List<string> texts = new List<string>();
        foreach (Component c in go.GetComponents<Component>()) {
            string text = null;
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled) {
                continue;
            }
            if (c is Text) {
                text = ((Text)c).color.a > 0 ? ((Text)c).text : null;
            } else if (c is TextMesh) {
                MeshRenderer mesh = go.GetComponent<MeshRenderer>();
                text = ((TextMesh)c).color.a > 0 && (mesh == null || mesh.enabled) ? ((TextMesh)c).text : null;
            } else if (c is tk2dTextMesh) {
                text = ((tk2dTextMesh)c).text;
            } else if (c is InputField) {
                text = ((InputField)c).text;
            }
            text = text == null ? null : RichTags.Replace(text, string.Empty).Replace("\n", " / ").Trim();
            if (!string.IsNullOrEmpty(text)) {
                texts.Add(text);
            }
        }
        return texts.Count > 0 ? string.Join(" | ", texts.Distinct()) : null;
    }
}
