/*
 * Wraps two functions of a native library named WindowsNativeMethods: one reads the system volume
 * as a scalar, and one tries to connect a Pod, returning a status and a COM port name. Both
 * wrappers catch DllNotFoundException and return fixed values instead, so callers get a result
 * even on machines without the library.
 */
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
        try { return GetSystemVolume(VolumeUnit.Scalar); }
        catch (System.DllNotFoundException) { return 1.0f; } // no device library on this machine: the volume counts as at maximum
    }

    public static ConnectPodResult TryConnectPod()
    {
        var outPortNameString = new StringBuilder(256);
        // Starts at 256 and is passed by reference; its value after the call is never read.
        var outPortNameLength = outPortNameString.Capacity;

        try { return new ConnectPodResult((ConnectPodStatus)ConnectPod(outPortNameString, ref outPortNameLength), outPortNameString.ToString()); }
        catch (System.DllNotFoundException) { return new ConnectPodResult(ConnectPodStatus.NotFound, ""); } // no device library: no Pod
    }
}
