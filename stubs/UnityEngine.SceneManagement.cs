// Stand-in for the Unity engine's scene manager; the loads themselves are done by Engine.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

/// <summary>A load takes place at the start of the next frame, its scene names matched without regard to case.</summary>
public static class SceneManager
{
    public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    public static void LoadScene(string sceneName) => Engine.Request(sceneName);
    public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Request(sceneName);
}
