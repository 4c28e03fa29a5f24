/*
 * Drives the game through Program.Start, Run and Wait from its first screen and asserts the
 * outcome of each player-facing job: the menus, movement, combat, props, the prop button, health
 * bars, the leaderboard, death and food. Play gets into the Game scene and keeps the scene's
 * Player in a shared field that the tests then act on. Rival finds a rival actor by name, and
 * Printed captures console output, which is how sounds and achievement unlocks are seen. Test
 * parallelization is turned off for the assembly, because these tests share Console.Out and static
 * state such as GameManager.instance.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, each from the start of the example; the rules they rest on are in RuleTests.cs.</summary>
public partial class GameTests
{
    /// <summary>
    /// Set only by Play; tests that call Program.Start themselves leave it unset.
    /// </summary>
    protected Player player;

    /// <summary>Starts the example and plays through the guide into the Game scene.</summary>
    protected void Play()
    {
        Program.Start();
        // The first click of Play opens the guide (see the first test), and "click Go" passes it.
        Program.Run("click Play");
        Program.Run("click Go");
        // The 0.1 s wait lets the Game scene come up before the Player is looked up; the first
        // test also waits before it finds GameController.
        Program.Wait(0.1f);
        player = Object.FindObjectOfType<Player>();
    }

    /// <summary>
    /// GameObject.Find returns null for an unknown name, so a wrong name fails here with a
    /// NullReferenceException.
    /// </summary>
    protected static Actor Rival(string name) => GameObject.Find("Actors/" + name).GetComponent<Actor>();

    protected static string Printed(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console.SetOut is process-wide, so any test running alongside would write into this
        // capture.
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally, so an assertion that fails inside the action still gives later
            // tests the real console.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void PlayButtonShowsTheGuideOnTheFirstPlayOnly()
    {
        Program.Start();
        Program.Run("click Play");
        Assert.NotNull(GameObject.Find("Canvas/Guide1"));
        // A second click of Play goes on into the Game scene, so the guide is shown only on the
        // first play.
        Program.Run("click Play");
        Program.Wait(0.1f);
        Assert.NotNull(Object.FindObjectOfType<GameController>());
        Program.Run("key Escape");
        // With debug on, the guide shows again even though this is not the first play.
        GameManager.instance.debug = true;
        Program.Run("click Play");
        Assert.NotNull(GameObject.Find("Canvas/Guide1"));
    }

    [Fact]
    public void BackKeyGoesHomeFromGameAndQuitsOnHome()
    {
        Play();
        Program.Run("key Escape");
        Program.Wait(0.1f);
        Assert.Null(Object.FindObjectOfType<GameController>());
        Assert.False(Loop.quit);
        // The first Escape only leaves the Game scene, with Loop.quit still false. Escape pressed
        // on Home is what quits.
        Program.Run("key Escape");
        Assert.True(Loop.quit);
    }

    [Fact]
    public void GameStartGivesEachActorItsNicknameHealthBarAndPropStatesAndSpawnsFood()
    {
        Play();
        string[] nicknames = GameObject.Find("Canvas/Nicknames").GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
        // The names come in actor order, one for each of the four actors, and all 20 foods start
        // active.
        Assert.Equal(new[] { "Player", "Blade", "Sheet", "Stone" }, nicknames);
        Assert.Equal(4, GameObject.Find("Canvas/HealthBars").GetComponentsInChildren<HealthBar>(true).Length);
        Assert.Equal(4, GameObject.Find("Canvas/PropStates").transform.childCount);
        Assert.Equal(20, GameObject.Find("Foods").GetComponentsInChildren<Food>(false).Length);
    }

    [Fact]
    public void AxesMoveThePlayerAtItsSpeedAndTheCameraFollows()
    {
        Play();
        Program.Run("axis 1 0");
        Program.Wait(1);
        // At speed 3 for 1 s along x, the player ends near x = 3. The camera tracks x and keeps z
        // at -8.
        Assert.Equal(3, player.transform.position.x, 1);
        Assert.Equal(player.transform.position.x, Camera.main.transform.position.x, 0.1);
        Assert.Equal(-8, Camera.main.transform.position.z, 3);
        // With Confuse on, the up axis moves the player to z = -3, so the movement is reversed.
        player.UseProp(typeof(Confuse));
        Program.Run("axis 0 1");
        Program.Wait(1);
        Assert.Equal(-3, player.transform.position.z, 0.1);
    }

    [Fact]
    public void WinningTypeHurtsThenKillsTheLoserAndTheKillCounts()
    {
        Play();
        Actor blade = Rival("Blade");
        // The player (a Rock at 150 health) touches Blade at x = 4.5. The player's attack of 50
        // takes Blade's health from 100 to 50 and leaves Blade invincible.
        Assert.Contains("sound: hit", Printed(() => { player.transform.position = new Vector3(4.5f, 0, 0); Program.Wait(0.1f); }));
        Assert.Equal(50, blade.health);
        Assert.True(blade.invincible);
        // The player moves away and waits 5.5 s before the second touch, which then kills Blade.
        // The kill counts in both kills and rockKills, and the player ends at 150.
        player.transform.position = Vector3.zero;
        Program.Wait(5.5f);
        player.transform.position = new Vector3(4.5f, 0, 0);
        Program.Wait(1.1f);
        Assert.True(blade.dead);
        Assert.Equal(1, player.kills);
        Assert.Equal(1, player.rockKills);
        Assert.Equal(150, player.health);
    }

    [Fact]
    public void PropBoxGivesAPropAndComesBack()
    {
        Play();
        // Moving down for 1.1 s reaches a prop box. The prop comes from clonePropTypes, and the
        // active box count drops from 3 to 2, then goes back to 3 after 3 s.
        Program.Run("axis 0 -1");
        Program.Wait(1.1f);
        Program.Run("axis 0 0");
        Assert.Contains(player.propType, GameManager.instance.clonePropTypes);
        Assert.Equal(2, Object.FindObjectOfType<PropSpawner>().GetComponentsInChildren<PropBox>(false).Length);
        Program.Wait(3);
        Assert.Equal(3, Object.FindObjectOfType<PropSpawner>().GetComponentsInChildren<PropBox>(false).Length);
    }

    [Fact]
    public void BuffsWorkOnTheCasterAndAreUndoneAtTheirEnd()
    {
        Play();
        // Health falls from 150 to 90. Each buff is cast with a null target, because buffs act on
        // the caster.
        player.Hurt(60, null);
        foreach (Type buff in new[] { typeof(Faster), typeof(Healing), typeof(Invincible), typeof(Shield), typeof(Sneak), typeof(Strong) })
        {
            player.PickProp(buff);
            player.UseProp((Actor)null);
        }
        Program.Wait(1.5f);
        // Speed is 3 × 1.5 = 4.5, attack goes from 50 to 100, defence from 1 to 2, and the scale
        // doubles.
        Assert.Equal(4.5f, player.speed, 3);
        Assert.True(player.invincible && player.hasShield);
        Assert.Equal((100f, 2f), (player.attack, player.defence));
        Assert.Equal(2, player.transform.localScale.x, 3);
        Assert.Equal("sneak", player.GetComponentInChildren<MeshRenderer>().materials[0].name);
        Assert.True(player.health > 90);
        Assert.All(new[] { "Fast", "Healing", "Shield" }, mark => Assert.True(player.transform.Find(mark).gameObject.activeSelf));
        // After 18 s every buff has ended and every change is undone. Healing leaves health at
        // 130, which is 40 above the 90 left after the hurt.
        Program.Wait(18);
        Assert.Equal(3, player.speed, 3);
        Assert.False(player.invincible || player.hasShield);
        Assert.Equal((50f, 1f), (player.attack, player.defence));
        Assert.Equal(1, player.transform.localScale.x, 3);
        Assert.Equal("Player", player.GetComponentInChildren<MeshRenderer>().materials[0].name);
        Assert.Equal(130, player.health);
        Assert.Empty(player.GetComponents<PropEffect>());
        Assert.All(new[] { "Fast", "Healing", "Shield" }, mark => Assert.False(player.transform.Find(mark).gameObject.activeSelf));
    }

    [Fact]
    public void DebuffsFlyAtTheLockedRival()
    {
        Play();
        Actor blade = Rival("Blade");
        foreach (Type debuff in new[] { typeof(Confuse), typeof(Invert), typeof(Poison), typeof(Slower), typeof(Roll) })
        {
            player.PickProp(debuff);
            // The 0.2 s wait lets the Locked mark appear on Blade. After Cast, the 0.6 s wait lets
            // the flying prop land and leave FlyingProps empty.
            Program.Wait(0.2f);
            Assert.True(blade.transform.Find("Locked").gameObject.activeSelf);
            Program.Run("button Cast");
            Program.Wait(0.6f);
            Assert.Contains(blade.GetComponents<PropEffect>(), effect => effect.GetType() == debuff);
            Assert.Equal(0, GameObject.Find("FlyingProps").transform.childCount);
        }
        Assert.True(blade.confusing);
        Assert.Equal("poison", blade.GetComponentInChildren<MeshRenderer>().materials[0].name);
        // Slower halves Blade's Scissors speed of 5 to 2.5.
        Assert.Equal(2.5f, blade.speed, 3);
        // After one more second, Roll has turned Blade into Paper.
        Program.Wait(1);
        Assert.Equal((int)ActorType.Paper, blade.type);
        Assert.True(blade.health < 100);
    }

    [Fact]
    public void PropButtonPopsInWithTheIconShakesAndHidesWithNoProp()
    {
        Play();
        Transform button = GameObject.Find("Canvas/PropButton").transform;
        // The button stays at scale 0 with no prop held, then pops up to scale 1 within 0.6 s.
        Assert.Equal(0, button.localScale.x);
        player.PickProp(typeof(Poison));
        Program.Wait(0.6f);
        Assert.Equal(1, button.localScale.x, 3);
        Assert.Equal("Poison", button.Find("Icon").GetComponent<Image>().sprite.name);
        Program.Wait(1.2f);
        // About 1.2 s after the pop, the icon has started shaking. Casting then resets the scale,
        // the rotation and the sprite at once, with no wait.
        Assert.NotEqual(0, button.Find("Icon").eulerAngles.z);
        Program.Run("button Cast");
        Assert.Equal(0, button.localScale.x);
        Assert.Equal(0, button.Find("Icon").eulerAngles.z);
        Assert.Null(button.Find("Icon").GetComponent<Image>().sprite);
    }

    [Fact]
    public void HealthBarShowsHurtHealAndLowHealth()
    {
        Play();
        Transform bar = GameObject.Find("Canvas/HealthBars").transform.GetChild(0);
        HealthBar healthBar = bar.GetComponent<HealthBar>();
        // Health falls from 150 to 90, and the primary bar becomes 90 / 150 × 200 = 120 wide. The
        // secondary bar first shows the hurt color, then shrinks to 120 within 2 s.
        player.Hurt(60, null);
        Assert.Equal(120, ((RectTransform)bar.Find("PrimaryBar")).sizeDelta.x, 3);
        Assert.Equal(healthBar.hurtHealthColor, bar.Find("SecondaryBar").GetComponent<Image>().color);
        Program.Wait(2);
        Assert.Equal(120, ((RectTransform)bar.Find("SecondaryBar")).sizeDelta.x, 0.5);
        // Healing 30 brings health to 120, and the secondary bar jumps at once to 160 wide in the
        // heal color.
        player.Heal(30);
        Assert.Equal(160, ((RectTransform)bar.Find("SecondaryBar")).sizeDelta.x, 3);
        Assert.Equal(healthBar.healHealthColor, bar.Find("SecondaryBar").GetComponent<Image>().color);
        // Hurting 80 leaves 40 health, and the primary bar turns the low-health color.
        player.Hurt(80, null);
        Program.Wait(0.1f);
        Assert.Equal(healthBar.lowHealthColor, bar.Find("PrimaryBar").GetComponent<Image>().color);
    }

    [Fact]
    public void LeaderboardRanksByKillsAndHighlightsThePlayer()
    {
        Play();
        Rival("Stone").kills = 2;
        player.kills = 1;
        // The 0.6 s wait lets the board refresh. Blade and Sheet are tied at 0 kills and keep
        // their actor order.
        Program.Wait(0.6f);
        Transform board = GameObject.Find("Canvas/Leaderboard").transform;
        string[] rows = Enumerable.Range(0, 4).Select(i => board.GetChild(i)).Select(r => r.Find("Rank/Text").GetComponent<Text>().text + r.Find("Name").GetComponent<Text>().text + r.Find("Kills").GetComponent<Text>().text).ToArray();
        Assert.Equal(new[] { "1Stone2", "2Player1", "3Blade0", "4Sheet0" }, rows);
        // Only the player's row is highlighted, with alpha 0.5. player.rank is zero-based, so the
        // row showing rank 2 has rank 1.
        Assert.Equal(0.5f, board.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal(0, board.GetChild(0).GetComponent<Image>().color.a);
        Assert.Equal(1, player.rank);
    }

    [Fact]
    public void PlayersDeathEndsTheGameKeepsTheBestScoreAndRevivesOrRestarts()
    {
        Play();
        player.kills = 3;
        player.transform.position = new Vector3(2, 0, 0);
        player.Die(false);
        // The game-over panel appears 1.1 s after Die, and Best stores the 3 kills.
        Program.Wait(1.1f);
        Assert.NotNull(GameObject.Find("Canvas/GameOverPanel"));
        Assert.Equal(3, EzPrefs.GetInt("Best", 0, true));
        // Revive restores full health and keeps the kills. Restart clears the kills, puts the
        // player back at x = 0, and movement still works afterwards.
        Program.Run("click Revive");
        Assert.Null(GameObject.Find("Canvas/GameOverPanel"));
        Assert.Equal((150f, 3, false), (player.health, player.kills, player.dead));
        player.Die(true);
        Program.Run("click Restart");
        Assert.Equal((150f, 0, 0f, false), (player.health, player.kills, player.transform.position.x, player.dead));
        Program.Run("axis 1 0");
        Program.Wait(0.5f);
        Assert.True(player.transform.position.x > 0);
    }

    [Fact]
    public void KillCountersUnlockTheirAchievementAtTen()
    {
        Play();
        // Going from 9 to 10 paper kills prints and stores SuperPaper. The 11th kill prints
        // nothing, so the unlock happens only once.
        player.paperKills = 9;
        Assert.Equal(0, EzPrefs.GetInt("SuperPaper", 0, true));
        Assert.Contains("SuperPaper", Printed(() => player.paperKills++));
        Assert.Equal(1, EzPrefs.GetInt("SuperPaper", 0, true));
        Assert.Equal("", Printed(() => player.paperKills++));
    }

    [Fact]
    public void FoodHealsTheEaterAndComesBackThroughThePool()
    {
        Play();
        // Health falls from 150 to 100. Eating the food heals 10, to 110.
        player.Hurt(50, null);
        Food food = Object.FindObjectOfType<Food>();
        food.transform.position = player.transform.position;
        Program.Wait(0.1f);
        Assert.Equal(110, player.health);
        // The eaten food stays active and is moved elsewhere, and the count stays at 20.
        Assert.True(food.gameObject.activeSelf);
        Assert.NotEqual(player.transform.position.x, food.transform.position.x);
        Assert.Equal(20, GameObject.Find("Foods").transform.childCount);
    }

    [Fact]
    public void PropStateShowsARunningEffectAndItsTimer()
    {
        Play();
        player.UseProp(typeof(Slower));
        Program.Wait(1.6f);
        Transform state = GameObject.Find("Canvas/PropStates").transform.GetChild(0).Find("Slower");
        Assert.True(state.gameObject.activeSelf);
        // A fill of 0.5 after 1.6 s points to Slower lasting about 3.2 s, and by 3.2 s the state
        // is hidden.
        Assert.Equal(0.5f, state.Find("Timer").GetComponent<Image>().fillAmount, 1);
        Program.Wait(1.6f);
        Assert.False(state.gameObject.activeSelf);
    }
}
