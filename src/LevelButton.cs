/*
 * One level button in a stage selector. SetDefaultImages fills sprites the inspector left empty.
 * SetLocked switches between a locked look, with a pressed sprite and no stars, and an unlocked
 * look with all stars off, and SetStars then lights the earned ones. The Button is fetched in
 * Awake, so these methods need Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    /// <summary>
    /// Mirrors the last SetLocked argument and is read through IsLocked.
    /// </summary>
    private bool isLocked;
    private Button button;
#pragma warning disable CS0649 // Field 'LevelButton.title' is never assigned to, and will always have its default value null
    public GameObject title;
#pragma warning restore CS0649 // Field 'LevelButton.title' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.unlockedImage' is never assigned to, and will always have its default value null
    public Sprite unlockedImage;
#pragma warning restore CS0649 // Field 'LevelButton.unlockedImage' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.lockedImage' is never assigned to, and will always have its default value null
    public Sprite lockedImage;
#pragma warning restore CS0649 // Field 'LevelButton.lockedImage' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.lockedPressedImage' is never assigned to, and will always have its default value null
    public Sprite lockedPressedImage;
#pragma warning restore CS0649 // Field 'LevelButton.lockedPressedImage' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.starOn' is never assigned to, and will always have its default value null
    public Sprite starOn;
#pragma warning restore CS0649 // Field 'LevelButton.starOn' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.starOff' is never assigned to, and will always have its default value null
    public Sprite starOff;
#pragma warning restore CS0649 // Field 'LevelButton.starOff' is never assigned to, and will always have its default value null
#pragma warning disable CS0649 // Field 'LevelButton.stars' is never assigned to, and will always have its default value null
    public Image[] stars;
#pragma warning restore CS0649 // Field 'LevelButton.stars' is never assigned to, and will always have its default value null

    void Awake()
    {
        button = GetComponent<Button>();
    }

    public void SetTitle(string title)
    {
    }

    /// <summary>
    /// Sprites set in the inspector keep priority; only fields that are still null take the passed
    /// defaults, so calling this twice keeps the first values.
    /// </summary>
    public void SetDefaultImages(Sprite unlockedImage, Sprite lockedImage, Sprite lockedPressedImage, Sprite starOn, Sprite starOff)
    {
        if (this.unlockedImage == null)
        {
            this.unlockedImage = unlockedImage;
        }

        if (this.lockedImage == null)
        {
            this.lockedImage = lockedImage;
        }

        if (this.lockedPressedImage == null)
        {
            this.lockedPressedImage = lockedPressedImage;
        }

        if (this.starOn == null)
        {
            this.starOn = starOn;
        }

        if (this.starOff == null)
        {
            this.starOff = starOff;
        }
    }

    public void SetLocked(bool isLocked = true)
    {
        this.isLocked = isLocked;
        // Reads the sprite fields directly, so it must follow SetDefaultImages whenever the
        // inspector left sprites empty.
        if (isLocked)
        {
            button.image.sprite = lockedImage;
            // The pressed sprite is set only while locked; unlocking clears the sprite state again.
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = lockedPressedImage;
            button.spriteState = spriteState;
            title.SetActive(false);
            button.interactable = false;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].enabled = false;
            }
        }
        else
        {
            button.interactable = true;
            button.image.sprite = unlockedImage;
            button.spriteState = new SpriteState();
            title.SetActive(true);
            // Every star is reset to off here, which SetStars relies on, since it only ever turns
            // stars on.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].enabled = true;
                stars[i].sprite = starOff;
            }

        }
    }

    public bool IsLocked
    {
        get { return isLocked; }
    }


    public void SetStars(int starNum)
    {
        // A count of zero or less changes nothing, so any stars lit earlier stay on.
        if (starNum <= 0)
        {
            return;
        }

        // Example: with three star images, SetStars(2) lights the first two, and SetStars(5)
        // lights all three and skips the rest.
        for (int i = 0; i < starNum; i++)
        {
            if (i < stars.Length)
            {
                stars[i].sprite = starOn;
            }
        }
    }

    /// <summary>
    /// Only toggles visibility; the sprites chosen by SetLocked or SetStars stay as they were.
    /// </summary>
    public void ShowStar(bool isShow)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = isShow;
        }
    }

    /// <summary>
    /// Returns null if called before Awake.
    /// </summary>
    public Button GetButton()
    {
        return button;
    }
}
