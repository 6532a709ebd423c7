using UnityEngine;

/// <summary>
/// On one star of the victory screen: Play lights the star, Reset shows it empty again.
/// </summary>
public class StarAnimController : MonoBehaviour
{
    // The lit star drawn over the empty one; hidden until Play.
    public GameObject starOn;

    public void Play()
    {
        starOn.SetActive(true);
    }

    public void Reset()
    {
        starOn.SetActive(false);
    }
}
