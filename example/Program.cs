// The example does Unity's part for this game: the build list as code, the frames, the keys and the clicks.
// Each line read is "SECONDS [KEY ...]" (that long in 0.02 s frames, holding those keys) or "send MESSAGE".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Host.Start();
Console.WriteLine(Host.Report());
string line;
while ((line = Console.ReadLine()) != null) Console.WriteLine(Host.Play(line));

public static class Host
{
    public static void Start()
    {
        // Must precede LoadScene: loading calls SceneBuilder, and with none set that call throws.
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(0);
    }

    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words after the first are key names, case ignored; any other word becomes KeyCode.None,
        // which sends a frame line to the usage text.
        var keys = words.Skip(1).Select(word => Enum.TryParse(word, true, out KeyCode key) ? key : KeyCode.None).ToList();
        // "send" alone or with extra words fails the number parse below and gets the usage text.
        if (words.Length == 2 && words[0] == "send")
        {
            foreach (var o in SceneManager.GetActiveScene().GetRootGameObjects()) o.SendMessage(words[1]);
        }
        else if (words.Length > 0 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && !keys.Contains(KeyCode.None))
        {
            // Frames are seconds over 0.02, rounded: "1" gives 50, "0.5" gives 25, and a negative
            // value gives none. Keys stay held every frame, so GetKeyDown is true only in the
            // first, and not at all for a key also held on the previous line.
            for (int frame = (int)Math.Round(seconds / 0.02f); frame > 0; frame--) Engine.RunFrame(0.02f, keys);
        }
        else return "type SECONDS [KEY ...] or send MESSAGE";
        return Report();
    }

    // What a player would see, and what Unity's Inspector shows of Sunny; clips and triggers since the last report.
    public static string Report()
    {
        var seen = new List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
        foreach (var o in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            string at = $"at ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})";
            // Destroyed objects are not roots, so a dead player's entry is gone; its health is the
            // HP label's text, "HP: 5" at first.
            if (o.GetComponent<PlayerController>() is PlayerController player) seen.Add($"{o.name} {at} {player.healthText.text}");
            if (o.GetComponent<SunnyController>() is SunnyController sunny) seen.Add($"Sunny {at} health {sunny.health}");
            // Safe zones are tagged prefabs, so one shows here only once a clone is in the scene.
            if (o.tag == "SafeZone") seen.Add("safe zone " + at);
            if (o.GetComponent<SafezoneRandomer>() is SafezoneRandomer randomer && randomer.timeCountDown.enabled) seen.Add("countdown " + randomer.timeCountDown.text);
            if (o.name.EndsWith("Hover") && o.activeSelf) seen.Add("hover shown");
            if (o.GetComponent<AudioSource>() is AudioSource audio)
            {
                // One entry per play since the last report; clearing keeps the next report from
                // repeating them.
                seen.AddRange(audio.played.Select(clip => "played " + clip.name));
                audio.played.Clear();
            }
            if (o.GetComponent<Animator>() is Animator animator)
            {
                // Distinct turns a trigger set over many frames into one entry.
                seen.AddRange(animator.triggers.Distinct().Select(trigger => "triggered " + trigger));
                animator.triggers.Clear();
            }
        }
        return string.Join(" | ", seen);
    }
}

// Unity's build list, as code: each scene's objects with the fields its Inspector would set. Art and sound are blank: a clip is only its name.
public static class Scenes
{
    /// <summary>
    /// Runs after the engine has cleared the previous scene; an index outside 0 to 4 adds nothing
    /// and leaves the scene empty.
    /// </summary>
    public static void Build(int index)
    {
        switch (index)
        {
            case 0:
                new GameObject("StartText").AddComponent<StartMenuText>().startButtonHover = new GameObject("StartHover");
                break;
            case 1:
                var intro = new GameObject("Intro");
                intro.AddComponent<introAnimController>().startButtonHover = new GameObject("IntroHover");
                intro.AddComponent<IntroToGameplay>();
                break;
            case 2:
                Stage();
                break;
            case 3:
                new GameObject("NextScreen").AddComponent<GoToNextStage>();
                break;
            case 4:
                var ending = new GameObject("Ending");
                ending.AddComponent<AudioSource>().clip = new AudioClip { name = "ending song" };
                ending.AddComponent<EndingSong>();
                ending.AddComponent<OptionController>();
                break;
        }
    }

    // Layers as SafezoneRandomer.Start names them: Sunny 9, W 10, M 11, bullets 13.
    static void Stage()
    {
        // W starts at x −4, moving with W, S, A, D and using skills Z, X, C, V; M mirrors it at x
        // 4 with the arrows and U, I, O, P.
        GameObject playerW = Player("PlayerW-1", 10, -4, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V);
        GameObject playerM = Player("PlayerM-1", 11, 4, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.U, KeyCode.I, KeyCode.O, KeyCode.P);
        var gameOverPanel = new GameObject("GameOverPanel");
        var gameoverAnim = gameOverPanel.AddComponent<Animator>();
        gameOverPanel.AddComponent<OptionController>();
        var boss = new GameObject("Sunny") { layer = 9 };
        boss.AddComponent<Rigidbody2D>();
        var sunny = boss.AddComponent<SunnyController>();
        var randomer = new GameObject("SafezoneRandomer").AddComponent<SafezoneRandomer>();
        (sunny.hardLevel, sunny.gameoverAnim, sunny.safezoneRandomer) = (100, gameoverAnim, randomer);
        // Prefabs at x −6, 0 and 6, outside the scene until one is instantiated.
        randomer.safeZones = new[] { SafeZone(-6), SafeZone(0), SafeZone(6) };
        (randomer.boss, randomer.playerW, randomer.playerM, randomer.gameoverAnim) = (boss, playerW, playerM, gameoverAnim);
        randomer.timeCountDown = new GameObject("Countdown").AddComponent<Text>();
        randomer.timeCountDown.text = "10";
    }

    /// <summary>
    /// Keys go by position: up, down, left, right, then skills 1 to 4; fewer than eight throws.
    /// </summary>
    static GameObject Player(string name, int layer, float x, params KeyCode[] keys)
    {
        var player = new GameObject(name) { tag = "Player1", layer = layer };
        player.transform.position = new Vector3(x, 0, -0.1f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>();
        var controller = player.AddComponent<PlayerController>();
        (controller.up, controller.down, controller.left, controller.right) = (keys[0], keys[1], keys[2], keys[3]);
        (controller.skill1, controller.skill2, controller.skill3, controller.skill4) = (keys[4], keys[5], keys[6], keys[7]);
        controller.audioClips = Enumerable.Range(1, 4).Select(skill => new AudioClip { name = name + " skill" + skill }).ToArray();
        (controller.bullet1, controller.bullet2, controller.bullet3, controller.bullet4) = (Bullet(name, 1), Bullet(name, 2), Bullet(name, 3), Bullet(name, 4));
        // The tests check that fired bullets are parented here, which keeps them off Report's root
        // list.
        controller.bulletsContainer = new GameObject(name + " bullets");
        controller.healthText = new GameObject(name + " HP").AddComponent<Text>();
        controller.healthText.text = "HP: 5";
        return player;
    }

    static GameObject Bullet(string player, int skill)
    {
        var bullet = new GameObject(player + " bullet" + skill, prefab: true) { tag = "Bullet", layer = 13 };
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BulletController>();
        return bullet;
    }

    static GameObject SafeZone(float x)
    {
        var safeZone = new GameObject("SafeZone", prefab: true) { tag = "SafeZone" };
        safeZone.transform.position = new Vector3(x, 0, 0);
        return safeZone;
    }
}
