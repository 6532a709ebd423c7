/*
 * Shows a scrolling list of quests and shows a gold reward when one is picked. Start fills a fixed
 * in-memory list of seven quests and builds the list view. The view calls back once per item to
 * bind a quest, and again when an item is selected. Selecting an item spawns a floating "+N gold"
 * text at the centre of the screen, removes that quest and rebuilds the whole list from the
 * shorter collection.
 */
using System.Collections.Generic;
using AddComponent;
using UnityEngine;

public partial class QuestMenu : Menu<QuestMenu>
{
    public TopBarMenu topBarMenu;

    [SerializeField] private List _list;
    [SerializeField] private ListItemBase _listItem;

    public GameObject scoreTextRewardPrefab;

    private List<BaseQuestInfo> questList;

    public Vector3 marginPositionTextScore = new Vector3(0, 0, 0);

    void Start()
    {
        topBarMenu.BtnLeftAction = OnBackPressed;

        questList = new List<BaseQuestInfo>();
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 100, 20, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 200, 20, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 500, 6, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 350, 1, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 1000, 9, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 2000, 12, 20));
        questList.Add(new BaseQuestInfo("Tieu diet 20 zombie", 3000, 18, 20));
        ShowList();
    }

    public static void Show()
    {
        Open();
        OneTracker.Instance.TriggerEvent(FireBaseEvent.EVENT_OPEN_QUEST);
    }

    public static void Hide()
    {
        Close();
    }

    /// <summary>
    /// The index is taken modulo the quest count, so an index past the end wraps around: index 8
    /// with 7 quests binds quest 1.
    /// </summary>
    void HandleOnItemLoadedHandler(ListItemBase item)
    {
        ListQuestItem listQuestItem = (ListQuestItem)item;
        listQuestItem.SetQuest(questList[item.Index % (questList.Count)]);
    }

    void HandleOnItemSelectedHandler(ListItemBase item)
    {
        // This is the screen centre in pixels, using integer division, with a z of 10. A 1080x1920
        // screen gives (540, 960, 10).
        Vector3 spawnTextPosition = new Vector3(Screen.width / 2, Screen.height / 2, 10f);
        SpawnScoreRewardText(spawnTextPosition, "+" + questList[item.Index % (questList.Count)].gold + " gold");
        // Removal uses the same wrapped index as the reward text, so the quest that was paid out
        // is the one removed, and the rebuild then renumbers the rest.
        questList.RemoveAt(item.Index % (questList.Count));
        ShowList();
    }

    public void ShowList()
    {
        // The null check covers calls made before Start has built the list. The callbacks are then
        // reassigned, the old items are destroyed and Count new ones are created.
        if (questList == null)
            return;
        _list.onItemLoaded = HandleOnItemLoadedHandler;
        _list.onItemSelected = HandleOnItemSelectedHandler;
        _list.Destroy();
        _list.Create(questList.Count, _listItem);
        _list.gameObject.SetActive(true);
    }

    public List<BaseQuestInfo> QuestList
    {
        get { return questList; }
        set { questList = value; }
    }

    private void SpawnScoreRewardText(Vector3 position, string text)
    {
        var scoreText = Instantiate(scoreTextRewardPrefab);
        scoreText.transform.SetParent(this.gameObject.transform);
        // Only x and y of the margin are added, so z keeps the value the caller passed in.
        position.x += marginPositionTextScore.x; position.y += marginPositionTextScore.y;
        scoreText.transform.position = position;
        scoreText.GetComponent<RewardScoreFloatUI>().SetText(text);
    }
}
