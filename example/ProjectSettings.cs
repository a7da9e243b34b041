// The project's settings, as its Tags and Layers and Physics settings files hold them: the layer
// names and which layers collide. The host sets them at start (Host.Start), before any scene is built.
//
// Layers, as the code's masks fix them:
//    0 Default       everything not named below (pick-ups, the hero's attack hitboxes, effects)
//    8 player        the hero          (E5Control.DoUpdate: OverlapBox mask 256 = 1<<8 finds the "Player")
//    9 dash          the hero dashing  (E12Control.OnCollisionEnter: mask 1<<8|1<<9|1<<10: the hero in any of
//   10 skill         the hero in a skill                      these three states takes the blast)
//   11 enemy         a live enemy (Boss3Control.CallBullet2)
//   12 edie          a dead enemy, the dead hero (PlayerControl.DieCall), the E7 shield in easy/normal
//   13 attackPl      an enemy attack that a dash dodges (the E7 shield in hard)
//   14 attackPlDash  an enemy attack that hits a dashing hero too (the rock, the E7 shield above hard)
//   17 ground        the ground (PlayerControl.DoUpdate raycasts 1<<17 down to put the shadow on it)
// Collision matrix: every pair collides except
//   - edie with anything but ground: the dead stop being hit (E12Control.die) but still lie on the ground;
//   - player, dash and skill with enemy: bodies never push each other here, and any contact of the
//     hero counts as landing (Player1Control.DoCollisionEnter), so the hero passes through enemy bodies;
//   - dash with attackPl, skill with attackPl and attackPlDash: what the layer names say.
using UnityEngine;

/// <summary>Sets the layer names and the collision matrix that the engine stand-in (stubs/Physics.cs) starts without.</summary>
public static class ProjectSettings
{
    public static void Apply()
    {
        string[] names = LayerMask.names;
        names[8] = "player"; names[9] = "dash"; names[10] = "skill"; names[11] = "enemy";
        names[12] = "edie"; names[13] = "attackPl"; names[14] = "attackPlDash"; names[17] = "ground";

        int edie = LayerMask.NameToLayer("edie"), ground = LayerMask.NameToLayer("ground");
        for (int i = 0; i < 32; i++) if (i != ground) Physics.IgnoreLayerCollision(i, edie);
        foreach (var hero in new[] { "player", "dash", "skill" }) Ignore(hero, "enemy");
        Ignore("dash", "attackPl"); Ignore("skill", "attackPl"); Ignore("skill", "attackPlDash");
    }

    static void Ignore(string a, string b) => Physics.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b));
}
