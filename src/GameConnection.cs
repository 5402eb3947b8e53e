using UnityEngine;

/// <summary>
/// The socket to the game server; offline it does nothing.
/// </summary>
public class GameConnection : MonoBehaviour
{
}
