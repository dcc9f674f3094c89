/*
 * Each test starts the Level scene with Start and advances it by "wait" commands through Run. It
 * then moves transforms or sets HP through Body, and asserts on positions, tags, the count text,
 * the animator state of a character's first child and the public fields of Humans, Knights and
 * Warriors. Fights are set up directly by writing fields such as enemy, theyKick and inFight.
 */
using UnityEngine;
using Xunit;
using static Scene;

// Villagers, knights, warriors, the post and the portals, through the Level scene of the start.
public class CharacterTests
{
    /// <summary>
    /// The Animator is read on the first child of the named transform, which fits characters whose
    /// model is child 0; the player's animator is read on Player itself.
    /// </summary>
    static string State(string name)
    {
        return Find(name).GetChild(0).GetComponent<Animator>().state;
    }

    // Runs frames until the condition holds, for ten seconds at most.
    static void Until(System.Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
            Run("wait 0.02");
        Assert.True(condition());
    }

    [Fact]
    public void Villagers_wander_at_home_flee_the_player_and_knights_pause_facing_them_and_die_below_zero()
    {
        Start("Level", "wait 4");
        foreach (string name in new[] { "Villager1", "Villager2", "Villager3", "Villager4" })
            Assert.True(Vector3.Distance(Find(name).position, Find(name).parent.position) < 3.2f);

        Transform villager = Find("Villager1"), player = Find("Player");
        Humans humans = villager.GetComponent<Humans>();
        // A player two units east scares the villager: within half a second it runs and is already
        // more than 2.5 units away.
        player.position = villager.position + new Vector3(2, 0, 0);
        Run("wait 0.5");
        Assert.True(humans.run);
        Assert.Equal("run", State("Villager1"));
        Assert.True(Vector3.Distance(villager.position, player.position) > 2.5f);

        // Running ends only beyond 3.4 units. A tenth of a second later the villager idles facing
        // the player, with forward within 0.05 of the unit direction, and it later wanders off
        // again.
        Until(() => !humans.run);
        Assert.True(Vector3.Distance(villager.position, player.position) > 3.4f);
        Run("wait 0.1");
        Assert.Equal("idle", State("Villager1"));
        Assert.True(Vector3.Distance(villager.forward, (player.position - villager.position).normalized) < 0.05f);
        Until(() => State("Villager1") == "run");
        Vector3 wandering = villager.position;
        Run("wait 0.1");
        Assert.NotEqual(wandering, villager.position);

        // A knight one unit away also counts as a threat: within one frame it becomes the
        // villager's player field.
        Find("Knight1").position = Find("Villager3").position + new Vector3(1, 0, 0);
        Run("wait 0.02");
        Assert.Same(Find("Knight1"), Find("Villager3").GetComponent<Humans>().player);
        Assert.True(Find("Villager3").GetComponent<Humans>().run);

        // Within 0.1 s of HP going below zero, Humans is removed, the model plays "dead" and the
        // count drops from 4/4 to 3/4.
        Body("Villager2").HP = -1;
        Run("wait 0.1");
        Assert.Null(Find("Villager2").GetComponent<Humans>());
        Assert.Equal("dead", State("Villager2"));
        Assert.Equal("3/4", Find("HumanCountText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void Knights_wander_near_the_player_and_fight_a_warrior_that_enters_their_trigger()
    {
        Start("Level", "wait 3");
        foreach (string name in new[] { "Knight1", "Knight2", "Knight3" })
            Assert.True(Vector3.Distance(Find(name).position, Find("Player").position) < 4.5f);

        Transform knight = Find("Knight1"), warrior = Find("Warrior1");
        // At 1.5 units apart the warrior is inside the knight's trigger after one frame, and each
        // takes the other as its target.
        knight.position = new Vector3(-8, 0, -8);
        warrior.position = new Vector3(-6.5f, 0, -8);
        Run("wait 0.02");
        Assert.Same(warrior, knight.GetComponent<Knights>().enemy);
        Assert.Same(knight, warrior.GetComponent<Warriors>().player);

        Run("wait 3");

        // After three seconds they are within melee reach of 1.05 and both attack; the HP ranges
        // bound the damage without fixing it exactly.
        Assert.True(Vector3.Distance(knight.position, warrior.position) <= 1.05f);
        Assert.Equal("attack", State("Knight1"));
        Assert.Equal("attack", State("Warrior1"));
        Assert.InRange(Body("Warrior1").HP, 40, 80);
        Assert.InRange(Body("Knight1").HP, 140, 180);
    }

    [Fact]
    public void A_busy_knight_hands_a_new_warrior_to_a_free_one_even_the_last_of_its_parent()
    {
        Start("Level");
        // Knights 1 and 2 are made busy by hand, so Warrior3, placed one unit from Knight1, must
        // go to Knight3, the only free knight.
        for (int i = 1; i <= 2; i++)
        {
            Knights busy = Find("Knight" + i).GetComponent<Knights>();
            busy.enemy = Find("Warrior" + i);
            busy.theyKick.Add(busy.enemy);
            busy.inFight = true;
        }
        Find("Knight1").position = new Vector3(-8, 0, -8);
        Find("Warrior3").position = new Vector3(-8, 0, -7);

        Run("wait 0.02");

        Assert.Same(Find("Knight3"), Find("Warrior3").GetComponent<Warriors>().player);
        Assert.Contains(Find("Warrior3"), Find("Knight3").GetComponent<Knights>().theyKick);
    }

    [Fact]
    public void Warriors_wander_at_their_post_and_die_below_zero_and_their_knight_turns_to_the_next()
    {
        Start("Level", "wait 4");
        foreach (string name in new[] { "Warrior1", "Warrior2", "Warrior3" })
            Assert.True(Vector3.Distance(Find(name).position, Find("Warriors").position) < 3.2f);

        Transform knight = Find("Knight1");
        knight.position = new Vector3(-8, 0, -8);
        Find("Warrior1").position = new Vector3(-6.5f, 0, -8);
        Run("wait 0.02");
        // Warrior2 is tied to the knight by hand, so the knight has a next enemy once Warrior1
        // dies.
        Find("Warrior2").GetComponent<Warriors>().player = knight;
        knight.GetComponent<Knights>().theyKick.Add(Find("Warrior2"));

        Body("Warrior1").HP = -1;
        Run("wait 0.1");

        Assert.Equal("Dead", Find("Warrior1").tag);
        Assert.Equal("dead", State("Warrior1"));
        Assert.Null(Find("Warrior1").GetComponent<Warriors>());
        Assert.Same(Find("Warrior2"), knight.GetComponent<Knights>().enemy);
    }

    [Fact]
    public void A_dying_knight_loses_its_indicator_hands_on_its_attackers_and_the_last_one_loses_the_game()
    {
        Start("Level", "wait 0.1");
        Knights knight = Find("Knight1").GetComponent<Knights>();
        knight.theyKick.Add(Find("Warrior1"));
        Run("wait 0.02");

        Body("Knight1").HP = -1;
        Run("wait 0.1");

        // After Knight1 dies, two Knight tags remain, Warrior1 moves to a live knight and one
        // indicator goes. Killing the other two shows LoosePanel, sets the player's animator to
        // "Dead" and makes clicks leave the player in place.
        Assert.Equal("Dead", Find("Knight1").tag);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Knight").Length);
        Transform heir = Find("Warrior1").GetComponent<Warriors>().player;
        Assert.Contains(Find("Warrior1"), heir.GetComponent<Knights>().theyKick);
        Assert.Equal(2, CanvasChildren("Indicator").Count);
        Assert.Null(GameObject.Find("LoosePanel"));

        Body("Knight2").HP = -1;
        Body("Knight3").HP = -1;
        Run("wait 0.1");

        Assert.Empty(CanvasChildren("Indicator"));
        Assert.NotNull(GameObject.Find("LoosePanel"));
        Assert.Equal("Dead", Find("Player").GetComponent<Animator>().state);
        Vector3 frozen = Find("Player").position;
        Run(Click(new Vector3(3, 0, 3)), "wait 1");
        Assert.Equal(frozen, Find("Player").position);
    }

    [Fact]
    public void Post_moves_one_attacker_from_the_knight_with_most_to_the_one_with_fewest()
    {
        Start("Level");
        Knights crowded = Find("Knight1").GetComponent<Knights>();
        foreach (string name in new[] { "Warrior1", "Warrior2", "Warrior3" })
            crowded.theyKick.Add(Find(name));

        // By 1.3 s the third attacker of Knight1 has moved to Knight2, and by 2.3 s another has
        // moved to Knight3, so with both at zero Knight2 is served first.
        Run("wait 1.3");

        Assert.Equal(2, crowded.theyKick.Count);
        Assert.Single(Find("Knight2").GetComponent<Knights>().theyKick);
        Assert.Same(Find("Knight2"), Find("Warrior3").GetComponent<Warriors>().player);

        Run("wait 1");

        Assert.Single(crowded.theyKick);
        Assert.Single(Find("Knight3").GetComponent<Knights>().theyKick);
    }

    [Fact]
    public void A_villager_in_a_portal_goes_to_the_other_village_five_ahead_and_wanders_there()
    {
        Start("Level");
        Transform villager = Find("Villager1"), village = Find("Village2");
        // Standing on the object named "1" sends the villager to Village2 within one frame. It is
        // reparented under the village's first child, placed five units along its forward, and
        // given a wander target within 3 units of it.
        villager.position = Find("1").position;
        Run("wait 0.02");

        Assert.Same(village.GetChild(0), villager.parent);
        Assert.Equal(village.position + village.forward * 5, villager.position);
        Assert.True(Vector3.Distance(villager.GetComponent<Humans>().newPosit, village.position) < 3);
        Run("wait 2");
        Assert.True(Vector3.Distance(villager.position, village.position) < 4.5f);

        // The object named "0" leads the other way, to Village1.
        Find("Villager3").position = Find("0").position;
        Run("wait 0.02");
        Assert.Same(Find("Village1").GetChild(0), Find("Villager3").parent);
    }
}
