/*
 * Exercises scene 2, the store, through the Play helpers: axis holds at 2.5 m per second, clicks,
 * held buttons and key presses, followed by checks on printed lines, transforms, components and
 * the saved files DATA_1 to DATA_3. Buy walks from x 0 to a product, carries it to x -2.9,
 * releases it there and walks back, so purchases can be chained in one command string. A few tests
 * switch to scenes 4 and 5 to show the same objects on other days.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Looked up on each use, so it always refers to the player of the current run.
    /// </summary>
    static Transform Player => Play.Find("Player").transform;

    [Fact]
    public void MouseLookTurnsThePlayerAndTiltsTheCameraWithinItsClamp()
    {
        // Both mouse axes are held for 2 s; yaw ends near 108 and camera pitch at 65, one end of
        // the tilt.
        Play.Run(2, "axis \"Mouse X\" 1; axis \"Mouse Y\" -1; wait 2");
        Assert.InRange(Player.eulerAngles.y, 107.9f, 108.1f);
        Assert.InRange(Play.Find("Main Camera").transform.localEulerAngles.x, 64.9f, 65.1f);
        Play.More("axis \"Mouse Y\" 1; wait 3");
        // A local angle of 270 is -90, the other end, reached after 3 s of upward mouse.
        Assert.InRange(Play.Find("Main Camera").transform.localEulerAngles.x, 269.9f, 270.1f);
    }

    [Fact]
    public void WalkingAndSprintingOnTheFloor()
    {
        // The 0.3 s wait lets the player settle; Walk(2.5f) then holds Vertical for 1 s.
        Play.Run(2, "wait 0.3;" + Play.Walk(2.5f));
        Assert.InRange(Player.position.z, -9.6f, -9.4f);
        // With LeftShift held, one second of strafing carries the player to x 3.4–3.5.
        Play.More("hold LeftShift; axis Horizontal 1; wait 1");
        Assert.InRange(Player.position.x, 3.4f, 3.5f);
        Assert.Equal(0.9f, Player.position.y, 2);
    }

    [Fact]
    public void FlashlightTogglesWithFAndSounds()
    {
        Assert.Contains("sound Flashlight Sound", Play.Run(2, "wait 0.1; key F"));
        Assert.True(Play.Find("Flashlight").activeSelf);
        Play.More("key F");
        Assert.False(Play.Find("Flashlight").activeSelf);
    }

    [Fact]
    public void ShoppingListTogglesWithEShowingTheThreeProducts()
    {
        string screen = Play.Run(2, "wait 0.1; key E; wait 0.5");
        Assert.Contains("on Shopping List", screen);
        Assert.Contains("text Item 1: Milk", screen);
        Assert.Contains("text Item 2: Bread", screen);
        Assert.Contains("text Item 3: Water", screen);
        Assert.Contains("off Shopping List", Play.More("key E"));
    }

    [Fact]
    public void DoorsOpenAndCloseOnClickTheLockedOneOnlySoundsTheAutomaticOneSlides()
    {
        Assert.Contains("sound Office Door", Play.Run(2, Play.Strafe(6) + Play.Click + "wait 2"));
        // Once open the door faces -x; a second click half a metre to the left turns it back to
        // +z.
        Assert.True(Play.Find("Office Door").transform.forward.x < -0.99f);
        Play.More(Play.Strafe(-0.5f) + Play.Click + "wait 2");
        Assert.True(Play.Find("Office Door").transform.forward.z > 0.99f);
        // The warehouse door only plays its sound and keeps facing +z.
        Assert.Contains("sound Warehouse Door", Play.More(Play.Strafe(2.5f) + Play.Click + "wait 1"));
        Assert.True(Play.Find("Warehouse Door").transform.forward.z > 0.99f);

        // A new run walks 5.5 m in 2.2 s to open the sliding door, moving the Left Door from -0.5
        // to -1.5 and back after the player walks away.
        Assert.Contains("sound Automatic Door", Play.Run(2, Play.Walk(5.5f) + "wait 1.5"));
        Assert.Equal(-1.5f, Play.Find("Left Door").transform.position.x, 1);
        Play.More(Play.Walk(-3) + "wait 2");
        Assert.Equal(-0.5f, Play.Find("Left Door").transform.position.x, 1);
    }

    [Fact]
    public void ProductsAreCarriedWithLeftButtonDroppedOnReleaseThrownWithRight()
    {
        Play.Run(2, Play.Strafe(1) + "hold Mouse0; wait 1;" + Play.Strafe(1));
        var milk = Play.Find("Milk").transform;
        Assert.Equal(Play.Find("Main Camera").transform, milk.parent);
        // While held, the milk is parented to the camera 0.65 ahead of it.
        Assert.Equal(0.65f, milk.localPosition.z, 2);
        Play.More("release Mouse0; wait 0.5");
        Assert.Equal("Products", milk.parent.name);
        // On release it returns under Products at x 2, where it was carried.
        Assert.Equal(2, milk.position.x, 1);
        // The right button throws the held milk forward, past z -8.
        Play.More("hold Mouse0; wait 0.5; key Mouse1; wait 1");
        Assert.True(milk.position.z > -8);
    }

    [Fact]
    public void CheckoutChargesMarksDoneBagsAndRecordsTheUnlistedProduct()
    {
        string screen = Play.Run(2, Play.Buy(1));
        Assert.Contains("sound Counter", screen);
        Assert.Contains("off Milk", screen);
        Assert.Equal("Purchased", Play.Find("Milk").tag);
        Assert.True(Play.Find("Milk").transform.position.x < -3.1f);
        Assert.Equal("Milk - done", Play.Get<Text>("Item 1").text);
        Assert.Equal(230, Play.Get<PlayerController>("Player").money);
        // Milk is on the list, so no DATA_1 is written; the product at x 4 is not, and buying it
        // writes the line.
        Assert.False(File.Exists(Play.Data("DATA_1")));
        Play.More(Play.Buy(4));
        Assert.Equal("Has bought unprescripted products", File.ReadAllText(Play.Data("DATA_1")).Trim());
    }

    [Fact]
    public void AfterAllThreeTheBagsAreTakenAndTheCarDrivesHome()
    {
        // Strafe(-4) from x 0 reaches the bags; the click takes them, and the walk back and
        // forward ends at the car.
        Play.Run(2, Play.Buy(1) + Play.Buy(2) + Play.Buy(3) + Play.Strafe(-4));
        string screen = Play.More(Play.Click + Play.Strafe(4) + Play.Walk(9) + Play.Click + "wait 2");
        Assert.Contains("sound Shopping Bags", screen);
        Assert.Contains("on Hands", screen);
        Assert.Contains("scene 3", screen);
        // DATA_3 stores the number of products bought, here 3.
        Assert.Equal("3", File.ReadAllText(Play.Data("DATA_3")).Trim());
    }

    [Fact]
    public void TheToiletRunsThePeeSequenceAndRecordsIt()
    {
        // Strafe(11) reaches the toilet; Escape pressed during the sequence opens no pause menu.
        string screen = Play.Run(2, Play.Strafe(11) + Play.Click + "key Escape; wait 10");
        Assert.Contains("sound Pee", screen);
        Assert.DoesNotContain("Pause Menu", screen);
        Assert.Equal("Has used toilet", File.ReadAllText(Play.Data("DATA_2")).Trim());
        Assert.Equal(9.8f, Player.position.x, 1);
        Assert.True(Play.Get<CharacterController>("Player").enabled);

        // On day 4 the same click only prints a speech line and writes nothing.
        Assert.Contains("text Speech: - I'm too scared to pee", Play.Run(4, Play.Strafe(11) + Play.Click + "wait 2"));
        Assert.False(File.Exists(Play.Data("DATA_2")));
    }

    [Fact]
    public void EscapePausesAndResumesAndMainMenuRestartsTheGame()
    {
        Assert.Contains("on Pause Menu", Play.Run(2, "wait 1; key Escape"));
        float paused = Time.time;
        Assert.Contains("off Pause Menu", Play.More("wait 1; key Escape"));
        // Time.time stays within 0.005 over the paused second.
        Assert.Equal(paused, Time.time, 2);
        Assert.Contains("off Pause Menu", Play.More("wait 1; key Escape; wait 1; click InGameUI.ResumeGame"));
        Assert.Equal(1, Time.timeScale);
        // Main Menu loads scene 0, and Play there runs the drive through to scene 2 within 32 s.
        string screen = Play.More("key Escape; click InGameUI.MainMenu; click MainMenu.Play; wait 32");
        Assert.Contains("scene 0", screen);
        Assert.Contains("scene 2", screen);
    }

    [Fact]
    public void DayOneHelpTextHoldsUntilEAndDayThreeStreetLightFlickers()
    {
        Assert.Contains("text Help Text: [E] - Shopping list", Play.Run(2, "wait 1"));
        Play.More("key E; wait 0.5");
        Assert.False(Play.Find("Help Text").activeSelf);
        // Within 1 s of scene 5 the street light turns both off and on.
        string screen = Play.Run(5, "wait 1");
        Assert.Contains("off Street Light", screen);
        Assert.Contains("on Street Light", screen);
    }

    [Fact]
    public void SecurityCameraFollowsThePlayerAndBlinks()
    {
        string screen = Play.Run(2, Play.Strafe(3) + "wait 1.5");
        Assert.Contains("off Red Light", screen);
        Assert.Contains("on Red Light", screen);
        var camera = Play.Find("Security Camera").transform;
        // The camera's forward must lie within 0.01 of the unit direction to the player.
        Assert.True((camera.forward - (Player.position - camera.position).normalized).magnitude < 0.01f);
    }

    [Fact]
    public void TheLampTogglesItsLightEveryFiftyMilliseconds()
    {
        Play.Run(2);
        var light = Play.Get<Light>("Flickering Lamp");
        int toggles = 0;
        // Sixty waits of 0.0167 s cover about 1 s.
        for (int frame = 0; frame < 60; frame++)
        {
            bool was = light.enabled;
            Play.More("wait 0.0167");
            if (light.enabled != was) toggles++;
        }
        // One toggle per 50 ms gives 20 in that second.
        Assert.Equal(20, toggles);
    }

    [Fact]
    public void SavedRunDataIsDeletedWhenTheGameQuits()
    {
        Play.Run(2, Play.Buy(4));
        Assert.True(File.Exists(Play.Data("DATA_1")));
        // Closing the game removes DATA_1 from the data folder.
        Game.Close();
        Assert.False(File.Exists(Play.Data("DATA_1")));
        // A data file written after a plain menu run is removed on close as well.
        Play.Run(0, "wait 0.1", keepData: true);
        File.WriteAllText(Play.Data("DATA_2"), "Has used toilet");
        Game.Close();
        Assert.False(File.Exists(Play.Data("DATA_2")));
    }

    [Fact]
    public void CheckoutSetsABalanceBelowTheCostToAHundred()
    {
        Play.Run(2, "wait 0.1");
        // Money is set below the cost of a product before the purchase.
        Play.Get<PlayerController>("Player").money = 30;
        Play.More(Play.Buy(1));
        Assert.Equal(100, Play.Get<PlayerController>("Player").money);
    }

    [Fact]
    public void BagsAndCarWaitForAllThreeProducts()
    {
        // Only two products are bought, so the bags click and the walk to the car produce neither
        // the bags nor scene 3.
        string screen = Play.Run(2, Play.Buy(1) + Play.Buy(2) + Play.Strafe(-4) + Play.Click + Play.Strafe(4) + Play.Walk(9) + Play.Click + "wait 3");
        Assert.DoesNotContain("Shopping Bags", screen);
        Assert.DoesNotContain("scene 3", screen);
        Assert.False(Play.Find("Hands").activeSelf);
    }
}
