/*
 * Applies game-wide runtime settings held in serialized fields: target frame rate, time scale,
 * background running, log output and multi-touch, plus keeping the screen awake. Awake pushes
 * every field into the engine. Each property setter updates its field and the matching engine
 * setting together, so the two stay equal. Pausing sets the speed to zero and remembers the
 * previous speed so it can be restored on resume.
 */
#region using

using UnityEngine;
using UnityEngine.Serialization;

#endregion


public class GameConfig : MonoSingleton<GameConfig>
{
    private GameInfo gameInfo;

    #region 游戏基础配置

  
    public GameInfo GameInfo
    {
        get
        {
            if (gameInfo == null)
            {
                // Unlike DataManager, this looks on the same GameObject, not on the parent.
                gameInfo = transform.GetComponent<GameInfo>();
            }
            return gameInfo;
        }
        set
        {
            gameInfo = value;
        }
    }


    public GameInfo GetGameInfo()
    {
        return GameInfo;
    }


    /// <summary>
    /// 游戏运行帧率
    /// </summary>
    [SerializeField] private int m_RunningFrames=30;

    public int RuningFrame
    {
        get
        {
            return m_RunningFrames;
        }
        set
        {
            Application.targetFrameRate = m_RunningFrames = value;
        }

    }

    /// <summary>
    /// 游戏运行速度
    /// </summary>
    [SerializeField]
    private float m_GameSpeed = 1;

    public float GameSpeed
    {
        get
        {
            return m_GameSpeed;
        }
        set
        {
            // Negative input clamps to zero, e.g. -2 gives a time scale of 0, which IsGamePased
            // then reports as paused.
            Time.timeScale = m_GameSpeed = value >= 0 ? value : 0;
        }

    }

    /// <summary>
    /// 是否支持后台运行
    /// </summary>
    [SerializeField]
    private bool m_IsRunInBackground=true;

    public bool IsRunInBackground
    {
        get
        {
            return m_IsRunInBackground;
        }
        set
        {
            Application.runInBackground = m_IsRunInBackground = value;
        }

    }


    /// <summary>
    /// 是否在debug环境下
    /// </summary>
    [SerializeField]
    private bool m_IsOnDebug=true;

    public bool IsOnDebug
    {
        get
        {
            return m_IsOnDebug;
        }
        set
        {
            Debug.unityLogger.logEnabled = m_IsOnDebug = value;
        }

    }


    
    /// <summary>
    ///是否开启多点触控
    /// </summary>
    [SerializeField]
    private bool m_isOnMultyTouch;
    public bool OnMultyTouch
    {
        get
        {
            return m_isOnMultyTouch;
        }
        set
        {
            Input.multiTouchEnabled = m_isOnMultyTouch = value;
        }

    }


    #endregion
    /// <summary>
    /// 游戏是否暂停
    /// </summary>
    public bool  IsGamePased
    {
        get
        {
            return m_GameSpeed<=0;
        }
    }
    

    /// <summary>
    /// 游戏重启 加载游戏配置 
    /// </summary>
    protected override void Awake()
    {
        // The flag is static, so only the first instance calls base.Awake and survives scene
        // loads; every instance still reapplies the settings below.
        if (m_IsCloning==false)
        {
            base.Awake();
            DontDestroyOnLoad(this);
            m_IsCloning = true;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Vertical sync is turned off so that the targetFrameRate set next governs the frame rate.
        QualitySettings.vSyncCount =0;
        Application.targetFrameRate = m_RunningFrames;
        Application.runInBackground = m_IsRunInBackground;
        Time.timeScale = m_GameSpeed;
        Debug.unityLogger.logEnabled = m_IsOnDebug;
        Input.multiTouchEnabled = m_isOnMultyTouch;

    }

    /// <summary>
    /// 游戏退出 停止所有协程
    /// </summary>
    private void OnApplicationQuit()
    {
        StopAllCoroutines();
    }

    private float m_GameSpeedBeforePused = 1;
    public void PauseGame()
    {
        // Returning early keeps a second pause from overwriting the saved speed with 0.
        if (IsGamePased==true)
        {
            return;
        }
        // For example, at speed 1.5 the value 1.5 is kept here and ResumeGame restores it.
        m_GameSpeedBeforePused = m_GameSpeed;
        GameSpeed = 0;
    }
    public void ResumeGame()
    {
        if (!IsGamePased)
        {
            return ;
        }
        // If the game was paused by setting GameSpeed to 0 directly, this restores the last speed
        // saved by PauseGame, which starts at 1.
        GameSpeed = m_GameSpeedBeforePused;
    }
    private static bool m_IsCloning=false;
}
