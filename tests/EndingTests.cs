/*
 * Plays scripted input through the Play helper and checks the logged screen lines and object state
 * after each of the three endings: buying, taking the rifle and taking the knife. The first two
 * tests check their log in two stages, reading the later lines after further waiting.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndingTests
{
    [Fact]
    public void BuyingStartsTheTakeoverThePlayerRisesAndTheGameEnds()
    {
        string screen = Play.Run(5, Play.Buy(1) + "wait 30");
        foreach (var line in new[] { "on Dura", "off Crosshair", "text Speech: - You did the job...", "sound The End", "off Main Light", "on Main Light" })
            Assert.Contains(line, screen);
        Assert.Null(Play.Get<PlayerController>("Player"));
        screen = Play.More("wait 30");
        Assert.Contains("text End Text: The End", screen);
        Assert.Contains("sound Scream", screen);
        Assert.Contains("quit", screen);
        Assert.True(Play.Find("Player").transform.position.y > 3860);
    }

    [Fact]
    public void TakingTheRifleEndsInTheThanksAndQuits()
    {
        string screen = Play.Run(7, Play.Strafe(-1) + Play.Click + "wait 12");
        Assert.Contains("sound Torture", screen);
        Assert.Contains("sound Rifle", screen);
        Assert.Equal(Color.black, Play.Get<Image>("Black Screen").color);
        screen = Play.More("wait 60");
        Assert.Contains("text Thanks: Thank you for playing", screen);
        Assert.Contains("quit", screen);
    }

    [Fact]
    public void TakingTheKnifeLevelsTheCameraShowsTheArmsAndHidesTheKnife()
    {
        // Mouse Y input for half a second tilts the camera away from level first, so the later
        // check shows that taking the knife levels it.
        string lookUp = "axis \"Mouse Y\" 0.05; wait 0.5; axis \"Mouse Y\" 0;";
        string screen = Play.Run(7, lookUp + Play.Strafe(1) + Play.Click + "wait 1.2");
        Assert.InRange(Play.Find("Main Camera").transform.localEulerAngles.x, 359.5f, 360f);
        screen += Play.More("wait 10");
        Assert.Contains("on Knife Arms", screen);
        Assert.Contains("sound Knife", screen);
        Assert.False(Play.Get<MeshRenderer>("Knife").enabled);
    }
}
