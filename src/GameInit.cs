/*
 * A persistent MonoBehaviour singleton that exposes the data, daily quest and background managers
 * assigned in the Inspector. Awake registers the instance, keeps it across scene loads and sets
 * the target frame rate to 60. Start warms up the Android leaderboard manager.
 */
using Common.Utilities;
using Gameplay;
using Publish;
using UnityEngine;

public class GameInit : MonoBehaviour
{
    private const string GAME_INIT_PATH = "Prefabs/GameInitialization";
    
    private static GameInit instance;

    [SerializeField]
    private BinaryDataManager gameDataManager;
    public BinaryDataManager GameDataManager => gameDataManager;
    
    [SerializeField]
    private DailyQuestManager dailyQuestManager;
    public DailyQuestManager DailyQuestManager => dailyQuestManager;
    
    public static GameInit Instance
    {
        get
        {
            // On first access with no instance, the prefab is loaded from Resources and
            // instantiated; Awake on the new object assigns instance as well, and GetComponent
            // then assigns it again.
            if (instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(GAME_INIT_PATH);
                GameObject go = Instantiate(prefab);
                instance = go.GetComponent<GameInit>();
            }

            return instance;
        }
        private set => instance = value;
    }

    [SerializeField]
    private BackgroundManager backgroundManager;
    public BackgroundManager BackgroundManager => backgroundManager;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ApplicationConfig();
    }

    void Start()
    {
        Debug.Log("GameInit SADASDASDASDAS assssssssssssssssssssss");
        Singleton<AndroidGGLeaderboardManager>.Instance.WarmUp();
    }

    private void ApplicationConfig()
    {
        Application.targetFrameRate = 60;
    }
}
