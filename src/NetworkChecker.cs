public class NetworkChecker : Singleton<NetworkChecker>
{
    public bool p_isConnectedToInternet { get; private set; }
}
