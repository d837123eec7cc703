// Stand-in for the Oculus controller input (OVRInput, OVRPlugin): the host sets which remote is
// connected, its pose and the headset's product name. No controller is connected by default.
using UnityEngine;

public static class OVRInput
{
    [System.Flags]
    public enum Controller { None = 0, LTrackedRemote = 1, RTrackedRemote = 2 }

    public static Controller connected = Controller.None;
    public static Quaternion localRotation = Quaternion.identity;
    public static Vector3 localPosition;

    public static Controller GetConnectedControllers() => connected;

    public static Quaternion GetLocalControllerRotation(Controller controller) => localRotation;

    public static Vector3 GetLocalControllerPosition(Controller controller) => localPosition;
}

public static class OVRPlugin
{
    public static string productName = string.Empty;
}
