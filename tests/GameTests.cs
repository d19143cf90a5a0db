/*
 * Plays the example through Host.Play and Host.Report as a player would, asserting on the report
 * text and on fields of live objects. Engine, input and scene state are static, so the assembly
 * runs tests one at a time. Each test starts with Host.Start, whose load clears the last test's
 * objects, held keys and contacts. Stage jumps to scene 2 and returns Sunny's controller.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each thing a player can do, through the example's scenes, then the rules those rest on.
public class GameTests
{
    /// <summary>
    /// ToList runs every line; on an array, LINQ may call the selector for the last element alone
    /// when only Last is asked for.
    /// </summary>
    static string Play(params string[] lines) => lines.Select(Host.Play).ToList().Last();
    static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects().First(o => o.name == name);
    static SunnyController Stage()
    {
        Host.Start();
        SceneManager.LoadScene(2);
        return Find("Sunny").GetComponent<SunnyController>();
    }
    /// <summary>
    /// Single throws unless exactly one safe zone is live; the three in Scenes are prefabs and
    /// don't count.
    /// </summary>
    static GameObject SafeZone() => GameObject.FindGameObjectsWithTag("SafeZone").Single();
    static void MoveTo(string name, GameObject place) => Find(name).transform.position = place.transform.position;

    [Fact]
    public void StartMenuShowsItsHoverAndAClickLoadsTheIntro()
    {
        Host.Start();
        Assert.Equal("scene 0", Host.Report());
        Assert.Equal("scene 0 | hover shown", Play("send OnMouseOver"));
        Assert.Equal("scene 0", Play("send OnMouseExit"));
        Assert.Equal("scene 1", Play("send OnMouseDown"));
    }

    [Fact]
    public void IntroShowsItsHoverAndLoadsTheStageAfter26Seconds()
    {
        Host.Start();
        Assert.Equal("scene 1 | hover shown", Play("send OnMouseDown", "send OnMouseOver"));
        // 25.9 s is 1295 frames and still the intro; ten more frames reach the stage, so the
        // switch falls between 25.9 and 26.1 s.
        Assert.Equal("scene 1", Play("send OnMouseExit", "25.9"));
        Assert.StartsWith("scene 2", Play("0.2"));
    }

    [Fact]
    public void PlayerMovesFacesAndIsPushedUpOrDown()
    {
        Stage();
        var player = Find("PlayerW-1").GetComponent<PlayerController>();
        // 50 frames from x −4 to 1 is 0.1 units a frame; 25 frames of A then give 1 − 2.5 = −1.5.
        Assert.Contains("PlayerW-1 at (1, 0)", Play("1 D"));
        Assert.Equal(1, player.pos);
        Assert.Contains("PlayerW-1 at (-1.5, 0)", Play("0.5 A"));
        Assert.Equal(0, player.pos);
        Play("0.02 W");
        // If the y velocity was 0 before, 6.4 matches a force of 320 over the stub's 0.02 s step;
        // the S frame then lowers it by 2.
        Assert.Equal(6.4f, player.GetComponent<Rigidbody2D>().velocity.y, 3);
        Play("0.02 S");
        Assert.Equal(4.4f, player.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void EachSkillPlaysItsClipAndFiresItsBulletTheWayThePlayerFaces()
    {
        Stage();
        var player = Find("PlayerW-1").GetComponent<PlayerController>();
        Play("0.02 D");
        foreach (var (key, skill) in new[] { ("Z", 1), ("X", 2), ("C", 3), ("V", 4) })
        {
            Assert.Contains("played PlayerW-1 skill" + skill, Play("0.02 " + key));
            var bullet = GameObject.FindGameObjectsWithTag("Bullet").Last();
            Assert.Equal($"PlayerW-1 bullet{skill}(Clone)", bullet.name);
            Assert.Same(player.bulletsContainer.transform, bullet.transform.parent);
            // A bullet made during Update misses that frame's script list, so the newest has not
            // moved from the player's x of −3.9.
            Assert.Equal(-3.9f, bullet.transform.position.x, 3);
        }
        Play("0.02 A", "0.02 Z", "0.1");
        // A turns the player left and back to −4; the Z bullet then moves 5 frames × 0.2 to −5,
        // while the first bullet, after 10 frames, is at −3.9 + 2 = −1.9.
        Assert.Equal(-5f, GameObject.FindGameObjectsWithTag("Bullet").Last().transform.position.x, 3);
        Assert.Equal(-1.9f, GameObject.FindGameObjectsWithTag("Bullet").First().transform.position.x, 3);
    }

    [Fact]
    public void BulletsTakeDamageOffSunnyTenAfterTUntilItIsDead()
    {
        var sunny = Stage();
        // The Z bullet leaves x −3.9 at 0.2 a frame and comes within 1 unit of Sunny at the origin
        // inside the 0.5 s, taking health to 29.
        Assert.Contains("Sunny at (0, 0) health 29", Play("0.02 D", "0.02 Z", "0.5"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Assert.Contains("health 19", Play("0.02 T X", "0.5"));
        Assert.False(sunny.IsDead());
        sunny.health = 10;
        Play("0.02 C", "0.5");
        Assert.True(sunny.IsDead());
    }

    [Fact]
    public void SunnyChasesTheClosestPlayerAndTouchingKillsThemUntilGameOver()
    {
        Stage();
        var sunny = Find("Sunny");
        // M at x 2 is nearer Sunny at the origin than W at −4.
        Find("PlayerM-1").transform.position = new Vector3(2, 0, 0);
        Play("1.1");
        Assert.True(sunny.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Contains("PlayerM-1 at (2, 0) HP: 4", Play("0.5"));
        string report = "";
        foreach (var player in new[] { "PlayerW-1", "PlayerM-1" })
        {
            Find(player).GetComponent<PlayerController>().health = 1;
            sunny.transform.position = Find(player).transform.position;
            report = Play("0.02");
        }
        Assert.DoesNotContain("Player", report);
        Assert.Contains("triggered gameOver", report);
    }

    [Fact]
    public void SunnyTracksForTenSecondsThenHeavyFiresForFiveThenStartsAgain()
    {
        var body = Stage().GetComponent<Rigidbody2D>();
        // Counts frames in which Sunny's velocity changed: about one a second while tracking, many
        // while heavy firing.
        int Changes(float seconds)
        {
            int changes = 0;
            for (int frame = 0; frame < seconds / 0.02f; frame++)
            {
                Vector3 before = body.velocity;
                Play("0.02");
                if (!before.Equals(body.velocity)) changes++;
            }
            return changes;
        }
        Assert.InRange(Changes(9.9f), 9, 10);
        Assert.InRange(Changes(5.2f), 50, 260);
        Assert.InRange(Changes(9.8f), 9, 10);
    }

    [Fact]
    public void WhenSunnyDiesASafeZoneCountsDownAndBothPlayersInsideGoOn()
    {
        Stage().health = 0;
        string report = Play("0.02");
        Assert.DoesNotContain("Sunny", report);
        Assert.Contains("countdown 10 | safe zone at", report);
        Assert.Contains("countdown 9", Play("1.1"));
        MoveTo("PlayerW-1", SafeZone());
        Assert.StartsWith("scene 2", Play("3"));
        MoveTo("PlayerM-1", SafeZone());
        Assert.StartsWith("scene 2", Play("1.9"));
        // W waits 3 s alone with no effect; with both inside, 1.9 s is too short and 2.1 s is
        // enough.
        Assert.Equal("scene 3", Play("0.2"));
    }

    [Fact]
    public void CountdownStopsAtZeroAndTheGameIsOverAfter12Seconds()
    {
        Stage().health = 0;
        string report = Play("0.02", "11.5");
        // At 11.52 s the count has stopped at 0 without game over; game over comes by 12.12 s.
        Assert.Contains("countdown 0", report);
        Assert.DoesNotContain("gameOver", report);
        Assert.Contains("triggered gameOver", Play("0.6"));
    }

    [Fact]
    public void AfterADeathOnlyTheLivingPlayerIsNeededInTheSafeZone()
    {
        var sunny = Stage();
        Assert.Equal(-1, Find("PlayerM-1").GetComponent<PlayerController>().DecreaseHealth());
        Find("PlayerW-1").GetComponent<PlayerController>().health = 1;
        Find("Sunny").transform.position = Find("PlayerW-1").transform.position;
        // W, on 1 HP and touched, is removed; only M must then reach the zone.
        Assert.DoesNotContain("PlayerW-1", Play("0.02"));
        sunny.health = 0;
        Play("0.02");
        MoveTo("PlayerM-1", SafeZone());
        Assert.Equal("scene 3", Play("2.1"));
    }

    [Fact]
    public void SpaceLoadsTheSceneAfterTheNextScreen()
    {
        Host.Start();
        SceneManager.LoadScene(3);
        Assert.Equal("scene 3", Play("1"));
        Assert.Equal("scene 4 | played ending song", Play("0.02 Space"));
    }

    [Fact]
    public void TheEndingPlaysItsSongOnce()
    {
        Host.Start();
        SceneManager.LoadScene(4);
        Assert.Equal("scene 4 | played ending song", Host.Report());
        Assert.Equal("scene 4", Play("1"));
    }

    [Fact]
    public void OptionsGoToTheMainMenuOrPlayTheStageAgain()
    {
        Stage();
        // PlayAgain reloads the stage, so W is back at −4 after moving right.
        Assert.StartsWith("scene 2 | PlayerW-1 at (-4, 0)", Play("1 D", "send PlayAgain"));
        Assert.Equal("scene 0", Play("send GoToMainMenu"));
        SceneManager.LoadScene(4);
        Assert.StartsWith("scene 2", Play("send PlayAgain"));
    }
}
