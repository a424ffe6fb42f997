using UnityEngine;
/// <summary>
/// Game state shared by the scenes: sound, completed level and steering controller are saved with
/// PlayerPrefs; the selected level and bus live on the instance, which outlives scene loads.
/// </summary>
public class GameManager
{
    public static readonly GameManager instance = new GameManager();

    private int level = 1;
    private int bus;

    public bool soundState()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    public void SoundEnable()
    {
        PlayerPrefs.SetInt("Sound", 1);
    }

    public void SoundDisable()
    {
        PlayerPrefs.SetInt("Sound", 0);
    }

    public int getLevelComplete()
    {
        return PlayerPrefs.GetInt("LevelComplete", 0);
    }

    /// <summary>
    /// Only the highest completed level is kept, so replaying an earlier level locks nothing again.
    /// </summary>
    public void setCompleteLevel(int i)
    {
        if (i > getLevelComplete())
        {
            PlayerPrefs.SetInt("LevelComplete", i);
        }
    }

    public void selectedLevel(int i)
    {
        level = i;
    }

    public int getSelectedLevel()
    {
        return level;
    }

    public void selectBus(int i)
    {
        bus = i;
    }

    public int getSelectedBus()
    {
        return bus;
    }

    /// <summary>
    /// 1 is button steering, 2 accelerometer, 3 steering wheel.
    /// </summary>
    public int getController()
    {
        return PlayerPrefs.GetInt("Controller", 1);
    }

    public void setController(int i)
    {
        PlayerPrefs.SetInt("Controller", i);
    }
}
