using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: starts the player on the Loading scene and carries out the typed commands.
/// </summary>
public static class Host
{
    /// <summary>A new run of the player, its PlayerPrefs kept in that file.</summary>
    public static void Start(string prefsFile)
    {
        Engine.Reset();
        ResetStatics();
        PlayerPrefs.FilePath = prefsFile;
        ProjectSettings.Apply();
        Engine.SceneBuilder = Scenes.Build;
        Engine.HasScene = Scenes.Has;
        Engine.LoadScene("Loading");
    }

    static (FieldInfo field, object value)[] statics;
    /// <summary>A new run of the player starts with the game's static fields as a new process has them.</summary>
    static void ResetStatics()
    {
        if (statics == null)
            statics = typeof(MenuControl).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();
        else
            foreach (var (field, value) in statics) field.SetValue(null, value);
    }

    /// <summary>Carries out one typed command; returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string rest = w.Length > 1 ? w[1].Trim() : "";
        switch (w[0])
        {
            case "tick": Engine.Tick(rest == "" ? 1 : int.Parse(rest)); return "";
            case "click": return Click(rest);
            case "key":
                {
                    string[] k = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var code = Enum.Parse<KeyCode>(k[0]);
                    Input.SetKey(code, true);
                    Engine.Tick(k.Length > 1 ? int.Parse(k[1]) : 1);
                    Input.SetKey(code, false);
                    return "";
                }
            case "show": return Show();
            case "prefs":
                return string.Join("\n", PlayerPrefs.All.OrderBy(p => p.Key, StringComparer.Ordinal)
                    .Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            case "mouse":
                {
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    return "";
                }
            case "set": return Set(rest);
            case "scene": Engine.LoadScene(rest); return "";
            case "quit": Engine.QuitRequested = true; return "";
            default: return "unknown command: " + w[0];
        }
    }

    /// <summary>"[Object/]Type.Member": that component, active, or a closed panel's script just under a shown
    /// screen, since a visible button's OnClick may name it (the home VIP button opens the VIP cards with
    /// VipUIControl.Init).</summary>
    static MonoBehaviour Target(string spec, out string member)
    {
        int dot = spec.LastIndexOf('.');
        member = null;
        if (dot < 0) return null;
        string typeName = spec.Substring(0, dot), obj = null;
        member = spec.Substring(dot + 1);
        int slash = typeName.IndexOf('/');
        if (slash >= 0) { obj = typeName.Substring(0, slash); typeName = typeName.Substring(slash + 1); }
        return Engine.Behaviours().FirstOrDefault(b => b.GetType().Name == typeName && b.isActiveAndEnabled && (obj == null || b.name == obj))
            ?? Engine.Behaviours().FirstOrDefault(b => b.GetType().Name == typeName && b.enabled && (obj == null || b.name == obj)
                && b.transform.parent != null && b.transform.parent.gameObject.activeInHierarchy);
    }

    /// <summary>What a player's finger does to a control: sets a slider's value or a toggle's isOn.</summary>
    static string Set(string rest)
    {
        string[] w = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var target = Target(w[0], out string member);
        if (target == null) return "no active " + w[0];
        var p = target.GetType().GetProperty(member);
        var f = target.GetType().GetField(member);
        Type type = p?.PropertyType ?? f?.FieldType;
        if (type == null) return "no member " + w[0];
        object v = Convert.ChangeType(w[1], type, CultureInfo.InvariantCulture);
        if (p != null) p.SetValue(target, v); else f.SetValue(target, v);
        return "";
    }

    /// <summary>What a UI button does: calls a public method on the active component of that type.</summary>
    static string Click(string rest)
    {
        string[] w = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var target = Target(w[0], out string method);
        if (target == null) return "no active " + w[0];
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.GetParameters().Skip(w.Length > 1 ? 1 : 0).All(p => p.HasDefaultValue));
        if (m == null) return "no method " + w[0];
        var ps = m.GetParameters();
        object[] args = ps.Select((p, i) => i == 0 && w.Length > 1
            ? (p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, w[1]) : Convert.ChangeType(w[1], p.ParameterType, CultureInfo.InvariantCulture))
            : p.DefaultValue).ToArray();
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        return "";
    }

    /// <summary>The scene's name, the time scale and every active text.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.Append("scene: ").Append(Engine.SceneName).Append("  timeScale: ").Append(Time.timeScale.ToString(CultureInfo.InvariantCulture));
        foreach (var g in Engine.Behaviours().OfType<Graphic>().Where(t => t.isActiveAndEnabled))
        {
            string text = g is Text t ? t.text : g is TMPro.TextMeshProUGUI p ? p.text : null;
            if (text != null) sb.Append('\n').Append(g.name).Append(": ").Append(text.Replace("\n", " / "));
        }
        return sb.ToString();
    }
}
