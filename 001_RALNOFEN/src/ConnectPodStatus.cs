// The outcome of NativeMethods.TryConnectPod (the status code of the device library's ConnectPod)
public enum ConnectPodStatus
{
    Connected,
    NotFound,
}
