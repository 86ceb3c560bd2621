using System;
using System.Collections.Generic;
using SelbeDor;
using UnityEngine;

/// <summary>
/// Opens and closes a picture: loads its progress, sets up the palette, the picture (ArtTexture in
/// normal mode, SandboxTexture in sandbox mode; only the current one's GameObject is active), grid,
/// camera, input, undo and timelapse, and shows the gameplay UI. Input is off while no picture is open
/// and while a timelapse plays; a timelapse also ends the undo history (an undo would save its half-drawn frame).
/// It also logs the app's lifecycle events and runs the micro-analytics sending (Analytics.SendQueuedEvents).
/// </summary>
public class GameDirector : MonoBehaviour, ICrossPromotionSceneDirector
{
    public static GameDirector Instance;
    public static GameMode CurrentGameMode;
    public static Action OnArtOpened = () => { };
    public static Action OnArtClosed = () => { };

    [SerializeField] private LocalArtsProgressAccess localArtsProgressAccess;
    [SerializeField] private ArtTexture artTexture;
    [SerializeField] private SandboxTexture sandboxTexture;
    [SerializeField] private ArtTextureVisualizer artTextureVisualizer;
    [SerializeField] private ArtPreviewTransitionControllerUI artPreviewTransitionController;
    [SerializeField] private GridGenerator gridGenerator;
    [SerializeField] private InputController inputController;
    [SerializeField] private UndoController undoController;
    [SerializeField] private Timelapse timelapse;
    [SerializeField] private GridTexture gridTexture;
    [SerializeField] private MiniSessionReporter miniSessionReporter;
    [SerializeField] private UIController uiController;

    private readonly ColorPalette colorPalette = new ColorPalette();
    private IArtInfo currentArt;

    private IGameTexture CurrentTexture
    {
        get { return CurrentGameMode == GameMode.Sandbox ? (IGameTexture)sandboxTexture : artTexture; }
    }

    /// <summary>
    /// Whole days (24 hours) since install.
    /// </summary>
    private static int DaySinceInstall
    {
        get { return (DateTime.UtcNow - DeviceData.InstallTime).Days; }
    }

