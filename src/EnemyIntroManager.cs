/*
 * Holds inspector entries keyed by stage and level index. Show opens the panel and passes the
 * matching entry to EnemyIntroBehaviour, and HasEnemyIntro reports whether such an entry exists.
 * Intro reads the entry's fields, so Show expects a match, which HasEnemyIntro can check first.
 * The close button deactivates this object and then runs OnCompletedCloseBtn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class EnemyIntro
{
    public int stageIndex;
    public int levelIndex;
    public AnimationClip animClip;
    public TextAsset textAsset;
    public string zombieName;
    public int level;
    public GameObject zombiePrefab;
}
public class EnemyIntroManager : MonoBehaviour
{
    public Button closeBtn;
    public GameObject panel;

    public EnemyIntroBehaviour enemyIntroBehaviour;

    public Action OnCompletedCloseBtn;
    public EnemyIntro[] enemyIntros;



    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // Turns off this whole object, while Hide only turns off panel.
            gameObject.SetActive(false);
            if (OnCompletedCloseBtn == null)
            {
                return;
            }

            OnCompletedCloseBtn();
        });


    }

    public void Show(int stageIndex, int levelIndex)
    {
      
        if (!this.panel.activeSelf)
        {
            this.panel.SetActive(true);
        }
        EnemyIntro validInfo = null;

        // The loop does not stop at a match, so when several entries share a stage and level the
        // last one is used; HasEnemyIntro stops at the first.
        foreach (var item in enemyIntros)
        {
            if (item.levelIndex == levelIndex && item.stageIndex == stageIndex)
            {
                validInfo = item;
            }
        }

        //Prepare UI if is not ready
        if (!this.enemyIntroBehaviour.gameObject.activeSelf)
        {
            this.enemyIntroBehaviour.gameObject.SetActive(true);
        }


        this.enemyIntroBehaviour.Intro(validInfo);
    }

    public bool HasEnemyIntro(int stageIndex, int levelIndex)
    {
        foreach (var item in enemyIntros)
        {
            if (item.stageIndex == stageIndex && item.levelIndex == levelIndex)
            {
                return true;
            }
        }
        return false;
    }

    public void Hide()
    {
        if (panel.activeSelf)
        {
            panel.SetActive(false);
        }
    }

    protected void OnDestroy()
    {
        // Removes every listener on closeBtn, not just the one added in Start.
        closeBtn.onClick.RemoveAllListeners();
    }
}
