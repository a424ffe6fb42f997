/*
 * Keeps one controller alive across scene loads and moves between scenes through a state machine
 * that runs one step per frame. Awake fills a table of handlers, one slot per state, and Update
 * calls the handler for the current state. Switch only records the name of the wanted scene. The
 * Run handler notices that the name differs from the current scene and starts a new cycle: collect
 * garbage, show the first child and start an async load, wait for the load, unload unused assets,
 * collect garbage again, then go back to Run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainController : MonoBehaviour {

    protected void Awake(){

        // The object must survive the scene replacement done by LoadSceneAsync, or the state
        // machine would be destroyed partway through its own load.
        DontDestroyOnLoad (gameObject);
        mainController = this;

        // The array is sized by Count and each slot is filled by state name, so Run and Ready
        // being declared out of flow order does not matter.
        updateDelegate =new UpdateDelegate[(int)eSceneState.Count];
        updateDelegate [(int)eSceneState.Reset] = new UpdateDelegate(this.UpdateResetScene);
        updateDelegate [(int)eSceneState.Preload] = new UpdateDelegate(this.UpdatePreloadSecene);
        updateDelegate [(int)eSceneState.Load] = new UpdateDelegate(this.UpdateLoadScene);
        updateDelegate [(int)eSceneState.Unload] = new UpdateDelegate(this.UpdateUnloadScene);
        updateDelegate [(int)eSceneState.Postload] = new UpdateDelegate(this.UpdatePostloadScene);
        updateDelegate [(int)eSceneState.Ready] = new UpdateDelegate(this.UpdateReadyScene);
        updateDelegate [(int)eSceneState.Run] = new UpdateDelegate(this.UpdateRunScene);

        // currentScene starts null, so the first pass through the states loads this scene at
        // startup.
        nextScene = "MainScene";
        scenState = eSceneState.Reset;
    }
     private delegate void UpdateDelegate();
    public static MainController mainController;
    private UpdateDelegate[] updateDelegate;
    private string currentScene;
    private string nextScene;
    private AsyncOperation resourceUnloadTask;
    private AsyncOperation sceneLoadTask;
    private enum eSceneState
    {
        Reset = 0,
        Preload,
        Load,
        Unload,
        Postload,
        Run,
        Ready,
        Count,
    };
    private eSceneState scenState;

    public static void Switch(string nextScene)
    {

        // Calls are ignored until Awake has set the static reference, and after OnDestroy clears
        // it; asking for the scene already current does nothing.
        if (mainController && (mainController.currentScene != nextScene))
        {

            mainController.nextScene = nextScene;

        }


    }
    protected void OnDestroy()
    {

        if (updateDelegate != null)
        {
            for (int cnt = 0; cnt < (int)eSceneState.Count; ++cnt)
            {
                updateDelegate[cnt] = null;
            }

            if (mainController != null)
            {

                mainController = null;
            }

        }

    }

    protected void Update()
    {
        // A state without a handler, such as after OnDestroy, simply skips the frame.
        if (updateDelegate[(int)scenState] != null)
        {
            updateDelegate[(int)scenState]();
        }
    }

    private void UpdateResetScene()
    {
        System.GC.Collect();

        scenState = eSceneState.Preload;

    }

    private void UpdatePreloadSecene()
    {
        // The first child stays visible from the start of the load until UpdateLoadScene sees the
        // load finish.
        transform.GetChild(0).gameObject.SetActive(true);

        sceneLoadTask = SceneManager.LoadSceneAsync(nextScene);
        // The scene being loaded is current from here, so a Switch during loading is compared
        // against it and a newer request starts another cycle once this one runs.
        currentScene = nextScene;

        scenState = eSceneState.Load;


    }

    private void UpdateLoadScene()
    {
        // The load is polled every frame and the state stays Load until the load is done.
        if (sceneLoadTask.isDone)
        {
            scenState = eSceneState.Unload;
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("loading");

        }

    }


    private void UpdateUnloadScene()
    {
        // The first frame in Unload starts the unload and later frames poll it; clearing the field
        // lets the next cycle start a fresh unload.
        if (resourceUnloadTask == null)
        {

            resourceUnloadTask = Resources.UnloadUnusedAssets();

        }
        else if (resourceUnloadTask.isDone)
        {
            resourceUnloadTask = null;
            scenState = eSceneState.Postload;
        }


    }

    private void UpdatePostloadScene()
    {

      

            scenState = eSceneState.Ready;
        
    }

    private void UpdateReadyScene()
    {
        System.GC.Collect();
      
            scenState = eSceneState.Run;
        
    }

    private void UpdateRunScene()
    {
        if (currentScene != nextScene)
        {
         
            scenState = eSceneState.Reset;
        }

    }
}
