/*
 * Checks at startup whether the user owns the app through the Oculus Platform, quitting on failure
 * and loading the menu scene on success.
 */
using Oculus.Platform;
using UnityEngine;

public class AppEntitlementCheck : MonoBehaviour
{
    private void Awake()
    {
        try
        {
            Oculus.Platform.Core.AsyncInitialize();
            Entitlements.IsUserEntitledToApplication().OnComplete(GetEntitlementCallback);
        } 
        catch (UnityException e)
        {
            UnityEngine.Debug.LogError("Platform failed to initialize due to exception.");
            UnityEngine.Debug.LogException(e);
			UnityEngine.Application.Quit();
        }
    }
    
    /// <summary>
    /// Called when the asynchronous entitlement request finishes; any error in the reply, not just
    /// a refusal, quits the app.
    /// </summary>
    private void GetEntitlementCallback(Message msg)
    {
        if (msg.IsError)
        {
            UnityEngine.Debug.LogError("You are NOT entitled to use this app.");
            UnityEngine.Application.Quit();
        }
        else
        {
            UnityEngine.Debug.Log("You are entitled to use this app.");
			UnityEngine.Application.LoadLevel("scMenu");
        }
    }
}
