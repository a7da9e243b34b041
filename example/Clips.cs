using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The clip tables of the Animator controllers, one line a controller:
/// "State=length[*]: time Event [arg], ... | ..." where * marks a looping clip.
/// </summary>
public static class Clips
{
    public const string Loading = "LoadingIdle=1: 0 ChangeTimeScale 0, 1 OnChaneLevel | New Animation=1: 0.5 ChangeTimeScale 1, 1 OutLoading";

    public const string Hero = "Idle=1* | Spawn=0.5: 0.5 OutInit | Run=0.6* | Victory=1";

    public static RuntimeAnimatorController Parse(string table)
    {
        var c = new RuntimeAnimatorController();
        foreach (string state in table.Split('|'))
        {
            string[] head = state.Split(':', 2);
            string[] nl = head[0].Split('=');
            string len = nl[1].Trim();
            bool loop = len.EndsWith("*");
            var events = head.Length < 2 || head[1].Trim() == "" ? new AnimationEvent[0] : head[1].Split(',').Select(e =>
            {
                string[] p = e.Trim().Split(' ');
                return new AnimationEvent(float.Parse(p[0], CultureInfo.InvariantCulture), p[1], p.Length > 2 ? Arg(p[2]) : null);
            }).ToArray();
            c.Add(nl[0].Trim(), float.Parse(len.TrimEnd('*'), CultureInfo.InvariantCulture), loop, events);
        }
        return c;
    }

    static object Arg(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }
}
