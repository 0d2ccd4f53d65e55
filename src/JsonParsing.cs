using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads the ads settings when the menu scene starts. A switch set to "1" shows that interstitial
/// (AM is AdMob, SA is Unity Ads); a missing key leaves it null, which shows none.
/// </summary>
public class JsonParsing : MonoBehaviour
{
    public TextAsset AdsJson;

    public static string str_AMinterstitial_onloading;
    public static string str_SAinterstitial_onloading;
    public static string str_AMinterstitial_onselection;
    public static string str_SAinterstitial_onselection;

    void Start()
    {
        JObject ads = JObject.Parse(AdsJson.text);
        str_AMinterstitial_onloading = (string)ads["AMinterstitial_onloading"];
        str_SAinterstitial_onloading = (string)ads["SAinterstitial_onloading"];
        str_AMinterstitial_onselection = (string)ads["AMinterstitial_onselection"];
        str_SAinterstitial_onselection = (string)ads["SAinterstitial_onselection"];
    }
}
