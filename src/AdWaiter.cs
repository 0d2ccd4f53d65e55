using UnityEngine;

/// <summary>
/// Holds nothing: the menu puts it on an object kept across scene loads and starts
/// ShowAdWhenReady on it, so the wait for the ad outlives the menu.
/// </summary>
public class AdWaiter : MonoBehaviour
{
}
