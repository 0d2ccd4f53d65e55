/*
 * Runs the main menu of a racing game built on NGUI and Unity Ads. Start restores the saved coins,
 * music volume, mute state and owned riders from PlayerPrefs. The parameterless methods switch
 * panels, pick a rider, mode and lap count, buy riders, and load the "practice" or "Hud" scene.
 * None of them is called inside this class except through Start, Update and the string names
 * passed to Invoke. The chosen mode, laps and rider sit in static fields, so they outlive the
 * scene load. The interstitial flags are compared against "1" before ads are shown on selection or
 * on loading.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public class NguiMainContorller : MonoBehaviour
{
    public GameObject MenuPannel;
    public GameObject MapPannel;
    public GameObject NewsPannel;
    public GameObject HelpPannel;
    public GameObject SettingPannel;
    public GameObject Setting_inner_Audio;
    public GameObject ControlsPannel;
    public GameObject LanguagesPannel;
    public GameObject ConnectPannel;
    public GameObject StorePannel;
    public GameObject HelpPannell;
    public GameObject AudioOnButton;
    public GameObject AudioOffButton;
    public GameObject AudioOnLbl;
    public GameObject AudioOffLbl;

    public GameObject TournmentScreen;

    public GameObject jokieSelection;
    public GameObject HorseSelection;
    public GameObject lapsSelection;

    public UISlider Music;
    public static float MusicVal;

    public GameObject Item01;

    public GameObject[] SeletionMode;
    public UILabel[] SelectedList;

    /// <summary>
    /// Static, so the value survives Application.LoadLevel and other classes can read it after the
    /// menu is gone. KnockOutMode sets 3 and TournmentMode sets 1.
    /// </summary>
    public static int ModeCurrent;
    /// <summary>
    /// Index of the rider chosen for racing. It is 0 after Start and after JokieOne. It is 1–4 only
    /// when the matching "Player1".."Player4" key equals 1 at the moment the rider is picked.
    /// </summary>
    public static int JokieNo;

    /// <summary>
    /// Records the rider last tapped (0–4), whether owned or not, so that BuyOne knows which one to
    /// buy.
    /// </summary>
    int JokieInnerTrigger;
   
    public UILabel CoinsPlayer;

    public GameObject[] spritesLocks;
    public GameObject[] spritesScrits;


    /// <summary>
    /// Scratch copy of the coin total while BuyOne works out the balance after a purchase.
    /// </summary>
    int PurchaseHolder;

    public static int ModeSelected;
    public static int LapsSelected;

    /* MAIN NGUI */

    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.isReady())
            yield return null;

        Advertisement.Show();
    }

    void Start()
    {
        // An object named "admob" must exist in the scene, or GameObject.Find returns null and
        // this call throws before any of the settings below are restored.
        GameObject.Find("admob").SendMessage("RequestInterstitial");
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        PurchaseHolder = 0;
        JokieNo = 0;
        JokieInnerTrigger = 0;


        // Update rewrites this label every frame, so this first write only covers the first frame.
        CoinsPlayer.text = "" + PlayerPrefs.GetInt("TotalCoins"); 

        // Defaults for a first run are full volume (1) and sound enabled (1). They are written
        // before the reads below so those reads never fall back to the PlayerPrefs default of 0.
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetFloat("Music", 1);
        }

        if (!PlayerPrefs.HasKey("MusicStatus"))
        {
            PlayerPrefs.SetInt("MusicStatus", 1);
        }

        // Shows only one of the two toggle buttons and its label, so the visible button always
        // matches the saved mute state.
        if (PlayerPrefs.GetInt("MusicStatus") == 0)
        {
            AudioOff();
            AudioOffButton.SetActive(true);
            AudioOffLbl.SetActive(true);

            AudioOnButton.SetActive(false);
            AudioOnLbl.SetActive(false);
        }
        else
        {
            AudioON();
            AudioOffButton.SetActive(false);
            AudioOffLbl.SetActive(false);

            AudioOnButton.SetActive(true);
            AudioOnLbl.SetActive(true);
        }
        Music.value = PlayerPrefs.GetFloat("Music");
        // Volume and mute are separate settings on the main camera's AudioSource, so the saved
        // slider volume is kept while the sound is muted.
        GameObject.FindGameObjectWithTag("MainCamera").audio.volume = PlayerPrefs.GetFloat("Music");

        // Owned rider N (key "PlayerN" == 1) hides spritesLocks[N-1]. Only riders 1–4 are checked
        // here.
        if (PlayerPrefs.GetInt("Player1") == 1)
        {
            spritesLocks[0].SetActive(false);
        }

        if (PlayerPrefs.GetInt("Player2") == 1)
        {
            spritesLocks[1].SetActive(false);
        }


        if (PlayerPrefs.GetInt("Player3") == 1)
        {
            spritesLocks[2].SetActive(false);
        }


        if (PlayerPrefs.GetInt("Player4") == 1)
        {
            spritesLocks[3].SetActive(false);
        }
    }

    /// <summary>
    /// Runs the loading-time ad flags and then loads the practice scene at once.
    /// </summary>
    void LoadPracticeMode()
    {
        if (JsonParsing.str_AMinterstitial_onloading == "1")
        {
            GameObject.Find("admob").SendMessage("ShowInterstitial");
            GameObject.Find("admob").SendMessage("RequestInterstitial");
        }

        if (JsonParsing.str_SAinterstitial_onloading == "1")
        {
            // The load below destroys this menu and its coroutines, so the wait for the ad runs on
            // an object that is kept.
            GameObject adWaiter = new GameObject("AdWaiter");
            DontDestroyOnLoad(adWaiter);
            adWaiter.AddComponent<AdWaiter>().StartCoroutine(ShowAdWhenReady());
        }

        Application.LoadLevel("practice");
    }

    void LoadGame()
    {
        // Waits one second before loading. If this object is destroyed during that second, the
        // load does not happen.
        Invoke("LoadGameTrue",1);
    }

    void LoadGameTrue()
    {
        if (JsonParsing.str_AMinterstitial_onloading == "1")
        {
            GameObject.Find("admob").SendMessage("ShowInterstitial");
            GameObject.Find("admob").SendMessage("RequestInterstitial");
        }

        if (JsonParsing.str_SAinterstitial_onloading == "1")
        {
            // The load below destroys this menu and its coroutines, so the wait for the ad runs on
            // an object that is kept.
            GameObject adWaiter = new GameObject("AdWaiter");
            DontDestroyOnLoad(adWaiter);
            adWaiter.AddComponent<AdWaiter>().StartCoroutine(ShowAdWhenReady());
        }

        Application.LoadLevel("Hud");
    }

    void KnockOutMode()
    {
        ModeCurrent = 3;
    }

    void TournmentMode()
    {
        ModeCurrent = 1;
    }

    /// <summary>
    /// The selection-time ad flags are checked here. No scene load follows, so the coroutine can
    /// run on this menu itself.
    /// </summary>
    void PlayButton()
    {
        if (JsonParsing.str_AMinterstitial_onselection == "1")
        {
            GameObject.Find("admob").SendMessage("ShowInterstitial");
            GameObject.Find("admob").SendMessage("RequestInterstitial");
        }

        if (JsonParsing.str_SAinterstitial_onselection == "1")
        {
            StartCoroutine(ShowAdWhenReady());
        }

        // Each show method below turns one panel on and the panel it replaces off. Its Rev or Hide
        // partner restores that pair. Nothing checks which panels are open at the time.
        MapPannel.SetActive(true);
        MenuPannel.SetActive(false);
    }

    void PlayButtonRev()
    {
        MapPannel.SetActive(false);
        MenuPannel.SetActive(true);
    }

    void NewsButton()
    {
        NewsPannel.SetActive(true);
        MenuPannel.SetActive(false);
    }

    void NewsButtonRev()
    {
        NewsPannel.SetActive(false);
        MenuPannel.SetActive(true);
    }

    void HelpButton()
    {
        HelpPannel.SetActive(true);
        MenuPannel.SetActive(false);
    }
    void HelpButtonRev()
    {
        HelpPannel.SetActive(false);
        MenuPannel.SetActive(true);
    }

    void SettingButton()
    {
        SettingPannel.SetActive(true);
        MenuPannel.SetActive(false);
    }
    void SettingButtonRev()
    {
        SettingPannel.SetActive(false);
        MenuPannel.SetActive(true);
    }

    void ShowAudioPannel()
    {
        Setting_inner_Audio.SetActive(true);
        SettingPannel.SetActive(false);
    }

    void HideAudioPannel()
    {
        Setting_inner_Audio.SetActive(false);
        SettingPannel.SetActive(true);
    }

    void ShowControlPannel()
    {
        SettingPannel.SetActive(false);
        ControlsPannel.SetActive(true);
    }

    void HideControlPannel()
    {
        SettingPannel.SetActive(true);
        ControlsPannel.SetActive(false);
    }

    void ShowLanguagesPannel()
    {
        SettingPannel.SetActive(false);
        LanguagesPannel.SetActive(true);
    }

    void HideLanguagesPannel()
    {
        SettingPannel.SetActive(true);
        LanguagesPannel.SetActive(false);
    }

    void ShowConnectPannel()
    {
        ConnectPannel.SetActive(true);
        SettingPannel.SetActive(false);
    }

    void HideConnectPannel()
    {
        ConnectPannel.SetActive(false);
        SettingPannel.SetActive(true);
    }

    void ShowHelpPannel()
    {
        HelpPannell.SetActive(true);
        SettingPannel.SetActive(false);
    }

    void HideHelpPannel()
    {
        HelpPannell.SetActive(false);
        SettingPannel.SetActive(true);
    }

    void ShowStorePannel()
    {
        StorePannel.SetActive(true);
        MenuPannel.SetActive(false);
    }

    void HideStorePannel()
    {
        StorePannel.SetActive(false);
        MenuPannel.SetActive(true);
    }
    /// <summary>
    /// Copies the slider into the static MusicVal and PlayerPrefs, then applies it to the camera's
    /// AudioSource straight away, so the volume is saved as it changes.
    /// </summary>
    void MusicSlideVal()
    {
        MusicVal = Music.value;
        PlayerPrefs.SetFloat("Music", MusicVal);
        Debug.Log("" + MusicVal);
        GameObject.FindGameObjectWithTag("MainCamera").audio.volume = MusicVal;
    }

    /// <summary>
    /// Mutes without touching the volume, and saves 0 so that Start turns the sound off again on
    /// the next visit.
    /// </summary>
    void AudioOff()
    {
        GameObject.FindGameObjectWithTag("MainCamera").audio.mute = true;
        PlayerPrefs.SetInt("MusicStatus", 0);
    }
    void AudioON()
    {
        GameObject.FindGameObjectWithTag("MainCamera").audio.mute = false;
        PlayerPrefs.SetInt("MusicStatus", 1);
    }

    void SelectionScreen()
    {
        MapPannel.SetActive(false);
        TournmentScreen.SetActive(true);
    }

    void RevSelectionScreen()
    {
        MapPannel.SetActive(true);
        TournmentScreen.SetActive(false);
    }

    /// <summary>
    /// Shows ads that depend on the selection-time flags, moves from the tournament screen to the
    /// horse selection panel, and schedules WaitJokieSelection half a second later.
    /// </summary>
    void SelectJokie()
    {
        if (JsonParsing.str_AMinterstitial_onselection == "1")
        {
            GameObject.Find("admob").SendMessage("ShowInterstitial");
            GameObject.Find("admob").SendMessage("RequestInterstitial");
        }

        if (JsonParsing.str_SAinterstitial_onselection == "1")
        {
            StartCoroutine(ShowAdWhenReady());
        }

        TournmentScreen.SetActive(false);
        HorseSelection.SetActive(true);

        Debug.Log("b");
        Invoke("WaitJokieSelection", .5f);
    }


    
    void RevSelectJokie()
    {
        TournmentScreen.SetActive(true);
        HorseSelection.SetActive(false);
    }

    /// <summary>
    /// Sends "OnClick" to Item01's UICenterOnClick once now and once more half a second later
    /// through WaitHorseSeletion.
    /// </summary>
    void HorseeSelection()
    {
        jokieSelection.SetActive(false);
        HorseSelection.SetActive(true);

         // The component must be on Item01, or GetComponent returns null and SendMessage throws.
         Item01.GetComponent<UICenterOnClick>().SendMessage("OnClick");

         Debug.Log("a");
         
         Invoke("WaitHorseSeletion", .5f);

    }

    void WaitJokieSelection()
    {
    }

    void WaitHorseSeletion()
    {
        Item01.GetComponent<UICenterOnClick>().SendMessage("OnClick");
    }
    
    void RevHorseeSelection()
    {
        TournmentScreen.SetActive(true);
        HorseSelection.SetActive(false);
    }

    void LapsSelection()
    {
        if (JsonParsing.str_AMinterstitial_onselection == "1")
        {
            GameObject.Find("admob").SendMessage("ShowInterstitial");
            GameObject.Find("admob").SendMessage("RequestInterstitial");
        }

        if (JsonParsing.str_SAinterstitial_onselection == "1")
        {
            StartCoroutine(ShowAdWhenReady());
        }

        HorseSelection.SetActive(false);
        lapsSelection.SetActive(true);
    }

    void RevLapsSelection()
    {
        HorseSelection.SetActive(true);
        lapsSelection.SetActive(false);
    }

    /// <summary>
    /// SelectEasy, SelectMedium and SelectHard each set a default lap count for their mode. They
    /// tint the chosen texture with the highlight color and set the other two back to white, so
    /// exactly one of the three looks selected.
    /// </summary>
    void SelectEasy()
    {
         ModeSelected = 1;
         LapsSelected = 1;   
         SeletionMode[0].GetComponent<UITexture>().color = new Color32(234, 191, 62, 255);
         SeletionMode[1].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
         SeletionMode[2].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
    }

    void SelectMedium()
    {
        ModeSelected = 2;
        LapsSelected = 1;  
        SeletionMode[0].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
        SeletionMode[1].GetComponent<UITexture>().color = new Color32(234, 191, 62, 255);
        SeletionMode[2].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
    }

    void SelectHard()
    {
        ModeSelected = 3;
        LapsSelected = 2;  
        SeletionMode[0].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
        SeletionMode[1].GetComponent<UITexture>().color = new Color32(255, 255, 255, 255);
        SeletionMode[2].GetComponent<UITexture>().color = new Color32(234, 191, 62, 255);
    }


    /// <summary>
    /// Reads the lap count from the label of the current mode's list (index ModeSelected-1). Only
    /// the listed strings change LapsSelected. Any other text, or a ModeSelected outside 1–3, keeps
    /// the previous value. For example, Medium with "04" gives 4, while Medium with "03" keeps the
    /// default of 1 set by SelectMedium.
    /// </summary>
    void LapsSelectionn()
    {
        if (ModeSelected == 1) // Easy
        {
            switch (SelectedList[0].text)
            {
                case "01":
                    LapsSelected = 1;
                    Debug.Log("sadsdsd");
                    break;
                case "03":
                    LapsSelected = 3;
                    Debug.Log("sadsdsd");
                    break;
            }
        }


        else if (ModeSelected == 2) // Medium
        {
            switch (SelectedList[1].text)
            {
                case "01":
                    LapsSelected = 1;
                    break;
                case "02":
                    LapsSelected = 2;
                    break;
                case "04":
                    LapsSelected = 4;
                    break;
            }
        }

        else if (ModeSelected == 3) // Hard
        {
            switch (SelectedList[2].text)
            {
                case "02":
                    LapsSelected = 2;
                    break;
                case "04":
                    LapsSelected = 4;
                    break;
                case "06":
                    LapsSelected = 6;
                    break;
            }
        }
    }

    /// <summary>
    /// Rider 0 needs no ownership check, and it resets the purchase target to 0, which BuyOne
    /// ignores.
    /// </summary>
    void JokieOne()
    {
         JokieNo = 0;
         JokieInnerTrigger = 0;
    }

   /// <summary>
   /// Each of these rider methods records the tapped rider for BuyOne. It changes JokieNo only if
   /// the matching key is already 1, so tapping a locked rider leaves the previous choice in place.
   /// </summary>
   void JokieTwo()
    {
        JokieInnerTrigger = 1;

        if (PlayerPrefs.GetInt("Player1") == 1)
        {
            JokieNo = 1;
        }
    }

    void Jokiethree()
    {
        JokieInnerTrigger = 2;

        if (PlayerPrefs.GetInt("Player2") == 1)
        {
            JokieNo = 2;
        }
    }

    void JokieFour()
    {
        JokieInnerTrigger = 3;

        if (PlayerPrefs.GetInt("Player3") == 1)
        {
            JokieNo = 3;
        }
    }

    void JokieFive()
    {
        JokieInnerTrigger = 4;
        if (PlayerPrefs.GetInt("Player4") == 1)
        {
            JokieNo = 4;
        }
    }
    
    /// <summary>
    /// Buys the rider stored in JokieInnerTrigger. Prices are 1 → 200, 2 → 300, 3 → 400 and 4 → 400
    /// coins. Coins are taken only when the "PlayerN" key is 0, which stops a second charge for the
    /// same rider. Example: with 350 coins and trigger 2 (Jokiethree), the key "Player2" is 0, so
    /// 50 coins are saved, spritesLocks[1] is hidden and the rider is marked owned. The same
    /// purchase with 250 coins does nothing.
    /// </summary>
    void BuyOne()
    {
        switch (JokieInnerTrigger)
        {
            case 1:

                // The balance check runs before the ownership check. An owned rider is therefore
                // re-marked only when the player has at least the price, and no coins are taken in
                // that case.
                if (PlayerPrefs.GetInt("TotalCoins") >= 200)
                {
                    PurchaseHolder = PlayerPrefs.GetInt("TotalCoins");

                    if (PlayerPrefs.GetInt("Player1") == 0)
                    {
                        PurchaseHolder = PurchaseHolder - 200;
                        PlayerPrefs.SetInt("TotalCoins", (int)PurchaseHolder);
                        spritesLocks[0].SetActive(false);
                    }
                    // This happens for any call that passes the coin check, so a rider can be
                    // marked owned without this branch hiding its lock.
                    PlayerPrefs.SetInt("Player1", 1);

                    Debug.Log("TotalCoins :" + PlayerPrefs.GetInt("TotalCoins"));
                }
                break;

            case 2:

                if (PlayerPrefs.GetInt("TotalCoins") >= 300)
                {
                    PurchaseHolder = PlayerPrefs.GetInt("TotalCoins");

                    if (PlayerPrefs.GetInt("Player2") == 0)
                    {
                        PurchaseHolder = PurchaseHolder - 300;
                        PlayerPrefs.SetInt("TotalCoins", (int)PurchaseHolder);
                    }
                    
                        spritesLocks[1].SetActive(false);
                        PlayerPrefs.SetInt("Player2", 1);
                  
                }
                break;

            case 3:

                if (PlayerPrefs.GetInt("TotalCoins") >= 400)
                {
                    PurchaseHolder = PlayerPrefs.GetInt("TotalCoins");
                    if (PlayerPrefs.GetInt("Player3") == 0)
                    {
                        PurchaseHolder = PurchaseHolder - 400;
                        PlayerPrefs.SetInt("TotalCoins", (int)PurchaseHolder);
                    }
                    spritesLocks[2].SetActive(false);
                    PlayerPrefs.SetInt("Player3", 1);
                }
                break;

            case 4:

                if (PlayerPrefs.GetInt("TotalCoins") >= 400)
                {
                    PurchaseHolder = PlayerPrefs.GetInt("TotalCoins");
                    if (PlayerPrefs.GetInt("Player4") == 0)
                    {
                        PurchaseHolder = PurchaseHolder - 400;
                        PlayerPrefs.SetInt("TotalCoins", (int)PurchaseHolder);
                    }
                    spritesLocks[3].SetActive(false);
                    PlayerPrefs.SetInt("Player4", 1);
                }

                break;

            // Case 5 uses the key "Player5" and spritesLocks[4], so the lock array must have five
            // entries if this case runs.
            case 5:

                if (PlayerPrefs.GetInt("TotalCoins") >= 500)
                {
                    PurchaseHolder = PlayerPrefs.GetInt("TotalCoins");
                    if (PlayerPrefs.GetInt("Player5") == 0)
                    {
                        PurchaseHolder = PurchaseHolder - 500;
                        PlayerPrefs.SetInt("TotalCoins", (int)PurchaseHolder);
                    }
                    spritesLocks[4].SetActive(false);
                    PlayerPrefs.SetInt("Player5", 1);
                }

                break;
        }
    }

    /// <summary>
    /// Reads the coin total back from PlayerPrefs every frame, so a purchase in BuyOne shows up on
    /// the label by the next frame.
    /// </summary>
    void Update()
    {
        CoinsPlayer.text = "" + PlayerPrefs.GetInt("TotalCoins"); 
    }

    /* END MAIN NGUI */

}
