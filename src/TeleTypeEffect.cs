/*
 * Each time the object is enabled, reveals its TextMeshPro text one character per 0.05 seconds of
 * real time, then either stops or pauses and starts over.
 */
using UnityEngine;

using TMPro;
using System.Collections;
public class TeleTypeEffect : MonoBehaviour
{
    TMP_Text m_textMeshPro;
    public bool playOneTime = true;
    public float delayShowText = 1f;

    void Awake()
    {
        m_textMeshPro = GetComponent<TMP_Text>();

        m_textMeshPro.enableWordWrapping = true;

    }


    void OnEnable()
    {
        StartCoroutine(Execute());
    }

    IEnumerator Execute()
    {
        m_textMeshPro.ForceMeshUpdate();

        // The count is taken only once, after a forced mesh update, so text changed while the
        // reveal is running keeps the old length.
        int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        int counter = 0;
        int visibleCount = 0;
        while (true)
        {
            // With 5 characters, the modulo by 6 makes visibleCount run 0 to 5 and then back to 0,
            // which restarts the reveal after the pause when looping.
            visibleCount = counter % (totalVisibleCharacters + 1);
            m_textMeshPro.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

            // Once the last character has been revealed, stop or wait delayShowText seconds and start over.
            if (visibleCount >= totalVisibleCharacters)
            {
                if (playOneTime)
                {
                    yield break;
                }
                yield return new WaitForSecondsRealtime(delayShowText);
            }

            counter += 1;

            yield return new WaitForSecondsRealtime(0.05f);
        }
    }

}
