using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes by name, as the editor would hold them: objects, their components and references.
/// </summary>
public static class Scenes
{
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        ["Loading"] = Loading,
        ["Menu"] = MenuScene.Build,
        // Gameplay: example/GameScene.cs.
        ["GamePlay"] = () => GameScene.Build("GamePlay"),
        ["GamePlay 1"] = () => GameScene.Build("GamePlay 1"),
        ["GamePlay 2"] = () => GameScene.Build("GamePlay 2"),
        ["GamePlayTur"] = () => GameScene.Build("GamePlayTur"),
        ["GamePlayTry"] = () => GameScene.Build("GamePlayTry"),
        // The tower's stages, one scene.
        ["GamePlayTower"] = () => GameScene.Build("GamePlayTower"),
    };

    public static bool Has(string name) => table.ContainsKey(name);

    public static bool Build(string name)
    {
        if (!table.TryGetValue(name, out var build)) return false;
        build();
        return true;
    }

    /// <summary>A text of that name and content, under parent where one is given.</summary>
    public static Text Label(Transform parent, string name, string text = "")
    {
        var t = new GameObject(name).AddComponent<Text>();
        if (parent != null) t.transform.SetParent(parent, false);
        t.text = text;
        return t;
    }

    /// <summary>The first scene: the loader, kept across scenes with the game's state.</summary>
    static void Loading()
    {
        var root = new GameObject("Loading");
        root.AddComponent<GameStatesControl>();
        Wire.Sizes["AudioControl.musicClips"] = 2;
        Wire.Sizes["AudioControl.buttonClips"] = 2;
        Wire.Sizes["AudioControl.fxClips"] = 3;
        Wire.Sizes["AudioControl.playerAttackClips"] = 9;
        Wire.Make<AudioControl>("AudioControl");
        var anim = root.AddComponent<Animator>();
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        anim.runtimeAnimatorController = Clips.Parse(Clips.Loading);
        var loading = root.AddComponent<LoadingControl>();
        loading.anim = anim;
        loading.txt = Label(root.transform, "Tip");
        loading.ListTip = new[]
        {
            "Upgrade your sword to hit harder.",
            "Dash through enemies to dodge their attacks.",
            "Collect the daily bonus every day.",
        };
    }
}
