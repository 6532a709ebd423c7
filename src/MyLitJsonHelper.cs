using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Parses json text assets with LitJson.
/// </summary>
public class MyLitJsonHelper
{
    private static MyLitJsonHelper intance;
    public static MyLitJsonHelper Intance
    {
        get
        {
            if (intance == null)
            {
                intance = new MyLitJsonHelper();
            }
            return intance;
        }
    }

    /// <summary>
    /// The parsed json of the asset, or null when the asset is missing or its text is not json.
    /// </summary>
    public JsonData GetJsonDataFromTextAsset(TextAsset textAsset)
    {
        try
        {
            return JsonMapper.ToObject(textAsset.text);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Cannot read json: " + e.Message);
            return null;
        }
    }
}
