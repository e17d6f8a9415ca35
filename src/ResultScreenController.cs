using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The result screen shown when a level ends.
/// </summary>
public class ResultScreenController : MonoBehaviour
{
    /// <summary>
    /// Loads the level after the active one. Its number is what follows the scene name's first five
    /// characters, as AIPlayer reads it: "Level1" loads "Level2".
    /// </summary>
    public void NextLevel()
    {
        string scene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(scene.Substring(0, 5) + (int.Parse(scene.Substring(5)) + 1));
    }
}
