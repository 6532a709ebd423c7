using UnityEngine;

/// <summary>
/// Circle shown where a dragged grenade would land, sized to its blast radius. Each grenade type
/// has its own child indicator in ITEM_TYPE order; this object stays active so Instance is always
/// set.
/// </summary>
public class GrenadeIndicator : MonoBehaviour
{
    public static GrenadeIndicator Instance;

    public GameObject[] indicators;
    /// <summary>
    /// The blast radius the indicator sprites show at scale 1.
    /// </summary>
    public float radiusAtScaleOne = 1f;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Keeps its own z, because pos comes from a screen point and carries the camera's depth.
    /// </summary>
    public void Show(Vector3 pos, float radius, ITEM_TYPE type)
    {
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);

        float scale = radius / radiusAtScaleOne;
        transform.localScale = new Vector3(scale, scale, 1f);

        for (int i = 0; i < indicators.Length; i++)
        {
            indicators[i].SetActive(i == (int)type);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < indicators.Length; i++)
        {
            indicators[i].SetActive(false);
        }
    }
}
