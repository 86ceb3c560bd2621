using System;

[Serializable]
public class AdAdapterSettings
{
    public enum AdsType
    {
        Dummy,
        Demo,
        IronSource
    }

    public AdsType adsType;
    public bool showAlways;
}
