using UnityEngine;

public interface IGameTexture
{
    Texture2D GetShareTexture();
}
