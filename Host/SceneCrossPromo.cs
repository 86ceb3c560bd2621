using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The cross-promotion scene: its initializer and manager, and on the menu a hidden holder with the picked game's button.</summary>
    private static void BuildCrossPromo(BuiltScene s, Transform root)
    {
        GameObject scene = Node("CrossPromotion", root);
        CrossPromotionSceneManager sceneManager = scene.AddComponent<CrossPromotionSceneManager>();
        Set(scene.AddComponent<CrossPromotionSceneInitializer>(), "manager", sceneManager);

        CrossPromotionManager manager = Add<CrossPromotionManager>("CrossPromo", s.UIMain.transform);
        RectTransform holder = Panel("CrossPromoHolder", manager.transform, false);
        Button game = Btn("CrossPromoGame", holder, manager, "OnGameButtonClicked", string.Empty);
        Set(manager, "holder", holder.gameObject);
        Set(manager, "gameNameText", game.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true)[0]);
        Set(sceneManager, "crossPromotionManager", manager);
    }
}
