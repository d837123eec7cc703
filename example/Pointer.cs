// The start's pointer and buttons: turns typed commands into the events that the controller's
// pointer ray and trigger would send, each followed by one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Pointer
{
    static readonly Dictionary<string, (GameObject target, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();
    static GameObject looked;

    /// <summary>Connects no controller, a Gear VR controller or an Oculus Go controller.</summary>
    public static void Connect(string controller)
    {
        OVRInput.connected = controller == "none" ? OVRInput.Controller.None : OVRInput.Controller.RTrackedRemote;
        OVRPlugin.productName = controller == "go" ? "Oculus Go" : controller == "gearvr" ? "Gear VR" : string.Empty;
    }

    public static void Clear()
    {
        buttons.Clear();
        looked = null;
    }

    public static void Button(string name, GameObject target, Action press) => buttons[name] = (target, press);

    public static void Command(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        GameObject manager = GameObject.Find("PlayManager");
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "look":
                Look(arg);
                break;
            case "down":
                if (manager == null) Engine.Print("nothing there: " + arg);
                else if (Look(arg)) Engine.Run(() => manager.SendMessage("OnPointDown", arg));
                break;
            case "up":
                if (manager == null) Engine.Print("nothing there");
                else Engine.Run(() => manager.SendMessage("OnPointerUp"));
                break;
            case "click":
                if (buttons.TryGetValue(arg, out var button) && Reachable(button.target)) Engine.Run(button.press);
                else Engine.Print("nothing there: " + arg);
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.HasQuit; i++) Engine.Frame();
                return;
            default:
                Engine.Print("unknown command: " + line);
                break;
        }
        Engine.Frame();
    }

    /// <summary>What a ray reaches: shown with its parents, and with its collider on where it has one.</summary>
    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider collider = go.GetComponent<Collider>();
        return collider == null || collider.enabled;
    }

    /// <summary>Moves the pointer and its reticle onto the item with that tag.</summary>
    static bool Look(string tag)
    {
        GameObject target = GameObject.FindGameObjectWithTag(tag);
        if (!Reachable(target))
        {
            Engine.Print("nothing there: " + tag);
            return false;
        }
        if (target == looked) return true;
        GameObject left = looked;
        looked = target;
        GameObject.FindGameObjectWithTag("RETICLE").transform.position = target.transform.position;
        if (left != null) Engine.Run(() => left.SendMessage("OnLookItem", false, SendMessageOptions.DontRequireReceiver));
        Engine.Run(() => target.SendMessage("OnLookItem", true, SendMessageOptions.DontRequireReceiver));
        return true;
    }
}
