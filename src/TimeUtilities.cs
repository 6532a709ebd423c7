/*
 * Gives the whole seconds since a fixed local reference date, truncated to int and then returned
 * as a float.
 */
using UnityEngine;
using System;
public class TimeUtilities
{
    public static float GetTotalSeconds2017()
    {
        return (int)DateTime.Now.Subtract(new DateTime(2017, 9, 1)).TotalSeconds;
    }
}
