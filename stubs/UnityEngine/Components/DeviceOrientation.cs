// Stand-in for Unity's DeviceOrientation: how the device is held, as Input.deviceOrientation
// reports it (the values the game and the host name, with Unity's numbers).
namespace UnityEngine
{
    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }
}
