using System;
using UnityEngine;

public class GameDirector : MonoBehaviour
{
    public static GameDirector Instance;
    public static GameMode CurrentGameMode;
    public static Action OnArtOpened = () => { };
    public static Action OnArtClosed = () => { };

    private void Awake()
    {
        Instance = this;
    }

    public void CloseArt()
    {
    }
}
