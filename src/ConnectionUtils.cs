/*
 * Singleton that reports online whenever Unity's internet reachability is anything but
 * NotReachable.
 */
using UnityEngine;

public class ConnectionUtils
{
    public static readonly ConnectionUtils Instance = new ConnectionUtils();

    public bool IsConnected
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
}
