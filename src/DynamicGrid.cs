/*
 * Each frame, resizes the GridLayoutGroup cells so that col columns and row rows fill this
 * RectTransform. When the screen is narrower than 1920, it also widens the spacing and takes 100
 * units off the width.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(GridLayoutGroup))]
public class DynamicGrid : MonoBehaviour
{
    public int col;
    public int row;


    // Update is called once per frame
    void Update()
    {
        RectTransform thisRect = GetComponent<RectTransform>();
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        var spacing = grid.spacing;
        var reduceW = 0;
        if (Screen.width < 1920)
        {
            // Integer math: a width of 1280 gives 640 / 5 = 128 for both spacings.
            spacing.x = Math.Abs(1920 - Screen.width) / 5;
            spacing.y = spacing.x;
            grid.spacing = spacing;
            reduceW = 100;
        }
        grid.cellSize = new Vector2((thisRect.rect.width - (col - 1) * spacing.x - reduceW) / col,
               (thisRect.rect.height - (row - 1) * spacing.y) / row);

    }
}
