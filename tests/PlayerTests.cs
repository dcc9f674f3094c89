/*
 * Drives the PlayerController with Click strings built from world points, stepped by Run. It
 * covers the move to a clicked spot, the bounds, the double-click run and jump, chasing and eating
 * villagers, the Kick and ShakeCam. Each test restarts the Level scene and checks positions, the
 * Cursor's place and colour, HP and the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

// The player: moves, bounds, jump, eating, kick and camera shake, through the Level scene of the
// start, driven by clicks at screen points.
public class PlayerTests
{
    [Fact]
    public void A_click_on_the_ground_sends_the_player_there_turning_toward_it_and_places_the_cursor()
    {
        Start("Level");
        Run(Click(new Vector3(3, 0, 3)));
        Assert.True(Vector3.Distance(Find("Cursor").position, new Vector3(3, 0, 3)) < 0.1f);

        Run("wait 1.5");

        Assert.True(Vector3.Distance(Find("Player").position, new Vector3(3, 0, 3)) < 0.1f);
        Assert.True(Vector3.Distance(Find("Player").forward, new Vector3(1, 0, 1).normalized) < 0.05f);
        Assert.Equal("Idle", Find("Player").GetComponent<Animator>().state);

        // At velocity 10 the 6.7-unit move from (3,0,3) to (-3,0,0) ends within 0.1 s.
        Find("Player").GetComponent<PlayerController>().velocity = 10;
        Run(Click(new Vector3(-3, 0, 0)), "wait 0.1");
        Assert.True(Vector3.Distance(Find("Player").position, new Vector3(-3, 0, 0)) < 0.1f);
    }

    [Fact]
    public void The_move_stays_inside_the_bounds_and_a_click_on_the_wall_stops_it()
    {
        Start("Level");
        Run(Click(new Vector3(16, 0, 0)), "wait 3");
        // A target at x = 16 stops the player just inside the bound at x = 12.
        Assert.InRange(Find("Player").position.x, 11.9f, 12f);

        // Replacing "click" with "press" holds the button for the 4 s, and the bound holds on z
        // too before the release.
        Run(Click(new Vector3(0, 0, 16)).Replace("click", "press"), "wait 4");
        Assert.InRange(Find("Player").position.z, 11.9f, 12f);
        Run("release");

        // A click at height 2, on the wall, halts the running move before z = -7, and the player
        // then stays put.
        Run(Click(new Vector3(0, 0, -8)), "wait 0.5", Click(new Vector3(-9, 2, -4)));
        Vector3 stopped = Find("Player").position;
        Run("wait 1");

        Assert.Equal(stopped, Find("Player").position);
        Assert.True(stopped.z > -7);
    }

    [Fact]
    public void A_second_click_at_the_cursor_makes_a_faster_run_and_a_jump_and_a_third_one_calls_it_off()
    {
        Vector3 spot = new Vector3(-5, 0, 0);
        Start("Level");
        Run(Click(spot), Click(spot));
        SpriteRenderer cursor = Find("Cursor").GetComponent<SpriteRenderer>();
        Assert.Equal(Color.red, cursor.color);
        Vector3 before = Find("Player").position;
        Run("wait 0.02");
        // A second click at the cursor turns it red and moves the player 0.15 per 0.02 s frame,
        // which is 7.5 units a second.
        Assert.Equal(0.15f, Vector3.Distance(before, Find("Player").position), 3);

        Run("wait 1.5");

        Assert.Equal(Color.white, cursor.color);
        // Once the run and jump end, the cursor is white again and parked at x = 95, far outside
        // the bounds.
        Assert.Equal(95f, Find("Cursor").position.x, 2);

        Vector3 other = new Vector3(3, 0, 3);
        // A third click at the same spot calls the run off, and the white cursor stays where it
        // was placed.
        Run(Click(other), Click(other), Click(other), "wait 2");

        Assert.Equal(Color.white, cursor.color);
        Assert.True(Vector3.Distance(Find("Cursor").position, other) < 0.1f);
    }

    [Fact]
    public void A_clicked_villager_is_chased_taken_into_the_hand_and_eaten_and_the_last_one_wins()
    {
        Start("Level");
        Run(Click(Find("Villager1").position));
        // The chase gets up to 250 frames, five seconds, to put Villager1 into the Hand.
        for (int i = 0; i < 250 && Find("Villager1").parent != Find("Hand"); i++)
            Run("wait 0.02");
        Assert.Same(Find("Hand"), Find("Villager1").parent);

        // Two seconds later it has been eaten and the count reads 3/4; killing the other three
        // then gives 0/4 and shows WinPanel.
        Run("wait 2");

        Assert.Null(GameObject.Find("Villager1"));
        Text text = Find("HumanCountText").GetComponent<Text>();
        Assert.Equal("3/4", text.text);

        foreach (string name in new[] { "Villager2", "Villager3", "Villager4" })
            Body(name).HP = -1;
        Run("wait 0.1");

        Assert.Equal("0/4", text.text);
        Assert.NotNull(GameObject.Find("WinPanel"));
    }

    [Fact]
    public void The_kick_hurts_and_throws_warriors_and_villagers_in_range_nearer_ones_farther()
    {
        Start("Level");
        Find("Villager1").position = new Vector3(1, 0, 0.5f);
        Find("Warrior1").position = new Vector3(3, 0, 0.5f);

        Run("send Player Kick");

        Assert.InRange(Body("Villager1").HP, 10, 20);
        Assert.InRange(Body("Warrior1").HP, 60, 70);
        // Knight2 is untouched and keeps 200 HP.
        Assert.Equal(200, Body("Knight2").HP);
        Rigidbody near = Find("Villager1").GetComponent<Rigidbody>(), far = Find("Warrior1").GetComponent<Rigidbody>();
        // The villager one unit away is thrown faster than the warrior three away, both along +x,
        // and upward. A second later it has landed on y = 0 with zero velocity.
        Assert.True(near.velocity.x > far.velocity.x && far.velocity.x > 0 && near.velocity.y > 0);
        Run("wait 1");
        Assert.Equal(Vector3.zero, near.velocity);
        Assert.Equal(0, Find("Villager1").position.y);
    }

    [Fact]
    public void ShakeCam_shakes_the_camera_up_to_half_a_unit_for_two_tenths_of_a_second()
    {
        Start("Level", "send Player ShakeCam");
        // The camera rests at (0,16,-16), and the shake offsets only x and y, each by 0 to 0.5.
        Vector3 offset = Find("Main Camera").position - new Vector3(0, 16, -16);
        Assert.InRange(offset.x, 0, 0.5f);
        Assert.InRange(offset.y, 0, 0.5f);
        Assert.Equal(0, offset.z);

        // After 0.2 s the shake is over and the camera holds still.
        Run("wait 0.2");
        Vector3 after = Find("Main Camera").position;
        Run("wait 0.2");

        Assert.Equal(after, Find("Main Camera").position);
    }
}
