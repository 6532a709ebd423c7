/*
 * Fills an enemy intro card from one EnemyIntro. It plays the entry's clip by name, shows its name
 * and description, sets three bars to the prefab's damage, health and speed divided by the
 * GameConfig maxima, and shows skulls according to the entry's level.
 */
using TMPro;
using UnityEngine;

public class EnemyIntroBehaviour : MonoBehaviour
{
    public Animator animator;
    public TextMeshProUGUI txtDescription;
    public TextMeshProUGUI txtName;
    public GameObject[] skullRow;
    public GameObject damRate;
    public GameObject healthRate;
    public GameObject speedRate;
    public void Intro(EnemyIntro intro)
    {
        animator.Play(intro.animClip.name);

        txtDescription.text = intro.textAsset.text;
        txtName.text = intro.zombieName;
        BaseEnemy baseEnemy = intro.zombiePrefab.GetComponent<BaseEnemy>();
        // Image.fillAmount is kept within 0 to 1, so a stat above its maximum just fills the bar.
        damRate.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount = baseEnemy.damage / GameConfig.Instance.maxZombieDam;
        healthRate.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount = baseEnemy.maxHealth / GameConfig.Instance.maxZombieHealth;
        speedRate.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount = baseEnemy.speed / GameConfig.Instance.maxZombieSpeed;
        // Clamped to 0 to length minus 1, so at least the last skull is hidden; the skulls before
        // that index are shown, the rest hidden.
        var validLevel = Mathf.Min(Mathf.Max(0, intro.level), skullRow.Length - 1);
        for (int i = 0; i < skullRow.Length; i++)
        {
            // With 5 skulls and level 3, skulls 0 to 2 are shown; level 9 is clamped to 4, which
            // shows skulls 0 to 3.
            skullRow[i].SetActive(i < validLevel);
        }
    }
}
