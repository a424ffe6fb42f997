using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void BootLoadsTheMenuBehindTheLoadingScreenAndSwitchesScenes()
    {
        Scenes.Start(0);
        Engine.Play(2 * Engine.FrameTime);
        var loading = GameObject.Find("MainController").transform.GetChild(0).gameObject;
        Assert.True(loading.activeSelf);
        Assert.Equal("Boot", SceneManager.GetActiveScene().name);
        Engine.Play(Engine.FrameTime);
        Assert.False(loading.activeSelf);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Engine.Play(0.5f);

        MainController.Switch("Skyline");
        Engine.Play(0.5f);
        Assert.Equal("Skyline", SceneManager.GetActiveScene().name);
        var bus = GameObject.Find("Bus");
        MainController.Switch("Skyline");
        Engine.Play(0.5f);
        Assert.Same(bus, GameObject.Find("Bus"));
    }
}
