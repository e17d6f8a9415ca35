using UnityEngine;

/// <summary>
/// One trigger cell of AIPlayer's collider grid. Its index in the grid is the number in its name
/// ("gridOBJ" + index).
/// </summary>
public class GridObjectController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        FindObjectOfType<AIPlayer>().detectionArray[CellIndex()] = other.gameObject;
        gameObject.tag = other.gameObject.tag;
    }

    private void OnTriggerExit(Collider other)
    {
        FindObjectOfType<AIPlayer>().detectionArray[CellIndex()] = null;
        gameObject.tag = "Untagged";
    }

    private int CellIndex()
    {
        return int.Parse(name.Substring("gridOBJ".Length));
    }
}
