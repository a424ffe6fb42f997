/*
 * Drives the main menu. Panels are the first four children of this object, and the buttons switch
 * between them. The menu also handles sound on and off, level and bus selection, and quitting.
 * Sound state and completed levels are read from GameManager.instance at Start and written back
 * when a button is pressed. Bus browsing shares index between nextBus, previousBus, Update and
 * btnBusSelected: the camera slides toward points[index] and the bus at that index is the one
 * stored. Choosing a level or free mode hands the scene change to MainController.Switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 
public class MainMenuUIController : MonoBehaviour
{
    /// <summary>
    /// Element 0 is shown while sound is on and element 1 while it is off, both here and in Sound.
    /// </summary>
    public Sprite[] SoundImage;
    public GameObject btnSound;
    public GameObject btnAds;
    public Camera MyCamera;
    private bool btnPressed;
    public Transform[] points;
    private int index;
    public GameObject ExitPnl;
 
    private void Start()
    {
        if (GameManager.instance.soundState())
        {
            btnSound.GetComponent<Image>().sprite = SoundImage[0];
            AudioListener.volume = 1;
        }
        else
        {
            btnSound.GetComponent<Image>().sprite = SoundImage[1];
            AudioListener.volume = 0;
        }
 
        // Counts from 1, so with two levels complete, children 11 and 12 of the fourth child are
        // hidden.
        for (int i = 1; i <= GameManager.instance.getLevelComplete(); ++i)
        {
            Debug.Log(GameManager.instance.getLevelComplete());
            transform.GetChild(3).transform.GetChild(10 + i).gameObject.SetActive(false);
        }
 
        // The camera starts at points[0], which matches the initial index of 0.
        MyCamera.transform.position = points[0].position;
    }
 
    private void Update()
    {
        // Lerp with fixedDeltaTime as its fraction closes only part of the x gap each frame, so
        // the camera eases in. btnPressed is never reset, so the easing keeps running after the
        // first press.
        if (btnPressed)
            MyCamera.transform.position = new Vector3(Mathf.Lerp(MyCamera.transform.position.x, points[index].position.x, Time.fixedDeltaTime),
                                                      MyCamera.transform.position.y, MyCamera.transform.position.z);
    }
 
    public void Quit()
    {
        // Calls a static Java method and so works only on Android.
        AndroidJavaClass obj = new AndroidJavaClass("com.unity.www.MainActivity");
        obj.CallStatic("exit");
    }
 
    public void Play()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(true);
    }
 
    public void btnCareerMode()
    {
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
    }
 
    public void btnFreeMode()
    {
        MainController.Switch("freeMode");
    }
 
    public void btnShowAds()
    {
        btnAds.gameObject.SetActive(false);
    }
 
    public void levelSelection(int i)
    {
        // The level is stored before the switch so the loaded scene can read it.
        GameManager.instance.selectedLevel(i);
        transform.GetChild(0).gameObject.SetActive(false);
        MainController.Switch("Skyline");
    }
 
    public void btnBack()
    {
        // Hides whichever of children 1 to 3 are active and shows child 0 again; child 0 is
        // re-activated on each pass.
        for (int i = 1; i < 4; ++i)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
 
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
 
    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }
 
    public void Sound()
    {
        if (GameManager.instance.soundState())
        {
            btnSound.GetComponent<Image>().sprite = SoundImage[1];
            AudioListener.volume = 0;
            GameManager.instance.SoundDisable();
        }
        else
        {
            btnSound.GetComponent<Image>().sprite = SoundImage[0];
            AudioListener.volume = 1;
            GameManager.instance.SoundEnable();
        }
    }
 
    public void btnBusSelected()
    {
        GameManager.instance.selectBus(index);
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(true);
    }
 
    public void nextBus()
    {
        // index cycles through 0, 1 and 2, so points needs at least three entries; next from 2
        // wraps to 0.
        if (index < 2)
        {
            ++index;
        }
        else
        {
            index = 0;
        }
 
        btnPressed = true;
    }
 
    public void previousBus()
    {
        // Previous from 0 wraps to 2.
        if (index > 0)
        {
            --index;
        }
        else
        {
            index = 2;
        }
 
        btnPressed = true;
    }
 
    public void yes()
    {
        Quit();
    }
 
    public void No()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        ExitPnl.SetActive(false);
    }
}
