/*
 * Covers the archer's arrows, the HUD's indicators, marks and human count, dragging the Personage
 * with its LineRenderer guide, and the Kick message. Each test starts the Level scene and steps it
 * with Run commands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

// The archer, the HUD, dragging the personage and PKick, through the Level scene of the start.
public class HudTests
{
    [Fact]
    public void The_archer_shoots_every_cool_down_an_arrow_that_turns_and_hurts_on_a_hit_but_not_out_of_reach()
    {
        // No arrow exists at 1.9 s but one does by 2.1 s, and its rotation keeps changing in
        // flight.
        Start("Level", "wait 1.9");
        Assert.Null(GameObject.Find("Arrow"));
        Run("wait 0.2");
        Transform arrow = Find("Arrow");
        Quaternion turned = arrow.rotation;
        Run("wait 0.1");
        Assert.NotEqual(turned.x, arrow.rotation.x);

        // By 1.3 s later the arrow has hit and gone, leaving the player's health at 90; at x = -11
        // the player is out of reach and no arrow appears.
        Run("wait 1.3");

        Assert.Null(GameObject.Find("Arrow"));
        Assert.Equal(90, Find("Player").GetComponent<Health>().health);

        Find("Player").position = new Vector3(-11, 0, 0);
        Run("wait 0.6");
        Assert.Null(GameObject.Find("Arrow"));
    }

    [Fact]
    public void The_hud_shows_an_indicator_a_knight_a_mark_a_villager_at_the_edge_while_off_screen_and_the_count()
    {
        Start("Level");
        List<Transform> indicators = CanvasChildren("Indicator");
        Assert.Equal(3, indicators.Count);
        for (int i = 0; i < 3; i++)
            Assert.Equal(new Vector3(400 - 50 * i, 300, 0), indicators[i].localPosition);
        Assert.Equal("4/4", Find("HumanCountText").GetComponent<Text>().text);

        List<Transform> marks = CanvasChildren("Mark");
        Assert.Equal(4, marks.Count);
        // A mark is transparent while its villager is on screen. Off screen it turns opaque in the
        // same colour and pins to the left or right edge, at x = -400 or 400.
        Assert.All(marks, m => Assert.Equal(0, m.GetComponent<Image>().color.a));
        Color colour = marks[0].GetComponent<Image>().color;
        Find("Villager1").position = new Vector3(-60, 0, 7);
        Run("wait 0.02");
        Assert.Equal(new Color(colour.r, colour.g, colour.b, 1), marks[0].GetComponent<Image>().color);
        Assert.Equal(-400, marks[0].localPosition.x);
        Find("Villager1").position = new Vector3(20, 0, -60);
        Run("wait 0.02");
        Assert.Equal(400, marks[0].localPosition.x);

        Object.Destroy(Find("Villager1").gameObject);
        Run("wait 0.04");
        Assert.Equal(3, CanvasChildren("Mark").Count);
    }

    [Fact]
    public void Dragging_the_personage_moves_it_over_the_ground_toward_the_mouse_with_the_guide_line()
    {
        Start("Level");
        Transform personage = Find("Personage");
        LineRenderer line = personage.GetComponent<LineRenderer>();
        Vector3 start = personage.position, screen = Camera.main.WorldToScreenPoint(start);
        // A press on the personage's screen point and two drags come before the measured drag.
        Run("press " + screen.x + " " + screen.y, "drag 650 180", "drag 650 180");
        Vector3 before = personage.position;

        Run("drag 650 180");

        Vector3 mouse = line.GetPosition(1);
        Assert.Equal(personage.position, line.GetPosition(0));
        Assert.Equal(0, mouse.y);
        Assert.True(mouse.x > start.x + 2);
        // Each drag frame closes 5% of the gap to the ground point under the mouse: from 4 units
        // away it ends 3.8 away.
        Assert.Equal(0.95f * Vector3.Distance(before, mouse), Vector3.Distance(personage.position, mouse), 3);
        Assert.True(Vector3.Distance(personage.forward, (mouse - personage.position).normalized) < 0.01f);

        Run("release");

        Assert.Equal(personage.position, line.GetPosition(0));
        Assert.Equal(personage.position, line.GetPosition(1));
    }

    [Fact]
    public void Kick_takes_thirty_to_forty_from_a_villager_a_knight_and_a_warrior()
    {
        // Since each Kick takes 30 to 40, the ranges put the starting HP at 50, 200 and 100.
        Start("Level", "send Villager1 Kick", "send Knight1 Kick", "send Warrior1 Kick");

        Assert.InRange(Body("Villager1").HP, 10, 20);
        Assert.InRange(Body("Knight1").HP, 160, 170);
        Assert.InRange(Body("Warrior1").HP, 60, 70);
    }
}
