using UnityEngine;

/// <summary>
/// Reads the device's connection: iConnectState is 0 without network, 1 with carrier data only,
/// 2 on a local network (wifi or cable).
/// </summary>
public class internetwificonnect : MonoBehaviour
{
    public int iConnectState;

    public void checkForConnection()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                iConnectState = 1;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                iConnectState = 2;
                break;
            default:
                iConnectState = 0;
                break;
        }
    }
}
