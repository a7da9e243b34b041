using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The clip tables of the Animator controllers, one line a controller:
/// "State=length[*]: time Event [arg], ... | ..." where * marks a looping clip and an event
/// "+Child" or "-Child" switches that child object on or off (an animated active flag).
/// </summary>
public static class Clips
{
    public const string Loading = "LoadingIdle=1: 0 ChangeTimeScale 0, 1 OnChaneLevel | New Animation=1: 0.5 ChangeTimeScale 1, 1 OutLoading";

    // The hero (Player1Control): Idle first, as the menu shows him. The attacks lunge and stop
    // (AddForceAttack), set the damage (MathfDame*) and spawn the slash hitbox at the hit frame, let a held
    // button chain the next hit (CheckOutAttack*) and end (OutAttack*); loops end with OutFallIdle, which
    // strikes the victory pose once the level is won.
    public const string Hero = "Idle=1*: 1 OutFallIdle | Spawn=0.5: 0.5 OutInit | Run=0.6*: 0.6 OutFallIdle"
        + " | Idle_Jump=0.3: 0.05 OnJump | Jump_Fall=0.2: 0 OnJumpFall, 0.2 OutJumpFall | Fall_Loop=0.4* | Fall_Idle=0.2: 0.2 OutFallIdle"
        + " | Dash=0.35: 0 OnDash, 0.25 ChangeSpeedDash, 0.35 OutDash"
        + " | Attack1=0.45: 0 AddForceAttack 2, 0.1 MathfDameA1, 0.1 CreateSlashAttck Slash1, 0.15 AddForceAttack 0, 0.3 CheckOutAttack, 0.45 OutAttack"
        + " | Attack2=0.45: 0 AddForceAttack 2, 0.1 MathfDameA2, 0.1 CreateSlashAttck Slash2, 0.15 AddForceAttack 0, 0.3 CheckOutAttack, 0.45 OutAttack"
        + " | Attack3=0.5: 0 AddForceAttack 3, 0.15 MathfDameA3, 0.15 CreateSlashAttck Slash3, 0.2 AddForceAttack 0, 0.35 CheckOutAttack, 0.5 OutAttack"
        + " | Attack4=0.6: 0 AddForceAttack 4, 0.2 MathfDameA3, 0.2 CreateSlashAttck Slash4, 0.2 CallShake, 0.25 AddForceAttack 0, 0.45 CheckOutAttack, 0.6 OutAttack"
        + " | DashAttack=0.5: 0 AddForceAttack 6, 0.1 MathfDameDA1, 0.1 CreateSlashAttck SlashDash, 0.2 AddForceAttack 0, 0.35 CheckOutAttackDash, 0.5 OutAttackDash"
        + " | JumpAttack1=0.4: 0.1 MathfDameJA1, 0.1 CreateSlashAttck SlashJumpAttack1, 0.3 CheckOutAttackJump1, 0.4 OutAttackJump"
        + " | JumpAttack2=0.5: 0 OnAttackJump2, 0.15 CheckAttackJump2, 0.2 MathfDameJA2, 0.2 CreateSlashAttck SlashJump2, 0.2 CallShake, 0.4 CheckOutAttackJump, 0.5 OutAttackJump"
        + " | Skill1=1.6: 0 ChangeCurr Skill1, 0 ChangeTimeScaleSkill1 0.5, 0.1 CreateSlashSkill1 EffHandSkill1, 0.2 MathfDameS1, 0.2 CallSkill1, 1.2 ChangeTimeScaleSkill1 1, 1.2 ChangeCanOutSkill, 1.6 OutSkill"
        + " | Skill2=0.8: 0 ChangeCurr Skill2, 0.1 MathfDameS2, 0.25 CheckMaxSkill2, 0.3 CreateSlashSkillSword1 SlashSkill2, 0.3 CallShake, 0.5 ChangeCanOutSkill, 0.8 OutSkill"
        + " | Skill3=0.7: 0 ChangeCurr Skill3, 0.1 CreateEffHandSkill3 EffHandSkill3, 0.25 MathfDameS3, 0.3 CallSkill3, 0.3 CreateSlashSkill3 SlashSkill3, 0.45 AddForceSkill3, 0.55 ChangeCanOutSkill, 0.7 OutSkill"
        + " | BeHit=0.3: 0.3 OutHit | Stun=1: 1 OutHit | Shackle=1* | Die=1.5: 1.5 OutDie | Victory=1.5: 0.2 TimeScale1, 1.5 OutPush";

    public static RuntimeAnimatorController Parse(string table)
    {
        var c = new RuntimeAnimatorController();
        foreach (string state in table.Split('|'))
        {
            string[] head = state.Split(':', 2);
            string[] nl = head[0].Split('=');
            string len = nl[1].Trim();
            bool loop = len.EndsWith("*");
            var items = head.Length < 2 || head[1].Trim() == "" ? new string[0][] : head[1].Split(',').Select(e => e.Trim().Split(' ')).ToArray();
            var events = items.Where(p => !Key(p)).Select(p =>
                new AnimationEvent(float.Parse(p[0], CultureInfo.InvariantCulture), p[1], p.Length > 2 ? Arg(p[2]) : null)).ToArray();
            c.Add(nl[0].Trim(), float.Parse(len.TrimEnd('*'), CultureInfo.InvariantCulture), loop, events);
            foreach (var p in items.Where(Key)) c[nl[0].Trim()].actives.Add((float.Parse(p[0], CultureInfo.InvariantCulture), p[1].Substring(1), p[1][0] == '+'));
        }
        return c;
    }

    // "+Child" / "-Child": a key that switches that child of the animated object on / off.
    static bool Key(string[] p) => p[1][0] == '+' || p[1][0] == '-';

    static object Arg(string s)
    {
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }
}
