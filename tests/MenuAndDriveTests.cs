/*
 * Checks the main menu, the saved mouse sensitivity and the scripted scenes 1, 3, 6 and 8 by
 * starting a scene with Play.Run, waiting through its timeline and matching the printed lines.
 * Time adds up within a test, because each More continues the same run, so a later wait counts
 * from where the previous one stopped.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class MenuAndDriveTests
{
    [Fact]
    public void MenuButtonsSwapPanelsPlayAndQuit()
    {
        Play.Run(0, "click MainMenu.Settings");
        Assert.True(Play.Find("Settings").activeSelf && !Play.Find("Main Menu").activeSelf);
        Play.More("click MainMenu.Back");
        Assert.True(!Play.Find("Settings").activeSelf && Play.Find("Main Menu").activeSelf);
        // The 0.1 s wait gives the load its turn, so "scene 1" is printed.
        Assert.Contains("scene 1", Play.More("click MainMenu.Play; wait 0.1"));
        Assert.Contains("quit", Play.Run(0, "click MainMenu.Quit"));
    }

    [Fact]
    public void SensitivityIsShownSavedAndReadByTheNextCamera()
    {
        Assert.Contains("text Sensitivity: 0.5", Play.Run(0, "click MainMenu.Settings; slider 0.5; wait 0.5"));
        // keepData skips the new folder, and the camera in scene 2 is expected to pick up the 0.5
        // set by the slider.
        Play.Run(2, "wait 0.1", keepData: true);
        Assert.Equal(0.5f, Play.Get<CameraController>("Main Camera").mouseSensivity);
    }

    [Fact]
    public void OpeningDriveTurnsBrakesFadesAndLoadsTheStore()
    {
        // After 8 s the car has turned to about 90 degrees; at 16.5 s it faces about 180 with the
        // brake lights on.
        Play.Run(1, "wait 8");
        Assert.InRange(Play.Find("Car").transform.eulerAngles.y, 88, 91);
        Assert.Contains("on Brake Lights", Play.More("wait 8.5"));
        Assert.InRange(Play.Find("Car").transform.eulerAngles.y, 175, 182);
        Assert.True(Play.Get<Light>("Left Brake Light").intensity > 7);
        Assert.Contains("sound Handbrake", Play.More("wait 3"));
        // The store loads within 31.5 s in all.
        Assert.Contains("scene 2", Play.More("wait 12"));
    }

    [Fact]
    public void KidnapCarTalksFadesAndLoadsTheFourthDay()
    {
        Assert.Contains("text Speech: She: It's just a beginning...", Play.Run(3, "wait 18"));
        Assert.True(Play.Get<Image>("Eyes").color.a >= 1);
        // No scene change between 18 and 20 s, but scene 4 arrives by 21 s.
        Assert.DoesNotContain("scene", Play.More("wait 2"));
        Assert.Contains("scene 4", Play.More("wait 1"));
    }

    [Fact]
    public void ThePillCanBeRefusedOnceThenTakenAndLoadsTheStore()
    {
        // The hint shows within 36 s; the first N draws her angry line and removes the dismiss
        // option.
        Assert.Contains("text Pill Hint: To take - [Y], To dismiss - [N]", Play.Run(6, "wait 36"));
        string screen = Play.More("key N; wait 12");
        Assert.Contains("She, 'Asshole! Wrong choice! WRONG!'", screen);
        Assert.Contains("text Pill Hint: To take - [Y], You cannot dismiss it...", screen);
        // A second N prints no speech at all.
        Assert.DoesNotContain("Speech", Play.More("key N; wait 2"));
        Assert.Contains("text Speech: She, 'Good boy...'", Play.More("key Y; wait 40"));
        Assert.True(Play.Get<PostProcessVolume>("Psychedelic").weight > 1);
        Assert.Contains("scene 2", Play.More("wait 5"));
    }

    [Fact]
    public void EndDriveBrakesIntoTheWallCreditsScrollAndTheLinkOpens()
    {
        Assert.Contains("open https://twitter.com", Play.Run(8, "click TextMover.TwitterLink"));
        string screen = Play.More("wait 12");
        Assert.Contains("on Smoke", screen);
        // Twelve seconds in, the smoke shows and game time is slowed to 0.15.
        Assert.Equal(0.15f, Time.timeScale);
        Assert.True(Play.Find("Credits").transform.position.y > 500);
        screen = Play.More("wait 20");
        Assert.Contains("on Broken Wall", screen);
        Assert.Contains("off Wall", screen);
        // The game quits within 97 s of the start.
        Assert.Contains("quit", Play.More("wait 65"));
    }
}
