/*
 * Checks the boot and menu scenes: each test resets the world with Scenes.Start(0), plays frames
 * until the menu script has started, then calls its button methods and reads panel activity, the
 * camera, the sound sprite, AudioListener.volume and GameManager's saved state. Printed swaps
 * Console.Out for a StringWriter around one call, catching the lines the engine prints for Android
 * and URL calls. Menu's children are read by index: 0 MainPanel, 1 ModePanel, 2 BusPanel, 3
 * LevelPanel.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    static MainMenuUIController Menu()
    {
        // Half a second lets Boot load, hand over to MainScene and run the menu's Start.
        Engine.Play(0.5f);
        return GameObject.Find("Menu").GetComponent<MainMenuUIController>();
    }

    static string Printed(Action press)
    {
        var was = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        press();
        Console.SetOut(was);
        return printed.ToString();
    }

    [Fact]
    public void BootLoadsTheMenuBehindTheLoadingScreenAndSwitchesScenes()
    {
        Scenes.Start(0);
        // Two frames, since the loop stops at t = 0.04: the first builds Boot and the loading
        // screen is still shown; the third brings MainScene and hides it.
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
        // Switching to the scene already loaded keeps the same Bus object, so no reload happens.
        MainController.Switch("Skyline");
        Engine.Play(0.5f);
        Assert.Same(bus, GameObject.Find("Bus"));

        MainController.Switch("MainScene");
        // Only three frames on the menu before the next switch.
        Engine.Play(3 * Engine.FrameTime);
        MainController.Switch("freeMode");
        Engine.Play(0.5f);
        Assert.Equal("freeMode", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuStartShowsTheSavedSoundAndUnlocksCompletedLevels()
    {
        Scenes.Start(0);
        GameManager.instance.SoundDisable();
        // Prefs are set before any frame runs, so the menu's Start reads them.
        GameManager.instance.setCompleteLevel(2);
        var menu = Menu();
        Assert.Same(menu.SoundImage[1], menu.btnSound.GetComponent<Image>().sprite);
        Assert.Equal(0, AudioListener.volume);
        var levelPanel = menu.transform.GetChild(3);
        for (int i = 0; i < levelPanel.childCount; i++)
            Assert.Equal(i != 11 && i != 12, levelPanel.GetChild(i).gameObject.activeSelf);
        // The camera starts at point 0, x = 10.
        Assert.Equal(menu.points[0].position.x, menu.MyCamera.transform.position.x);
    }

    [Fact]
    public void SoundFlipsSpriteVolumeAndSavedState()
    {
        Scenes.Start(0);
        var menu = Menu();
        menu.Sound();
        Assert.Same(menu.SoundImage[1], menu.btnSound.GetComponent<Image>().sprite);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(GameManager.instance.soundState());
        menu.Sound();
        Assert.Same(menu.SoundImage[0], menu.btnSound.GetComponent<Image>().sprite);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(GameManager.instance.soundState());
    }

    [Fact]
    public void PanelButtonsShowAndHideTheirPanels()
    {
        Scenes.Start(0);
        var menu = Menu();
        Func<int, bool> shown = i => menu.transform.GetChild(i).gameObject.activeSelf;
        menu.Play();
        Assert.False(shown(0));
        Assert.True(shown(3));
        menu.btnBack();
        Assert.Equal(new[] { true, false, false, false }, new[] { shown(0), shown(1), shown(2), shown(3) });
        menu.transform.GetChild(1).gameObject.SetActive(true);
        menu.btnCareerMode();
        Assert.False(shown(1));
        Assert.True(shown(2));
        menu.ExitPnl.SetActive(true);
        menu.transform.GetChild(0).gameObject.SetActive(false);
        menu.No();
        Assert.True(shown(0));
        Assert.False(menu.ExitPnl.activeSelf);
        menu.btnShowAds();
        Assert.False(menu.btnAds.activeSelf);
    }

    [Fact]
    public void BusChoiceWrapsMovesTheCameraAndIsStored()
    {
        Scenes.Start(0);
        var menu = Menu();
        // From bus 0 back to bus 2: half a second in, the camera is still between x = 11 and 29,
        // and it keeps moving toward x = 30.
        menu.previousBus();
        Engine.Play(0.5f);
        float x = menu.MyCamera.transform.position.x;
        Assert.InRange(x, menu.points[0].position.x + 1, menu.points[2].position.x - 1);
        Engine.Play(0.5f);
        Assert.True(menu.MyCamera.transform.position.x > x);
        menu.btnBusSelected();
        Assert.Equal(2, GameManager.instance.getSelectedBus());
        Assert.False(menu.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(menu.transform.GetChild(3).gameObject.activeSelf);
        // Forward from bus 2 wraps to 0.
        menu.nextBus();
        menu.btnBusSelected();
        Assert.Equal(0, GameManager.instance.getSelectedBus());
    }

    [Fact]
    public void LevelSelectionRunsSkylineAtThatLevel()
    {
        Scenes.Start(0);
        Menu().levelSelection(2);
        Engine.Play(0.5f);
        Assert.Equal("Skyline", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameManager.instance.getSelectedLevel());
        Assert.True(GameObject.Find("Level2"));
    }

    [Fact]
    public void FreeModeRunsFreeMode()
    {
        Scenes.Start(0);
        Menu().btnFreeMode();
        Engine.Play(0.5f);
        Assert.Equal("freeMode", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitAndExitPanelYesAskTheActivityToExit()
    {
        Scenes.Start(0);
        var menu = Menu();
        // The line the AndroidJavaClass stub prints for this call.
        const string exit = "AndroidJavaClass com.unity.www.MainActivity.exit()";
        Assert.Contains(exit, Printed(menu.Quit));
        Assert.Contains(exit, Printed(menu.yes));
    }

    [Fact]
    public void OpenUrlAsksTheEngineToOpenIt()
    {
        Scenes.Start(0);
        var menu = Menu();
        Assert.Contains("Application.OpenURL https://example.com", Printed(() => menu.OpenUrl("https://example.com")));
    }
}
