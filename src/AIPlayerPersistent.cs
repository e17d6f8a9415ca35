using UnityEngine;

/// <summary>
/// On "PlayerAIPersistent", the object that outlives the levels; AIPlayer looks it up.
/// </summary>
public class AIPlayerPersistent : MonoBehaviour
{
}
