using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LightFlickerTests
{
    [Fact]
    public void Job27_TheFlickerTogglesItsLightEveryFiftyMilliseconds()
    {
        Light light = null;
        Host.Scenes.Clear();
        Host.Scenes.Add(() =>
        {
            var lamp = new GameObject("Lamp");
            light = lamp.AddComponent<Light>();
            lamp.AddComponent<WFX_LightFlicker>();
        });
        Host.Boot(0);
        int toggles = 0;
        bool was = light.enabled;
        for (int frame = 0; frame < 60; frame++)
        {
            Host.Frame();
            if (light.enabled != was) toggles++;
            was = light.enabled;
        }
        Assert.Equal(20, toggles);
    }
}
