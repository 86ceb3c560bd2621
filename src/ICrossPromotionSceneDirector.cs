public interface ICrossPromotionSceneDirector
{
}
