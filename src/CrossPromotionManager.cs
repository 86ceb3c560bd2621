using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Downloads the games list, picks one game weighted by Probability and shows its name with a button to its store page.
/// Shows nothing when cross-promotion is off or the list cannot be loaded.
/// </summary>
public class CrossPromotionManager : MonoBehaviour
{
    [SerializeField] private GameObject holder;
    [SerializeField] private TextMeshProUGUI gameNameText;

    private GamesInfo shownGame;

    public void Init(ICrossPromotionSceneDirector director)
    {
        holder.SetActive(false);

        if (GTMParameters.EnableCrossPromoAds || DBs.BuildSettingsDB.CrosspromotionDebugMode)
        {
            HttpRequest request = gameObject.AddComponent<HttpRequest>();
            request.OnRequestFinished += OnGamesListLoaded;
            request.SendRequest(GTMParameters.CrossPromoURL);
        }
    }

    private void OnGamesListLoaded(HttpRequest request)
    {
        request.OnRequestFinished -= OnGamesListLoaded;
        if (request.p_error != 0)
        {
            Debug.LogWarning("CrossPromo: games list not loaded, error " + request.p_error);
            return;
        }

        List<ObjectWithProbability<GamesInfo>> games = new List<ObjectWithProbability<GamesInfo>>();
        try
        {
            foreach (GamesInfo game in GamesInfo.ParseJsonToGamesInfo(request.p_stringData))
            {
                if (game.Probability > 0)
                {
                    games.Add(new ObjectWithProbability<GamesInfo>(game, game.Probability));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("CrossPromo: games list not readable: " + e.Message);
        }

        if (games.Count > 0)
        {
            shownGame = games.RandomWithProbability();
            gameNameText.text = shownGame.GameName;
            holder.SetActive(true);
        }
    }

    public void OnGameButtonClicked()
    {
        Application.OpenURL(PlatformRecognition.IsAppleDevice
            ? "https://apps.apple.com/app/id" + shownGame.GameID
            : "https://play.google.com/store/apps/details?id=" + shownGame.GameID);
    }
}
