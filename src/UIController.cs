/*
 * Switches between the main menu and the gameplay screen. Start opens the menu. ShowGameplay hides
 * the menu, shows gameplay for the given art, then unlocks gameplay input. CloseGameplay locks
 * input, shows the menu again and refreshes the categories so the current list reloads.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class UIController : MonoBehaviour
{
    [SerializeField][Required] private UIMain uiMain;
    [SerializeField][Required] private UIGameplay uiGameplay;
    [SerializeField][Required]private GameplayInputBlocker inputBlocker;

    private void Start()
    {
        ShowMainMenu();
    }

    public void ShowGameplay(IArtInfo artInfo)
    {
        DisplayGameplay(artInfo);
        inputBlocker.Unlock();
    }

    public void CloseGameplay()
    {
        ShowMainMenu();
        RefreshMainMenu();
    }

    private void ShowMainMenu()
    {
        // Input is locked before the menu appears, so gameplay doesn't respond behind it.
        inputBlocker.Lock();

        uiMain.gameObject.SetActive(true);
        uiGameplay.Hide();
    }

    private void RefreshMainMenu()
    {
        uiMain.RefreshCategories();
    }

    private void DisplayGameplay(IArtInfo artInfo)
    {
        uiMain.gameObject.SetActive(false);
        uiGameplay.Display(artInfo);
    }
}
