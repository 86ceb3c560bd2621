using System.Collections.Generic;
using UnityEngine;

public interface IArtInfo
{
    int RemoteID { get; }
    string ID { get; }
    bool IsPremium { get; }
    bool IsSandbox { get; }
    Sprite Sprite { get; }
    List<ArtCategory> Categories { get; }
    bool IsSpriteAvailable();
}
