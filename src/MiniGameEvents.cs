using UnityEngine;

/// <summary>
/// Required by MiniGameControl on every mini-game object.
/// </summary>
public class MiniGameEvents : MonoBehaviour
{
}
