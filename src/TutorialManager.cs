using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's tutorials (BaseTut children, inactive until shown) and shows them by type.
/// Completion is what BaseTut saves: PlayerPrefs "TUT_" plus the type name = 1.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// True when no tutorial of that type is under this manager or it was completed.
    /// </summary>
    public bool IsTutLearnedOrNotExist(TUT_TYPE tutType)
    {
        BaseTut tut = GetTut(tutType);
        return tut == null || tut.CompletedStatus == 1;
    }

    /// <summary>
    /// Points the ButtonTut or FingerButtonTut of that type at button, sets its completion
    /// callback and shows it. A tut already showing is restarted so that it follows the new
    /// button.
    /// </summary>
    public void TutButton(TUT_TYPE tutType, Button button, Action onCompleted = null)
    {
        BaseTut tut = GetTut(tutType);
        if (tut == null)
        {
            return;
        }

        // Disabled before the button changes, so the tut unhooks the old button itself.
        if (tut.gameObject.activeSelf)
        {
            tut.gameObject.SetActive(false);
        }

        ButtonTut buttonTut = tut as ButtonTut;
        if (buttonTut != null)
        {
            buttonTut.button = button;
        }
        FingerButtonTut fingerButtonTut = tut as FingerButtonTut;
        if (fingerButtonTut != null)
        {
            fingerButtonTut.button = button;
        }

        tut.OnCompletedTut = onCompleted;
        // The tut hooks the button and shows itself from its OnEnable.
        tut.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the tutorial of that type with the target it already has. USE_WEAPON and USE_GRENADE
    /// are learned from the player. Does nothing when the tut is missing, completed or already
    /// showing, so it may be called every frame.
    /// </summary>
    public void TutByType(TUT_TYPE tutType, Action onCompleted = null)
    {
        BaseTut tut = GetTut(tutType);
        if (tut == null || tut.CompletedStatus == 1 || tut.gameObject.activeSelf)
        {
            return;
        }

        if (onCompleted != null)
        {
            tut.OnCompletedTut = onCompleted;
        }
        tut.gameObject.SetActive(true);

        if (tutType == TUT_TYPE.USE_WEAPON || tutType == TUT_TYPE.USE_GRENADE)
        {
            tut.ShowTut(Finder.Instance.playerController, onCompleted);
        }
    }

    /// <summary>
    /// Hides every tutorial without marking it completed.
    /// </summary>
    public void KillAllTuts()
    {
        foreach (BaseTut tut in GetComponentsInChildren<BaseTut>(true))
        {
            tut.gameObject.SetActive(false);
        }
    }

    private BaseTut GetTut(TUT_TYPE tutType)
    {
        foreach (BaseTut tut in GetComponentsInChildren<BaseTut>(true))
        {
            if (tut.tutType == tutType)
            {
                return tut;
            }
        }
        return null;
    }
}
