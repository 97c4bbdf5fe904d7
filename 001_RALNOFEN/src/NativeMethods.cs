using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

public struct ConnectPodResult
{
    public readonly ConnectPodStatus status;
    public readonly string comPort;

    public ConnectPodResult(ConnectPodStatus status, string comPort)
    {
        this.status = status;
        this.comPort = comPort;
    }
}

public class NativeMethods : MonoBehaviour
{
    [DllImport("WindowsNativeMethods")]
    extern static float GetSystemVolume(VolumeUnit vUnit);
    [DllImport("WindowsNativeMethods", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    extern static int ConnectPod([MarshalAs(UnmanagedType.LPWStr)] StringBuilder outPortName, ref int outPortNameSize);

    // Use this for initialization
    void Start()
    {
    }

    public enum VolumeUnit { Decibel, Scalar };

    public static float GetVolume()
    {
        return GetSystemVolume(VolumeUnit.Scalar);
    }

    public static ConnectPodResult TryConnectPod()
    {
        var outPortNameString = new StringBuilder(256);
        var outPortNameLength = outPortNameString.Capacity;

        return new ConnectPodResult((ConnectPodStatus)ConnectPod(outPortNameString, ref outPortNameLength), outPortNameString.ToString());
    }
}
