/*
 * Sets a sprite's sortingOrder from its screen height so that sprites lower on screen draw in
 * front; non-static objects repeat this every frame.
 */
using UnityEngine;

public class SortingLayerEnemyFixer : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public bool IsUpdateFixing = true;

    private void Start()
    {
        this.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        FixSortingLayer();
    }

    private void OnEnable()
    {
        // Static objects keep the single sort done in Start.
        if(this.gameObject.isStatic)
        {
            IsUpdateFixing = false;
        }
    }

    private void Update()
    {
        if(!IsUpdateFixing)
        {
            return;
        }

        FixSortingLayer();

    }

    private void FixSortingLayer()
    {
        // The cast applies to y before negating, so a bottom edge at screen y 240.7 gives order
        // -240.
        this.spriteRenderer.sortingOrder = (int)Camera.main.WorldToScreenPoint(this.spriteRenderer.bounds.min).y * -1;
    }
}
