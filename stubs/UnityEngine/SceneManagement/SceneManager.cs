// Stand-in for the Unity engine: scene loading. No scene content is loaded: the host builds its level.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    private static Scene activeScene;
    private static string pendingScene;

    public static Scene GetActiveScene() => activeScene;

    /// <summary>
    /// Every object of the old scene is destroyed and the active scene takes the name. Asked for
    /// during a frame, the load happens at the frame's end, as in Unity; outside a frame, at once.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        pendingScene = sceneName;
        if (!Engine.inFrame)
        {
            LoadPendingScene();
        }
    }

    internal static void LoadPendingScene()
    {
        if (pendingScene != null)
        {
            Engine.objects.ForEach(gameObject => gameObject.destroyed = true);
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            activeScene = new Scene(pendingScene);
            pendingScene = null;
        }
    }
}
