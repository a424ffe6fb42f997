/*
 * Runs the in-level interface, whose panels are children of this object. Child 0 is hidden on
 * enable and shown nine seconds later by waitForSoldier. Children 1, 2 and 3 are shown on failure,
 * completion and pause. While enabled it listens to EventRelay, and on completion it stores the
 * level as complete. Pause stops time with timeScale 0; resume, Retry and gotoHome set it back to
 * 1. The steering mode chosen in changeController is applied to the controller of the active bus
 * and saved in GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIController : MonoBehaviour
{
    public GameObject[] BusController;
    private RCCCarControllerV2 rc;
    private CameraFade cameraFade;
    public GameObject map;
    protected void OnEnable()
    {
        cameraFade = GetComponent<CameraFade>();

        transform.GetChild(0).gameObject.SetActive(false);
        // Invoke waits in scaled time, so a pause before nine seconds delays waitForSoldier.
        Invoke("waitForSoldier",9f);
        changeController(GameManager.instance.getController());
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled or destroyed interface.
        EventRelay.OnEventAction += HandleEvent;
    }

    protected void OnDisable()
    {

        EventRelay.OnEventAction -= HandleEvent;


    }
    public void NextLevel()
    {
        // For example, from level 3 this stores level 4 and then reloads the scene.
        GameManager.instance.selectedLevel(GameManager.instance.getSelectedLevel() + 1);
        Retry();
    }
    private void HandleEvent(EventRelay.GameState state, MonoBehaviour Sender)
    {
        switch (state)
        {
            case EventRelay.GameState.LeveFailed:
                cameraFade.showPnl();
                deActivePnl(0);
                actvePnl(1);
                map.SetActive(false);
                break;
            case EventRelay.GameState.LevelComplete:
                cameraFade.showPnl();
                map.SetActive(false);
                GameManager.instance.setCompleteLevel(GameManager.instance.getSelectedLevel());
                deActivePnl(0);
                actvePnl(2);
                break;
            default:
                break;
        }
    }

    private void ShowAds()
    {
    }
    public void Retry()
    {
        Time.timeScale = 1;
        tryAgain();
    }

    private void tryAgain()
    {
        // Reloads the active scene directly through SceneManager, bypassing MainController.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    public void gotoHome()
    {
        Time.timeScale = 1;
        goHome();
    }

    private void goHome()
    {
        MainController.Switch("mainScene");
    }
    public void pause()
    {
        map.SetActive(false);
        cameraFade.showPnl();
        deActivePnl(0);
        actvePnl(3);
        ShowAds();
        Time.timeScale = 0;
    }

    public void changeController(int i)
    {
        // The last active bus in the array wins; if none is active, rc keeps its earlier value.
        foreach(GameObject obj in BusController) {
            if (obj.gameObject.activeSelf) { 

              rc = obj.GetComponent<RCCCarControllerV2>();
            }

        }



        // Mode 1 uses neither accelerometer nor wheel, mode 2 uses the accelerometer, and mode 3
        // uses the steering wheel. Any other value changes nothing and is not saved.
        switch (i)
        {
            case 1:
                rc.useAccelerometerForSteer = false;
                rc.steeringWheelControl = false;
                
                GameManager.instance.setController(1);
                break;


            case 2:
                rc.useAccelerometerForSteer = true;
                rc.steeringWheelControl = false;
                GameManager.instance.setController(2);

                break;

            case 3:
                rc.steeringWheelControl = true;
                rc.useAccelerometerForSteer = false;
                GameManager.instance.setController(3);
                break;


            default:
                break;


        }
    }

    public void resume()
    {
        map.SetActive(true);
        cameraFade.hidePnl();
        // timeScale returns to 1 so physics and Invoke timers run again after pause.
        Time.timeScale = 1;
        actvePnl(0);
        deActivePnl(3);
    }

    void Start()
    {
        if (GameManager.instance.soundState())
        {
            AudioListener.volume = 1;

        }
        else
        {
            AudioListener.volume = 0;

        }




    }
    private void actvePnl(int i)
    {
        if (transform.GetChild(i).gameObject != null)
        {

            transform.GetChild(i).gameObject.SetActive(true);

        }


    }
    private void deActivePnl(int i)
    {
        if (transform.GetChild(i).gameObject != null)
        {

            transform.GetChild(i).gameObject.SetActive(false);

        }


    }

    private void waitForSoldier(){
        // Always releases BusController[0] from kinematic, whichever bus is active, and then shows
        // panel 0.
        BusController[0].gameObject.GetComponent<Rigidbody>().isKinematic = false;
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
