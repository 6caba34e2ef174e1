/*
 * Drives scene 4 through the Play helpers, which start the game, feed it semicolon-separated
 * commands and return the printed lines such as "on X", "sound X" and "text X: ...", then inspects
 * scene objects directly. Two shared command strings build the route to the two task papers and on
 * into the toilet, so several tests start from the same spot. Each test begins with Play.Run,
 * which clears the printed lines and, unless keepData is set, points saved data at a new empty
 * folder.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FourthDayTests
{
    /// <summary>
    /// Moves run at 2.5 m per second of held axis, so Strafe(2) waits 0.8 s and reaches the first
    /// paper; each Click opens a paper and the key E after it closes that paper before the next
    /// one-metre strafe.
    /// </summary>
    static readonly string ReadBothPapers = "wait 0.1;" + Play.Strafe(2) + Play.Click + "key E;" + Play.Strafe(1) + Play.Click + "key E;";

    // From the papers at x 3: to x 4.911, through the toilet door and the ToiletTrigger, up to the window.
    static readonly string IntoTheToilet = ReadBothPapers + Play.Strafe(1.911f) + Play.Walk(2) + Play.Click + "wait 2;" + Play.Walk(4.5f);

    [Fact]
    public void TheReportShowsEarlierDaysAndTheUserName()
    {
        // Fresh comes first so that the three files are written into the folder that the keepData
        // run below reuses.
        Play.Fresh();
        File.WriteAllText(Play.Data("DATA_1"), "Has bought unprescripted products\n");
        File.WriteAllText(Play.Data("DATA_2"), "Has used toilet\n");
        File.WriteAllText(Play.Data("DATA_3"), "4\n");
        // DATA_3 holds only a count, and the report turns "4" into "Has bought 4 products in
        // total".
        Play.Run(4, "wait 0.1", keepData: true);
        Assert.Equal("- Has bought unprescripted products\n- Has used toilet\n- Has bought 4 products in total", Play.Get<Text>("Report").text);
        Assert.Equal(Environment.UserName + " (H-104)", Play.Get<Text>("User Name").text);
        // Without keepData this run gets a new empty folder, so both missing files read back as
        // the "Has not" lines.
        Play.Run(4, "wait 0.1");
        Assert.StartsWith("- Has not bought unprescripted products\n- Has not used toilet\n", Play.Get<Text>("Report").text);
    }

    [Fact]
    public void TheLightTriggerPutsTheLightsOutAndTheFlashlightMakesTheCreatureVanish()
    {
        // Walk(3.75f) holds the axis for 1.5 s, which crosses the light trigger; the key E
        // afterwards shows that the shopping list no longer opens on this day.
        string screen = Play.Run(4, Play.Walk(3.75f) + "wait 0.5; key E; wait 0.5");
        foreach (var line in new[] { "text Help Text: [F] - Flashlight", "sound Creepy Music", "off Main Light", "off Cashier", "on Scary Creature" })
            Assert.Contains(line, screen);
        Assert.DoesNotContain("on Shopping List", screen);
        // With the door component disabled, the Left Door stays at its closed x of -0.5 after the
        // further two-metre walk below.
        Assert.False(Play.Get<AutomaticDoor>("Automatic Door").enabled);
        Assert.Contains("off Scary Creature", Play.More("key F; wait 0.5"));
        Assert.Equal("", Play.Get<Text>("Help Text").text);
        Play.More(Play.Walk(2) + "wait 1");
        Assert.Equal(-0.5f, Play.Find("Left Door").transform.position.x, 2);
    }

    [Fact]
    public void TaskListsReadCloseSwingDoorsAndUnlockTheToilet()
    {
        // The director list opens after a two-metre strafe, and the warehouse door swings while it
        // is open.
        string screen = Play.Run(4, Play.Strafe(2) + Play.Click);
        Assert.Contains("on Director Task List", screen);
        Assert.Contains("on Warehouse Paper", screen);
        Assert.Equal(70, Play.Find("Warehouse Door Left").transform.localEulerAngles.z, 1);
        // Closing the list with E plays the warehouse door sound, and E still does not bring up
        // the shopping list.
        screen = Play.More("key E; wait 0.5");
        Assert.Contains("off Director Task List", screen);
        Assert.Contains("sound Warehouse Door Sound", screen);
        Assert.DoesNotContain("Shopping List", screen);
        screen = Play.More(Play.Strafe(1) + Play.Click);
        Assert.Contains("on Warehouse Task List", screen);
        Assert.Contains("on Toilet Indicator", screen);
        var toiletDoor = Play.Get<StandartDoor>("Toilet Door");
        // After the second list the toilet door can be opened but is not yet permanently closed;
        // that happens once the player is inside.
        Assert.True(!toiletDoor.permanentClose && toiletDoor.toClose);
    }

    [Fact]
    public void TheToiletLocksBehindAndTheWindowLeadsOutToTheLastCar()
    {
        Play.Run(4, IntoTheToilet);
        Assert.True(Play.Get<StandartDoor>("Toilet Door").permanentClose);
        // Half a second after entering, the scanner prompt is printed; a left click then takes the
        // player out past z -5.4 within 5 s.
        Assert.Contains("text Scanner: Open [LMB]", Play.More("wait 0.5"));
        Play.More("key Mouse0; wait 5");
        Assert.True(Play.Find("Player").transform.position.z > -5.4f);
        // GetMask returns a bit mask, so the car's layer index is shifted into a single bit to
        // compare.
        Assert.Equal(LayerMask.GetMask("LastCar"), 1 << Play.Find("Car").layer);
    }

    [Fact]
    public void TheDeadCashierAnswersAndTheBoxIsPushed()
    {
        // Strafe(-6) reaches the dead cashier, and the 5 s wait lets both lines of the exchange
        // print.
        string screen = Play.Run(4, Play.Strafe(-6) + Play.Click + "wait 5");
        Assert.Contains("text Speech: Me: Ma'am, you good?..", screen);
        Assert.Contains("text Speech: No", screen);
        Play.More(Play.Strafe(-2) + "wait 0.3; hold Mouse0; wait 0.5");
        Assert.True(Play.Find("Box").transform.position.z > -10);
    }

    [Fact]
    public void TheLastCarFadesOutToTheEnd()
    {
        // After the window click, a second click 5 s later and 13 s of waiting are expected to end
        // in scene 5.
        Assert.Contains("scene 5", Play.Run(4, IntoTheToilet + "key Mouse0; wait 5; key Mouse0; wait 13"));
    }

    [Fact]
    public void TheDirectorDoorIndicatorComesOnceTheLightsAreOut()
    {
        // The indicator is still hidden after 1 s with the lights on.
        Play.Run(4, "wait 1");
        Assert.False(Play.Find("Director Door Indicator").activeSelf);
        Assert.Contains("on Director Door Indicator", Play.More(Play.Walk(3.75f)));
    }

    [Fact]
    public void TheDeadCashierFacesAcrossThePlayersView()
    {
        // Mouse X is held for 0.5 s and then zeroed, so the player's yaw is steady when the
        // cashier's angles are read.
        Play.Run(4, "axis \"Mouse X\" 1; wait 0.5; axis \"Mouse X\" 0; wait 0.1");
        var angles = Play.Find("Dead Cashier").transform.eulerAngles;
        Assert.Equal(Play.Find("Player").transform.eulerAngles.y + 90, angles.y, 1);
        Assert.Equal(322.5f, angles.z, 1);
    }

    [Fact]
    public void TheLastOpeningDoorOpensWithItsSoundAndAScream()
    {
        // Only the two papers are read; 2 s later the last door stands at yaw 260.
        string screen = Play.Run(4, ReadBothPapers + "wait 2");
        Assert.Contains("sound Last Door", screen);
        Assert.Contains("sound Scream", screen);
        Assert.Equal(260, Play.Find("Last Door").transform.eulerAngles.y, 0);
    }
}
