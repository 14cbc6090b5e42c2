/*
 * The tests run the scenes built by Scenes.Register through Play. Each test seeds Random, opens a
 * scene, then gives typed clicks, drags and waits, or runs frames directly. It checks objects
 * found by name or tag, printed sound lines, UI texts and PlayerPrefs. The PlayerBehaviour and
 * GameController statics live across tests, so parallel runs are off and the Play constructor
 * resets the ones a round depends on. JobTests follow each feature through a round, and RuleTests
 * check the limits that those features depend on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, each through the scenes the start builds. Seeds are picked
// so that the random spawns and power-ups reach the case under test.
public class JobTests
{
    /// <summary>
    /// This matches the background that Scenes.Game gives the camera.
    /// </summary>
    static readonly Color32 grey = new Color32(215, 217, 216, 255);

    [Fact]
    public void StartButtonOpensTheGame()
    {
        var play = new Play(0, 1);
        play.Do("click StartButton");
        Assert.Equal(1, Engine.Scene);
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void SwipesMoveThePlayerOnePathAndATapDoesNot()
    {
        var play = new Play(1, 1);
        var player = GameObject.Find("Player");
        // A drag that ends where it starts is a tap and leaves the player on index 4, the centre
        // path.
        play.Do("drag 300 300 300 300");
        play.Do("wait 0.4");
        Assert.Equal(4, Play.PathOf(player));
        play.Swipe(100, 0);
        Assert.Equal(5, Play.PathOf(player));
        play.Swipe(-100, 0);
        // Positive dy moves toward the far row, so from index 4 this reaches index 1.
        play.Swipe(0, 100);
        Assert.Equal(1, Play.PathOf(player));
        play.Swipe(0, -100);
        Assert.Equal(4, Play.PathOf(player));
    }

    [Fact]
    public void HazardsComeOnePerIntervalFlyAcrossSpinAndGoAtAKillZone()
    {
        var play = new Play(1, 3);
        var first = GameObject.FindGameObjectsWithTag("HazardTag").Single();
        var start = first.transform.position;
        var spin = first.transform.rotation.ToString();
        // Still one hazard at 6.4 s but two at 6.6 s puts the spawn interval between them,
        // consistent with the 6.5 that ten points cut to 5.85.
        play.Do("wait 6.4");
        Assert.Single(GameObject.FindGameObjectsWithTag("HazardTag"));
        Assert.NotEqual(spin, first.transform.rotation.ToString());
        var now = first.transform.position;
        // The xz dot product of the start and current positions is negative only once the hazard
        // has crossed to the far side of the origin.
        Assert.True(start.x * now.x + start.z * now.z < 0, "past the middle of the grid");
        play.Do("wait 0.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("HazardTag").Length);
        // With seed 3 the first hazard reaches a kill zone without touching the player, so the
        // round continues.
        play.Do("wait 5");
        Assert.Equal(1, Engine.Scene);
        Assert.DoesNotContain(first, GameObject.FindGameObjectsWithTag("HazardTag"));
    }

    [Fact]
    public void APickUpScoresAPointAndANewOneAppears()
    {
        var play = new Play(1, 1);
        var pickUp = GameObject.FindGameObjectsWithTag("PickUpTag").Single();
        play.Walk(Play.PathOf(pickUp));
        Assert.Equal(1, play.Count("sound PickUpSound"));
        Assert.Equal("1", Play.TextOf("ScoreText"));
        var next = GameObject.FindGameObjectsWithTag("PickUpTag").Single();
        Assert.NotSame(pickUp, next);
        var spin = next.transform.rotation.ToString();
        play.Do("wait 0.1");
        Assert.NotEqual(spin, next.transform.rotation.ToString());
    }

    [Fact]
    public void TenPointsCutTheSpawnIntervalByATenth()
    {
        var play = new Play(1, 1);
        for (int points = 1; points <= 10; points++)
        {
            play.Walk(Play.PathOf(GameObject.FindGameObjectsWithTag("PickUpTag").Single()));
            // One point a pickup: the next one never comes on the path just taken.
            Assert.Equal(points.ToString(), Play.TextOf("ScoreText"));
        }
        // The third argument rounds both values to three decimals before comparing.
        Assert.Equal(5.85, GameController.fixedTime, 3);
    }

    [Fact]
    public void HitsTakeTheShieldFromTwoToOneToNoneThenEndTheRound()
    {
        var play = new Play(1, 1);
        // Setting the static field directly gives the shield two levels without waiting for a
        // power-up.
        PlayerBehaviour.shield = 2;
        var player = GameObject.Find("Player");
        var camera = GameObject.Find("Main Camera").transform;
        // Until returns false if the condition is not met within 60 s, which fails the assertion
        // instead of hanging.
        Assert.True(play.Until(() => play.Count("sound Hit") == 1, 60));
        Assert.Equal("PlayerWithShield", player.GetComponent<Renderer>().material.name);
        // A hit moves the camera away from its start, and 0.2 s later it is back.
        Assert.NotEqual(new Vector3(0, 10, 0), camera.position);
        play.Do("wait 0.2");
        Assert.Equal(new Vector3(0, 10, 0), camera.position);
        Assert.True(play.Until(() => play.Count("sound Hit") == 2, 60));
        Assert.Equal("PlayerMat", player.GetComponent<Renderer>().material.name);
        Assert.Equal(1, Engine.Scene);
        // The third hit, taken with no shield left, is the one that ends the round.
        Assert.True(play.Until(() => Engine.Scene == 2, 60));
        Assert.Equal(3, play.Count("sound Hit"));
        Assert.Equal(PlayerBehaviour.displayedScore, PlayerPrefs.GetInt("Roundscore"));
    }

    [Fact]
    public void TheBestScoreFollowsTheScoreUpAndStaysForTheNextRound()
    {
        var play = new Play(1, 1);
        play.Walk(Play.PathOf(GameObject.FindGameObjectsWithTag("PickUpTag").Single()));
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        play = new Play(1, 1);
        // The new Play resets the best to 0, so it is set back here; a second of play at score 0
        // must not lower it.
        PlayerPrefs.SetInt("Highscore", 1);
        play.Do("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void GameOverShowsTheScoresAndReplayStartsANewRound()
    {
        var play = new Play(1, 1);
        play.Walk(Play.PathOf(GameObject.FindGameObjectsWithTag("PickUpTag").Single()));
        Assert.True(play.Until(() => Engine.Scene == 2, 60));
        Assert.Equal("Best: 1", Play.TextOf("HighScore"));
        Assert.Equal("This round: 1", Play.TextOf("RoundScore"));
        // After the replay the score text reads "0" again.
        play.Do("click ReplayButton");
        Assert.Equal(1, Engine.Scene);
        Assert.Equal("0", Play.TextOf("ScoreText"));
    }

    [Fact]
    public void EveryFortySecondsAPathDarkensForFiveSeconds()
    {
        var play = new Play(1, 3);
        play.Do("wait 39.9");
        // DarkPath returns the first path whose colour has red 54, or -1 when none does.
        Assert.Equal(-1, Play.DarkPath());
        play.Do("wait 0.2");
        Assert.NotEqual(-1, Play.DarkPath());
        play.Do("wait 5");
        Assert.Equal(-1, Play.DarkPath());
        // No power-up sound plays, because the player never steps onto the dark path.
        Assert.Equal(0, play.Count("sound PowerUp"));
    }

    [Fact]
    public void SlowDownSlowsHazardsStopsSpawningAndPulsesTheBackground()
    {
        var play = new Play(1, 210);
        play.TakePowerUp();
        Assert.Equal(1, play.Count("sound PowerUp"));
        var hazards = GameObject.FindGameObjectsWithTag("HazardTag").Length;
        // Flown projects the parent's movement on its right vector: 0.1 per second while slowed,
        // against 1 afterwards.
        Assert.Equal(0.1, play.Flown(GameObject.FindGameObjectsWithTag("HazardTag")[0].transform.parent, 1), 2);
        Assert.NotEqual(grey, (Color32)GameObject.Find("Main Camera").GetComponent<Camera>().backgroundColor);
        play.Do("wait 8");
        // A hazard count no higher than before shows that no hazard spawned during the effect.
        Assert.True(GameObject.FindGameObjectsWithTag("HazardTag").Length <= hazards);
        play.Do("wait 1");
        Assert.Equal(grey, (Color32)GameObject.Find("Main Camera").GetComponent<Camera>().backgroundColor);
        Assert.Equal(1, play.Flown(GameObject.FindGameObjectsWithTag("HazardTag")[0].transform.parent, 1), 2);
    }

    [Fact]
    public void ShieldPowerUpRaisesTheShield()
    {
        var play = new Play(1, 4);
        play.TakePowerUp();
        Assert.Equal(1, play.Count("sound PowerUp"));
        Assert.Equal(1, PlayerBehaviour.shield);
        Assert.Equal("PlayerWithShield", GameObject.Find("Player").GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void RewindFliesHazardsBackAndStopsSpawning()
    {
        var play = new Play(1, 3);
        play.TakePowerUp();
        Assert.Equal(1, play.Count("sound PowerUp"));
        var hazards = GameObject.FindGameObjectsWithTag("HazardTag").Length;
        // A negative distance means the hazard moved backward along its heading.
        Assert.Equal(-0.8, play.Flown(GameObject.FindGameObjectsWithTag("HazardTag")[0].transform.parent, 1), 2);
        play.Do("wait 8");
        Assert.True(GameObject.FindGameObjectsWithTag("HazardTag").Length <= hazards);
    }

    [Fact]
    public void MultiplierDoublesPickUpsAndTheirPointsThenOneGoes()
    {
        var play = new Play(1, 302);
        play.TakePowerUp();
        play.Do("wait 0.1");
        var pickUps = GameObject.FindGameObjectsWithTag("PickUpTag");
        Assert.Equal(2, pickUps.Length);
        Assert.NotEqual(Play.PathOf(pickUps[0]), Play.PathOf(pickUps[1]));
        // The power-up colours both pickups (225, 234, 60); the one left after 10 s has the
        // prefab's green.
        Assert.All(pickUps, p => Assert.Equal(new Color32(225, 234, 60, 255), Play.ColourOf(p)));
        int score = int.Parse(Play.TextOf("ScoreText"));
        play.Walk(Play.PathOf(pickUps[0]));
        // One pickup taken during the effect adds 2.
        Assert.Equal(score + 2, int.Parse(Play.TextOf("ScoreText")));
        play.Do("wait 10");
        var left = GameObject.FindGameObjectsWithTag("PickUpTag").Single();
        Assert.Equal(new Color32(62, 101, 25, 255), Play.ColourOf(left));
    }

    [Fact]
    public void PickUpHazardsTurnGreenAndScoreFiveWithoutHarm()
    {
        var play = new Play(1, 199);
        play.TakePowerUp();
        Assert.All(GameObject.FindGameObjectsWithTag("HazardTag"), h => Assert.Equal(new Color32(62, 101, 25, 255), Play.ColourOf(h)));
        int score = int.Parse(Play.TextOf("ScoreText")), sounds = play.Count("sound PickUpSound");
        Assert.True(play.Until(() => int.Parse(Play.TextOf("ScoreText")) == score + 5, 9));
        var player = GameObject.Find("Player").transform.position;
        // No hazard stays within 1 unit of the player: touching one removes it and adds 5 with a
        // single pickup sound.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("HazardTag"), h => (h.transform.position - player).magnitude < 1);
        Assert.Equal(sounds + 1, play.Count("sound PickUpSound"));
        // The shield stays 0, so touching a green hazard neither takes off shield nor adds it. One
        // second later the round is still running.
        Assert.Equal(0, PlayerBehaviour.shield);
        play.Do("wait 1");
        Assert.Equal(1, Engine.Scene);
    }

    [Fact]
    public void TheThemeLoopsFromTheGameStart()
    {
        var play = new Play(0, 1);
        Assert.Equal(0, play.Count("sound Theme"));
        play.Do("click StartButton");
        Assert.Equal(1, play.Count("sound Theme"));
        // The loop flag comes from the Sound entry, which Scenes sets only for "Theme".
        Assert.True(Object.FindObjectOfType<AudioManager>().sounds.Single(s => s.name == "Theme").source.loop);
    }

    [Fact]
    public void TheFlareHolderTurns()
    {
        var play = new Play(1, 1);
        var turned = GameObject.Find("FlareHolder").transform.rotation.ToString();
        play.Do("wait 0.1");
        Assert.NotEqual(turned, GameObject.Find("FlareHolder").transform.rotation.ToString());
    }
}

// The rules that the jobs rest on, at their edges.
public class RuleTests
{
    [Fact]
    public void ASwipeAgainstTheEdgeLeavesThePlayerWhereItIs()
    {
        var play = new Play(1, 1);
        var player = GameObject.Find("Player");
        // Index 0 is the far left corner, so an up swipe and a left swipe both meet an edge.
        play.Walk(0);
        play.Swipe(0, 100);
        play.Swipe(-100, 0);
        Assert.Equal(0, Play.PathOf(player));
        play.Swipe(100, 0);
        Assert.Equal(1, Play.PathOf(player));
    }

    [Fact]
    public void APickUpNeverComesOnATakenPath()
    {
        // The round's first pickup is on Path1, and the next spawn tries that path again.
        var play = new Play(1, 35);
        // Seed 35 gives index 0 to the first pickup.
        Assert.Equal(0, Play.PathOf(GameObject.FindGameObjectsWithTag("PickUpTag").Single()));
        play.Walk(0);
        Assert.Equal("1", Play.TextOf("ScoreText"));
        Assert.NotEqual(0, Play.PathOf(GameObject.FindGameObjectsWithTag("PickUpTag").Single()));
    }

    [Fact]
    public void AShieldPowerUpOnAFullShieldShowsATipInstead()
    {
        var play = new Play(1, 4);
        PlayerBehaviour.shield = 2;
        play.TakePowerUp();
        Assert.Equal(2, PlayerBehaviour.shield);
        Assert.Equal("Shield full!", Play.TextOf("ToolTip"));
        play.Do("wait 1.5");
        // Once hidden, the tooltip can no longer be found by name.
        Assert.Null(GameObject.Find("ToolTip"));
    }

    [Fact]
    public void TheSpawnIntervalStopsAtItsFloor()
    {
        new Play(1, 1);
        for (int tens = 1; tens <= 25; tens++)
        {
            // The score is set straight, one frame per value from 10 up to 250, with no pickups
            // taken.
            PlayerBehaviour.score = tens * 10;
            Engine.Frame();
        }
        // The interval stays at 0.9 however high the score goes.
        Assert.Equal(0.9, GameController.fixedTime, 3);
    }
}
