/*
 * Checks the rules that the job tests rest on: the type matchups, the guards on damage and death,
 * type cycling, prop use and prop box rules, rival locking, effect interactions, the leaderboard
 * and health bar limits, and food pooling. It shares Play, Rival and Printed with the job tests
 * through the partial class. Some cases are set up by writing fields directly or by reading
 * PropBox's private propTypes list through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public partial class GameTests
{
    /// <summary>
    /// An active child named Locked marks the rival that Cast will aim at.
    /// </summary>
    private static bool Locked(Actor actor) => actor.transform.Find("Locked").gameObject.activeSelf;

    [Fact]
    public void EachTypeBeatsTheNextAndTheSameTypeIsADogfall()
    {
        Play();
        Actor blade = Rival("Blade"), sheet = Rival("Sheet"), stone = Rival("Stone");
        // Sheet (Paper) beats the player (Rock) and takes the player from 150 to 100, while Sheet
        // stays at 120. Away from the player, Blade (Scissors) takes Sheet from 120 to 70.
        sheet.transform.position = new Vector3(0.5f, 0, 0);
        Program.Wait(0.1f);
        Assert.Equal((100f, 120f), (player.health, sheet.health));
        sheet.transform.position = new Vector3(12, 0, 12);
        blade.transform.position = new Vector3(12.5f, 0, 12);
        Program.Wait(0.1f);
        Assert.Equal((70f, 100f), (sheet.health, blade.health));
        // Two Rocks still play the hit sound, but neither loses health.
        Assert.Contains("sound: hit", Printed(() => { stone.transform.position = new Vector3(0.5f, 0, 0); Program.Wait(0.1f); }));
        Assert.Equal((100f, 150f), (player.health, stone.health));
    }

    [Fact]
    public void HurtIsDividedByDefenceAndRefusedWhileInvincibleDyingOrDead()
    {
        Play();
        Actor stone = Rival("Stone");
        // Defence 2 halves 50 to 25, taking Stone from 150 to 125. The hurts while invincible,
        // while dying before the 1.1 s wait, and once dead all leave 125.
        stone.defence = 2;
        stone.Hurt(50, player);
        Assert.Equal(125, stone.health);
        stone.invincible = true;
        stone.Hurt(50, player);
        stone.invincible = false;
        stone.Die(false);
        stone.Hurt(50, player);
        Program.Wait(1.1f);
        Assert.True(stone.dead);
        stone.Hurt(50, player);
        Assert.Equal(125, stone.health);
    }

    [Fact]
    public void DieHappensOnlyOnce()
    {
        Play();
        // Die is called twice before death and once after, yet each sound plays once.
        string printed = Printed(() => { player.Die(false); player.Die(true); Program.Wait(1.1f); player.Die(true); });
        Assert.Single(printed.Split('\n'), line => line == "sound: die");
        Assert.Single(printed.Split('\n'), line => line == "sound: lose");
    }

    [Fact]
    public void SetTypeWrapsAndClampsHealth()
    {
        Play();
        Actor sheet = Rival("Sheet"), stone = Rival("Stone");
        // Paper + 1 becomes Rock: max health goes to 150, and health stays at 120. Rock + 1 wraps
        // to Scissors: health 150 is clamped to the new max of 100.
        sheet.SetType(sheet.type + 1);
        Assert.Equal(((int)ActorType.Rock, 150f, 3f, 120f), (sheet.type, sheet.maxHealth, sheet.speed, sheet.health));
        stone.SetType(stone.type + 1);
        Assert.Equal(((int)ActorType.Scissors, 100f, 5f, 100f), (stone.type, stone.maxHealth, stone.speed, stone.health));
    }

    [Fact]
    public void UsePropNeedsAPropAndADebuffNeedsATarget()
    {
        Play();
        // With no prop held, UseProp prints nothing. A debuff with no target keeps the prop and
        // launches nothing.
        Assert.Equal("", Printed(() => player.UseProp((Actor)null)));
        player.PickProp(typeof(Roll));
        player.UseProp((Actor)null);
        Assert.Equal(typeof(Roll), player.propType);
        Assert.Equal(0, GameObject.Find("FlyingProps").transform.childCount);
        player.PickProp(typeof(Shield));
        // A buff given a rival target still lands on the caster.
        player.UseProp(Rival("Blade"));
        Assert.Null(player.propType);
        Assert.Same(player, player.GetComponent<Shield>().host);
        Assert.Null(Rival("Blade").GetComponent<Shield>());
    }

    [Fact]
    public void PropBoxLeavesOutTheHeldPropAndRunningBuffsButNotDebuffs()
    {
        Play();
        FieldInfo propTypes = typeof(PropBox).GetField("propTypes", BindingFlags.Instance | BindingFlags.NonPublic);
        PropBox[] boxes = Object.FindObjectOfType<PropSpawner>().GetComponentsInChildren<PropBox>(false);
        player.PickProp(typeof(Confuse));
        player.UseProp(typeof(Faster));
        player.UseProp(typeof(Sneak));
        player.UseProp(typeof(Slower));
        boxes[1].transform.position = player.transform.position;
        Program.Wait(0.1f);
        // Box 1's list leaves out the held Confuse and the running buffs Faster and Sneak, but
        // keeps the running debuff Slower.
        Assert.Equal(new[] { typeof(Healing), typeof(Invert), typeof(Poison), typeof(Roll), typeof(Shield), typeof(Slower), typeof(Strong) }, (List<Type>)propTypes.GetValue(boxes[1]));
        Type held = player.propType;
        // Box 2 offers only the running Faster. The held prop stays the same, but the box still
        // hides and comes back after 3 s.
        propTypes.SetValue(boxes[2], new List<Type> { typeof(Faster) });
        boxes[2].transform.position = player.transform.position;
        Program.Wait(0.1f);
        Assert.Equal(held, player.propType);
        Assert.False(boxes[2].gameObject.activeSelf);
        Program.Wait(3);
        Assert.True(boxes[2].gameObject.activeSelf);
    }

    [Fact]
    public void CastLocksTheNearestValidRivalWithinSevenOnlyWhileADebuffIsHeld()
    {
        Play();
        Actor blade = Rival("Blade"), sheet = Rival("Sheet");
        // A held buff locks no one. A held debuff locks Blade until Sheet, moved 3 away, becomes
        // the nearest.
        player.PickProp(typeof(Faster));
        Program.Wait(0.2f);
        Assert.False(Locked(blade));
        player.PickProp(typeof(Slower));
        Program.Wait(0.2f);
        Assert.True(Locked(blade));
        Assert.False(Locked(sheet) || Locked(player));
        sheet.transform.position = new Vector3(0, 0, 3);
        Program.Wait(0.2f);
        Assert.True(Locked(sheet) && !Locked(blade));
        // Once Sheet is dead, the lock falls back to Blade.
        sheet.Die(true);
        Program.Wait(0.2f);
        Assert.True(Locked(blade) && !Locked(sheet));
    }

    [Fact]
    public void ShieldCancelsDebuffsOnlyAsItStarts()
    {
        Play();
        player.UseProp(typeof(Slower));
        Program.Wait(0.1f);
        // Starting Shield removes the Slower already running and restores speed 3. Confuse cast
        // after that still takes hold.
        player.UseProp(typeof(Shield));
        Program.Wait(0.1f);
        Assert.Null(player.GetComponent<Slower>());
        Assert.Equal(3, player.speed);
        player.UseProp(typeof(Confuse));
        Program.Wait(0.1f);
        Assert.True(player.hasShield && player.confusing);
    }

    [Fact]
    public void FasterAndSlowerUndoInEitherOrder()
    {
        Play();
        // The two gaps change when each effect ends relative to the other. Both overlap at 3 × 1.5
        // × 0.5 = 2.25 and settle back at 3.
        foreach (float gap in new[] { 1f, 4f })
        {
            player.UseProp(typeof(Faster));
            Program.Wait(gap);
            player.UseProp(typeof(Slower));
            Program.Wait(0.1f);
            Assert.Equal(2.25f, player.speed, 4);
            Program.Wait(7);
            Assert.Equal(3, player.speed, 4);
        }
    }

    [Fact]
    public void PoisonCreditsOneKillToItsCaster()
    {
        Play();
        Actor stone = Rival("Stone");
        // Stone is left at 10 health. Setting the poison's host to the player credits the player,
        // not Stone, with the kill and the poison kill.
        stone.Hurt(140, null);
        stone.UseProp(typeof(Poison)).host = player;
        Program.Wait(5);
        Assert.True(stone.dead);
        Assert.Equal((1, 1), (player.kills, player.poisonKills));
    }

    [Fact]
    public void LeaderboardAddsRowsAndHidesSurplusOnes()
    {
        Play();
        Transform board = GameObject.Find("Canvas/Leaderboard").transform;
        // A fifth actor adds a fifth Record row. Once the actor is destroyed, the row stays as a
        // hidden child.
        GameObject extra = Object.Instantiate(Rival("Stone").gameObject);
        extra.transform.SetParent(GameObject.Find("Actors").transform);
        Program.Wait(0.6f);
        Assert.Equal(5, board.GetComponentsInChildren<UnityEngine.UI.Image>(false).Count(i => i.name == "Record"));
        Object.Destroy(extra);
        Program.Wait(0.6f);
        Assert.Equal(5, board.childCount);
        Assert.False(board.GetChild(4).gameObject.activeSelf);
    }

    [Fact]
    public void HealthBarClampsHealth()
    {
        Play();
        RectTransform primary = (RectTransform)GameObject.Find("Canvas/HealthBars/HealthBar/PrimaryBar").transform;
        // Health clamps to 0, with width 0, and then to 150. After 5 s the bar has caught up to
        // its full 200 width.
        player.Hurt(500, null);
        Assert.Equal((0f, 0f), (player.health, primary.sizeDelta.x));
        player.Heal(500);
        Program.Wait(5);
        Assert.Equal(150, player.health);
        Assert.Equal(200, primary.sizeDelta.x, 0.5);
    }

    [Fact]
    public void CreateFoodReusesAnInactiveFoodBeforeMakingOne()
    {
        Play();
        Transform foods = GameObject.Find("Foods").transform;
        // CreateFood reuses the inactive food, activates it and places it at x = 3 with y = 0.
        // With no inactive food left, it makes a new one, bringing the count to 21.
        Food food = foods.GetChild(3).GetComponent<Food>();
        food.gameObject.SetActive(false);
        Assert.Same(food, GameController.GetInstance().CreateFood(new Vector3(3, 5, 3)));
        Assert.True(food.gameObject.activeSelf);
        Assert.Equal((3f, 0f), (food.transform.position.x, food.transform.position.y));
        Assert.NotSame(food, GameController.GetInstance().CreateFood(Vector3.zero));
        Assert.Equal(21, foods.childCount);
    }
}
