/*
 * Spawns floating HUD text for gold and lives from prefabs through SpawnerManager. It places the
 * text at a world position and starts its HUDText animation. When useCommonSettings is on and the
 * prefab does not opt out, this manager's duration, ease, fade and font size are pushed onto the
 * spawned text first. It is a singleton through InstanceManager.
 */
using TMPro;
using UnityEngine;

namespace KnockerGame
{
    public class HUDManager : InstanceManager<HUDManager>
    {
        public GameObject hudGoldPrefab;


        public GameObject hudLivesPrefab;

        //values for common settings purpose
        public float hudDuration;
        public DG.Tweening.Ease easeType;
        public float fadeDuration;

        public float fonSize;

        public void ShowHudGoldText(string text, Vector3 pos)
        {
            ShowText(hudGoldPrefab, text, pos);
        }

        public void ShowHudLivesText(string text, Vector3 pos)
        {
            ShowText(hudLivesPrefab, text, pos);
        }

        void ShowText(GameObject hudTextPrefab, string text, Vector3 position)
        {
            //Instantiate a gameobject
            var temp = SpawnerManager.Instance.Instantiate(hudTextPrefab);

            // The spawned object may arrive inactive, so it is activated before it is positioned
            // and animated.
            if (!temp.gameObject.activeInHierarchy)
            {
                temp.gameObject.SetActive(true);
            }

            temp.gameObject.transform.position = position;

            //Access component
            HUDText hudTextComponent = temp.GetComponent<HUDText>();

            // Settings must be copied before Execute, which reads duration, ease and fade time
            // when it builds the tweens.
            if (useCommonSettings && hudTextComponent.overrideCommonSettings == false)
            {
                hudTextComponent.duration = hudDuration;
                hudTextComponent.easeType = easeType;
                hudTextComponent.fadeOutDuration = fadeDuration;
            }

            hudTextComponent.Execute();

            //Set contents
            TextMeshPro textMeshPro = temp.GetComponent<TextMeshPro>();
            // The text is set in the same frame as Execute, so the new string shows from the first
            // rendered frame.
            textMeshPro.text = text;

            if (useCommonSettings && hudTextComponent.overrideCommonSettings == false)
            {
                // Font size follows the same opt-out rule as the tween settings.
                textMeshPro.fontSize = fonSize;
            }
        }
    }
}
