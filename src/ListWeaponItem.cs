/*
 * A list row view: it sets the shown sprite, swaps the background between normal and selected
 * sprites, tints the image white when unlocked or black when locked, and shows a level as an image
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListWeaponItem : AddComponent.ListItemBase
{
	[SerializeField]
	private Sprite normalBackground;
	[SerializeField]
	private Sprite selectedBackground;

	[SerializeField]
	private Image _image = null;
	[SerializeField]
	private Image _background = null;
	[SerializeField]
	private Image _weaponLevel = null;

	private Sprite _sprite = null;

	public Image Image
	{
		get { return _image; }
	}


	public void SetImage(Sprite sprite)
	{
		this._sprite = sprite;
		_image.sprite = sprite;
	}

	public void SetItemSelected(bool isSelected = true)
	{
		_background.sprite = (isSelected) ? selectedBackground : normalBackground;
	}

	public void SetUnlock(bool isUnlock = false)
	{
		_image.color = isUnlock ? Color.white : Color.black;
	}

	public void SetStarLevel(float level)
	{
		// fillAmount runs from 0 to 1, the range the list controllers compute.
		_weaponLevel.fillAmount = level;
	}
}
