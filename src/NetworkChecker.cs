using System.Net.NetworkInformation;

/// <summary>
/// Like Unity's Application.internetReachability: true while a network interface other than loopback is up;
/// no server is contacted.
/// </summary>
public class NetworkChecker : Singleton<NetworkChecker>
{
    public bool p_isConnectedToInternet
    {
        get
        {
            try
            {
                return NetworkInterface.GetIsNetworkAvailable();
            }
            catch (NetworkInformationException)
            {
                return false;
            }
        }
    }
}
