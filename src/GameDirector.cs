using System;
using System.Collections.Generic;
using SelbeDor;
using UnityEngine;

/// <summary>
/// Opens and closes a picture: loads its progress, sets up the palette, the picture (ArtTexture in
/// normal mode, SandboxTexture in sandbox mode; only the current one's GameObject is active), grid,
/// camera, input, undo and timelapse, and shows the gameplay UI. Input is off while no picture is open
/// and while a timelapse plays; a timelapse also ends the undo history (an undo would save its half-drawn frame).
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
    /// App-start bookkeeping runs in Awake so that every Start (ExperimentRage reads TotalAppRunTimes)
    /// sees this run counted.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        if (!DeviceData.HasValueInstallTime)
        {
            DeviceData.InstallTime = DateTime.UtcNow;
        }
        DeviceData.AppStartedTime = DateTime.UtcNow;
        DeviceData.TotalAppRunTimes++;
        Onboarding.Milestones.AppStarted.LogEvent();
    }

    private void Start()
    {
        miniSessionReporter.Init();
        CrossPromotionSceneInitializer.Instance.Init(this);
        if (currentArt == null)
        {
            inputController.IsInputEnable = false;
        }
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
