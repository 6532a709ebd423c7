using System;
using System.Collections.Generic;

/// <summary>
/// A scene name plus string key/value parameters handed from one scene to the next.
/// </summary>
public class Intent
{
	private String sceneName;
	private Dictionary<String, String> parameters = new Dictionary<string, string>();

	public Intent() { }

	public Intent(String sceneName)
	{
		this.sceneName = sceneName;
	}

	/// <summary>
	/// Gets or sets the name of the scene.
	/// </summary>
	/// <value>The name of the scene.</value>
	public String SceneName
	{
		get
		{
			return sceneName;
		}
		set
		{
			sceneName = value;
		}
	}

	/// <summary>
	/// Puts the extra.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void PutExtra(String key, String value)
	{

		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		// Dictionary.Add throws ArgumentException on a duplicate key, so each key may be put only
		// once.
		parameters.Add(key, value);
	}

	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	public String GetString(String key)
	{

		// A missing key yields an empty string; use HasExtra to tell it apart from an empty value.
		// A null key throws ArgumentNullException.
		if (parameters == null || !parameters.ContainsKey(key))
			return String.Empty;
		return parameters[key];
	}

	/// <summary>
	/// Determines whether this instance has extra the specified key.
	/// </summary>
	/// <returns><c>true</c> if this instance has extra the specified key; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	public bool HasExtra(String key)
	{
		return parameters != null && parameters.ContainsKey(key);
	}

	/// <summary>
	/// Gets the extras.
	/// </summary>
	/// <returns>The extras.</returns>
	public Dictionary<String, String> GetExtras()
	{
		// Returns the live dictionary, not a copy.
		return parameters;
	}
}
