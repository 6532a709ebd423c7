using UnityEngine;

/// <summary>
/// Marks the intro level: its presence in the scene is what tells the game it is the intro.
/// </summary>
public class IntroController : MonoBehaviour
{
}