    /// <summary>
    /// App-start bookkeeping runs in Awake so that every Start (ExperimentRage reads TotalAppRunTimes)
    /// sees this run counted. Retention is logged at the first start of each day since install.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        if (!DeviceData.HasValueInstallTime)
        {
            DeviceData.InstallTime = DateTime.UtcNow;
        }
        DeviceData.AppStartedTime = DateTime.UtcNow;
        DeviceData.SessionStartedTime = DateTime.UtcNow;
        DeviceData.TotalAppRunTimes++;
        Onboarding.Milestones.AppStarted.LogEvent();
        int day = DaySinceInstall;
        if (!DeviceData.HasValueRetentionDay || DeviceData.RetentionDay != day)
        {
            DeviceData.RetentionDay = day;
            PlayerInfo.Retention.LogEvent(day);
        }
        AddEngagement(0);
    }

    private void Start()
    {
        StartCoroutine(Analytics.SendQueuedEvents());
        miniSessionReporter.Init();
        CrossPromotionSceneInitializer.Instance.Init(this);
        inputController.IsInputEnable = false;
    }

    private void OnEnable()
    {
        Timelapse.OnTimelapseStarted += OnTimelapseStarted;
        Timelapse.OnTimelapseEnded += OnTimelapseEnded;
    }

    private void OnDisable()
    {
        Timelapse.OnTimelapseStarted -= OnTimelapseStarted;
        Timelapse.OnTimelapseEnded -= OnTimelapseEnded;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Other.AppFocus.Maximized.LogEvent();
        }
        else
        {
            Other.AppFocus.Minimized.LogEvent();
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            EndSession();
        }
        else
        {
            DeviceData.SessionStartedTime = DateTime.UtcNow;
        }
    }

    private void OnApplicationQuit()
    {
        EndSession();
    }

    /// <summary>
    /// Logs SessionTime once per session (a quit comes after a pause on Android and in the Host).
    /// </summary>
    private static void EndSession()
    {
        if (DeviceData.SessionStartedTime == default(DateTime))
        {
            return;
        }
        int seconds = (int)(DateTime.UtcNow - DeviceData.SessionStartedTime).TotalSeconds;
        DeviceData.SessionStartedTime = default(DateTime);
        AddEngagement(seconds);
        PlayerInfo.SessionTime.LogEvent(seconds);
    }

    /// <summary>
    /// Sums the seconds of sessions that end on the same day since install; the sum is logged as Engagement
    /// once a later day starts or ends a session.
    /// </summary>
    private static void AddEngagement(int seconds)
    {
        int day = DaySinceInstall;
        if (DeviceData.EngagementDay != day && DeviceData.SecondsSpentInDay > 0)
        {
            PlayerInfo.Engagement.LogEvent(DeviceData.EngagementDay, DeviceData.SecondsSpentInDay);
            DeviceData.SecondsSpentInDay = 0;
        }
        DeviceData.EngagementDay = day;
        DeviceData.SecondsSpentInDay += seconds;
    }

    private void OnTimelapseStarted()
    {
        inputController.IsInputEnable = false;
        undoController.Clear();
    }

    private void OnTimelapseEnded(bool isOnInit)
    {
        inputController.IsInputEnable = currentArt != null;
    }

    public void OpenArt(IArtInfo artInfo, GameMode gameMode)
    {
        currentArt = artInfo;
        CurrentGameMode = gameMode;
        bool isSandbox = gameMode == GameMode.Sandbox;
        LocalArtProgess progress = localArtsProgressAccess.GetArt(artInfo.ID, artInfo.Sprite, isSandbox);
        int width = progress.ArtProgress.Width;
        int height = progress.ArtProgress.Height;

        PremiumController.Instance.UnPauseTimer();
        uiController.ShowGameplay(artInfo);
        artTexture.gameObject.SetActive(!isSandbox);
        sandboxTexture.gameObject.SetActive(isSandbox);
        inputController.IsInputEnable = true;
        inputController.SetArtTexture(artTexture);

        if (isSandbox)
        {
            sandboxTexture.Setup(artInfo.ID, progress, colorPalette);
            undoController.Setup(sandboxTexture);
            artPreviewTransitionController.Setup(width, null, gameMode);
            colorPalette.SetSandboxPalette();
        }
        else
        {
            ArtConfig config = new ArtConfig(artInfo.ID);
            artTexture.Setup(artInfo.ID, progress, colorPalette, config);
            undoController.Setup(artTexture);
            artTextureVisualizer.Setup(progress);
            artPreviewTransitionController.Setup(width, artTextureVisualizer.GetMaterials(), gameMode);
            colorPalette.SetPalete(progress.ColorsPaletteList);
            timelapse.Init(config, progress.ArtProgress, progress.IsCompleted);
            PutLastInMyPictures(artInfo.ID);
        }

        gridGenerator.Generate(width, height);
        inputController.OnGridGenerated(width, height);
        gridTexture.OnArtOpened();
        miniSessionReporter.OnPictureOpened(artInfo.ID, gameMode);
        OnArtOpened();

        PlayerPerformance.Picture.Opened.LogEvent(artInfo.ID);
        Onboarding.Milestones.PictureOpened.LogEvent();
    }

    public void CloseArt()
    {
        if (currentArt == null)
        {
            return;
        }

        timelapse.BreakTimeLapse();
        inputController.IsInputEnable = false;
        OnArtClosed();
        artTexture.gameObject.SetActive(false);
        sandboxTexture.gameObject.SetActive(false);
        gridTexture.OnArtClosed();
        miniSessionReporter.OnPictureClosed();
        PremiumController.Instance.PauseTimer();
        uiController.CloseGameplay();

        PlayerPerformance.Picture.Closed.LogEvent(currentArt.ID);
        currentArt = null;
    }

    public void ShareNative()
    {
        Share.ShareNative(CurrentTexture.GetShareTexture());
    }

    public void ShareToFacebook()
    {
        Share.ShareToFacebook(CurrentTexture.GetShareTexture());
    }

    public void ShareToInstagram()
    {
        Share.ShareToInstagram(CurrentTexture.GetShareTexture());
    }

    private static void PutLastInMyPictures(string artID)
    {
        List<string> order = new List<string>(DeviceData.ArtsOrderInMyPictures.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
        order.Remove(artID);
        order.Add(artID);
        DeviceData.ArtsOrderInMyPictures = string.Join(";", order);
    }
}
