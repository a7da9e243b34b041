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
        PlayerPrefs.FilePath = prefsFile;
        Engine.SceneBuilder = Scenes.Build;
        Engine.HasScene = Scenes.Has;
        Engine.LoadScene("Loading");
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
            case "scene": Engine.LoadScene(rest); return "";
            case "quit": Engine.QuitRequested = true; return "";
            default: return "unknown command: " + w[0];
        }
    }

    /// <summary>What a UI button does: calls a public method on the active component of that type.</summary>
    static string Click(string rest)
    {
        string[] w = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        int dot = w[0].LastIndexOf('.');
        string typeName = w[0].Substring(0, dot), method = w[0].Substring(dot + 1);
        var target = Engine.Behaviours().FirstOrDefault(b => b.GetType().Name == typeName && b.isActiveAndEnabled);
        if (target == null) return "no active " + typeName;
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.GetParameters().Length <= (w.Length > 1 ? 1 : 0) || x.GetParameters()[0].HasDefaultValue);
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
