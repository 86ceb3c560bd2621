/*
 * A ScriptableObject asset holding boolean build switches and ad adapter settings as public
 * fields.
 */
using UnityEngine;

public class BuildSettingsDB : ScriptableObject
{
    public bool AnalyticsDebugMode;
    public bool GtmDummyMode;
    public bool InAppDummyMode;
    public bool CrosspromotionDebugMode;
    public bool DemoExtraContent;    
    public bool OffersDebugMode;
    public bool RemoteConsoleEnabled;

    /// <summary>
    /// The inline initializer means a newly created instance starts with a non-null settings
    /// object.
    /// </summary>
    public AdAdapterSettings AdAdapterSettings = new AdAdapterSettings();
}
