/*
 * Gives scripts one place to reach the scene's game-play manager, player, ads and score
 * controllers. Awake registers this object as the instance and caches each reference up front.
 * Every getter also falls back to a FindObjectOfType search whenever its cached value is null, and
 * setters let other code replace a cached reference.
 */
using UnityEngine;

public class Finder : MonoBehaviour
{
    private static Finder _instance;
    public static Finder Instance
    {
        get
        {
            // Before Awake has run, or after the registered object is destroyed (Unity compares
            // destroyed objects equal to null), the scene is searched again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<Finder>();
            }
            return _instance;
        }
    }

    private GamePlayManager _gamePlayManager;
    public GamePlayManager gamePlayerManager
    {
        get
        {
            if (_gamePlayManager == null)
            {
                _gamePlayManager = FindObjectOfType<GamePlayManager>();
            }
            return _gamePlayManager;
        }
        set
        {
            this._gamePlayManager = value;
        }
    }
    private PlayerController _playerController;
    /// <summary>
    /// The cached PlayerController is also the default knock-back origin used by CommonHelper.
    /// </summary>
    public PlayerController playerController
    {
        get
        {
            if (_playerController == null)
            {
                _playerController = FindObjectOfType<PlayerController>();
            }
            return _playerController;
        }
        set
        {
            this._playerController = value;
        }
    }
    private AdsController _adsController;
    public AdsController adsController
    {
        get
        {
            if (_adsController == null)
            {
                _adsController = FindObjectOfType<AdsController>();
            }
            return _adsController;
        }
        set
        {
            this._adsController = value;
        }
    }

    private ScoreController _scoreController;

    public ScoreController scoreController
    {
        get
        {
            if (_scoreController == null)
            {
                _scoreController = FindObjectOfType<ScoreController>();
            }
            return _scoreController;
        }
        set
        {
            _scoreController = value;
        }
    }
    private MoneySystem _moneySystem;
    private void Awake()
    {
        _instance = this;
        // Filling the caches through the setters at load time lets later getter calls skip the
        // scene search.
        gamePlayerManager = FindObjectOfType<GamePlayManager>();
        playerController = FindObjectOfType<PlayerController>();
        adsController = FindObjectOfType<AdsController>();
        scoreController = FindObjectOfType<ScoreController>();
    }
}
