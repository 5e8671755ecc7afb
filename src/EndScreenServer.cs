/*
 * Runs the end screen and shop menu. The shop shows three slots of items priced in gems; buying
 * one deducts gems and adds stock, both kept in CryptoPlayerPrefs. Slot ids 7 to 10 instead start
 * IABAndroid crystal purchases, and gems for those are added only in purchaseSucceededEvent.
 * ShowShop fades the end screen out and chains StartCycle, ShopStartCycle and ShopRefreshCycle to
 * animate the slots; Back reverses them through BackCycle. Gems is shared state: RefreshGems
 * reloads it from storage, Buy and purchaseSucceededEvent change and save it, and BuyFade counts
 * the label toward it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EndScreenServer : MonoBehaviour {

    #region Variablen
    public UILabel LongestTime_TotalMoney;
    public UILabel Menu_TotalMoney;


    //Object handling  
    public bool Real = false;

    public string Android_Url;
    public string IOS_Url;

    public int Gems = 0;
    public int MenuNumber = 0;
    //Manager Variables
    public float LongestTime = 0;

    public GameObject AdmobInstant;
    public GoogleAdmobBridge_My GoogleScript;

    //Item Scripts
    public UILabel[] StockLabels;
    //Tweeens
    public AudioClip SwipeSound;
    //Player
    public Animator PlayerAnimator;
    //Object Animations
    public Color ColorNormal;

    //Object Info
    public UIButton[] ButtonScripts;
    public GameObject[] Menu_Buttons;
    
    //Visibility and Check
    //Start Menu

    public TweenAlpha[] ShopStart_AlphaTweens;

    //Object Menu
    public TweenAlpha[] MenuAlphaTweens;
    public TweenScale[] MenuScaleTweens;

    // Pause Screen

    public TweenAlpha Blackbackground_AplhaTween;
    public TweenAlpha BackButton_AplhaTween;

    // End Screen
    public TweenAlpha EndScreenBackground_AplhaTween;
    public TweenAlpha EndScreen_AplhaTween;

    public TweenAlpha ShopButton_AplhaTween;
    public TweenAlpha RankButton_AplhaTween;
    public TweenAlpha ShopWindow_AplhaTween;


    //Object Info
    public TweenScale TressorIcon_ScaleTween;
    public TweenScale TressorLabel_ScaleTween;
    public TweenColor TressorLabel_TweenColor;
    public UILabel TressorLabel_UILabel;


    
    public GameObject More;

    public Color Green;

    public TweenScale[] Slot_TweenScales;
    public TweenScale[] SlotName_TweenScales;
    public TweenScale[] SlotPrice_TweenScales;
    public Vector3 TressorLabelBig_Vector3;

    public UILabel[] SlotName_UILabels;
    public UILabel[] SlotPrices_UILabels;
    public UISprite[] SlotCrystalSprites_UISprites;
    public Transform[] SlotPivots;

    public string[] Names;
    public int[] Prices;

    //ID is increased by 3
    public int[] Slots = new int[3];

    //Screen Manger Objects
    public GameObject[] Slot1Objects;
    public GameObject[] Slot2Objects;
    public GameObject[] Slot3Objects;

    public int PageNummer;

    public PlayerRun PLayerScript;

    public GameObject RankButton_Object;

    public bool ShopIsShowing = false;

    public int[] ItemStock;

    public AudioSource CamSource;

    public AudioClip BuySound;
    public AudioClip BuyFailSound;
    public AudioClip GameStartSound;

    /// <summary>
    /// Set only by billingSupportedEvent. Until that event arrives it stays false and Buy starts no
    /// store purchase.
    /// </summary>
    bool CanBuyAndroid;

    TimeSpan t;

    public AudioListener CamListener;

    ReplayOrNot ReplayScript;

    /// <summary>
    /// boughtonce stops PurchaseBlitz from running twice at once; boughtsomething marks a purchase
    /// so the focus, pause and quit handlers replay the flash once.
    /// </summary>
    bool boughtonce;
    bool boughtsomething;

    #endregion
    //--------[ INITIALIZATION ]--------\\

    void Awake ()
    {
        // Creates the ad bridge only when no object tagged Google exists yet. The next line looks
        // it up by that tag, so the AdmobInstant prefab must carry it.
        if (GameObject.FindWithTag("Google") == false)
        { 
            Instantiate(AdmobInstant, Vector3.zero, Quaternion.identity);
        }
        GoogleScript = GameObject.FindGameObjectWithTag("Google").GetComponent<GoogleAdmobBridge_My>();
        GoogleScript.BackgroundAplha_Tween = Blackbackground_AplhaTween;
        GoogleScript.EndScript = this;

        PLayerScript.GoogleScript = GoogleScript;

        string publicKeyBase64 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // The reply to the availability check comes back through billingSupportedEvent, which sets
        // CanBuyAndroid.
        IABAndroid.init (publicKeyBase64);
        IABAndroid.startCheckBillingAvailableRequest ();
    }

	void Start ()
    {
        RefreshGems();
        // The record is stored in seconds. For example 83.456 s becomes 1 min 23 s 456 ms, shown
        // as "01:23:45", since milliseconds divided by 10 gives hundredths.
        t = TimeSpan.FromSeconds(CryptoPlayerPrefs.GetFloat("LongestTime"));

        LongestTime_TotalMoney.text = string.Format("{0:D2}:{1:D2}:{2:00}", t.Minutes, t.Seconds, t.Milliseconds / 10);
        MenuScaleTweens[0].method = UITweener.Method.BounceIn;

        TressorIcon_ScaleTween.method = UITweener.Method.BounceIn;
        TressorLabel_ScaleTween.method = UITweener.Method.BounceIn;
        for (int i = 0; i < Slot_TweenScales.Length; i++)
        {
            Slot_TweenScales[i].method = UITweener.Method.BounceIn;
            SlotName_TweenScales[i].method = UITweener.Method.BounceIn;
            SlotPrice_TweenScales[i].method = UITweener.Method.BounceIn;
            RefreshStock();
        }



    }

    //--------[ PUBLIC ]--------\\
    public void CheckColor()
    {
        // A button turns red when its item's price is strictly above Gems (the >= together with !=
        // Gems), and only for ids 0 to 6. With 100 gems, a price of 150 is red and a price of 100
        // stays normal. ButtonScripts may not have more entries than Slots.
        for(int i = 0; i < ButtonScripts.Length; i++)
        {
            if(Prices[Slots[i]] >= Gems && (Slots[i] >=0 && Slots[i] <= 6) && Prices[Slots[i]] != Gems)
            {
                ButtonScripts[i].hover = Color.red;
                ButtonScripts[i].pressed = Color.red;
                ButtonScripts[i].disabledColor = Color.red;
            }
            else
            {
                ButtonScripts[i].hover = ColorNormal;
                ButtonScripts[i].pressed = ColorNormal;
                ButtonScripts[i].disabledColor = ColorNormal;
            }
        }
    }

    /// <summary>
    /// The start sound plays and the menu buttons lose their input components before the first menu
    /// tween scales out.
    /// </summary>
    public void StartGame()
    {
        PLayerScript.AufFlashenOhneSound();
        //Blackout 
            StartCoroutine(StartGameCycle());
            PLayerScript.StopCoroutine("PlayButton_Cycle");
            PLayerScript.StartGame();
            CamSource.PlayOneShot(GameStartSound);
            DeleteButtons();
            MenuScaleTweens[0].PlayReverse();
        
    }

    public void DisableItems()
    {
        for (int i = 0; i < Slot_TweenScales.Length; i++)
        {
            Slot_TweenScales[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Strips the button, scale and NGUIControlls components so the menu buttons no longer react
    /// once play starts. NGUIControlls is checked first because not every button has one.
    /// </summary>
    public void DeleteButtons()
    {
        for (int i = 0; i < Menu_Buttons.Length; i++)
        {
            if (Menu_Buttons[i].GetComponent<NGUIControlls>() != null)
            {
                Destroy(Menu_Buttons[i].GetComponent<NGUIControlls>());
            }
            Destroy(Menu_Buttons[i].GetComponent<UIButton>());
            Destroy(Menu_Buttons[i].GetComponent<UIButtonScale>());
        }
    }

    //--------[ COROUTINES ]--------\\
    public IEnumerator StartGameCycle ()
    {
        // Removes input from the first menu element's object. The 0.2 s wait at the end has
        // nothing after it.
        if(MenuAlphaTweens[0]!= null)
        {
            Destroy(MenuAlphaTweens[0].gameObject.GetComponent<UIButton>());
            Destroy(MenuAlphaTweens[0].gameObject.GetComponent<UIButtonScale>());
        }
        yield return new WaitForSeconds(0.2f);
    }

    public void RefreshStock()
    {
        // Replaces ItemStock with the stored array. Its indices are item ids, so it needs an entry
        // for every id that Slots can hold.
        ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");
    }

    public void SetStock()
    {
        CryptoPlayerPrefsX.SetIntArray("StockItems", ItemStock);
    }

    public void RefreshGems()
    {
        // DiamantenAll is the stored gem total that Buy and purchaseSucceededEvent also write.
        Gems = CryptoPlayerPrefs.GetInt("DiamantenAll");
        Menu_TotalMoney.text = Gems.ToString();
    }

    public void Refund()
    {
        print("Refunding....");
        // Results arrive through transactionsRestoredEvent or transactionRestoreFailedEvent, whose
        // handlers here have empty bodies.
        IABAndroid.restoreTransactions();
    }

    public void Replay()
    {
        // Turns off this camera's listener and sets isReplay on the ReplayOrNot of the object
        // tagged Replay, then hands over to GoogleScript.ShowAd.
        CamListener.enabled = false;
        ReplayScript = GameObject.FindGameObjectWithTag("Replay").GetComponent<ReplayOrNot>();
        ReplayScript.isReplay = true;
        GoogleScript.ShowAd();


    }

    /// <summary>
    /// Six on/off cycles of 0.2 s each way, about 2.4 s in all, and More ends hidden.
    /// </summary>
    public IEnumerator MoreBlink()
    {
        print("Blinken-----------------------------------");
        int i = 0;
        while (i < 6)
        {
            More.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            More.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            i = i + 1;
        }
    }

    public IEnumerator BackCycle()
    {
        // Runs only for menu 0. Slots reverse from last to first, each with two 0.2 s waits, so
        // three slots take 1.2 s. The later waits add 1.6 s, so ShowMenuItems starts about 2.8 s
        // after Back.
        if (MenuNumber == 0)
        {
            BackButton_AplhaTween.PlayReverse();
            int i = Slot_TweenScales.Length - 1;
            while (i > -1)
            {
                print(i);
                Slot_TweenScales[i].PlayReverse();
                yield return new WaitForSeconds(0.2f);
                SlotName_TweenScales[i].PlayReverse();
                yield return new WaitForSeconds(0.2f);
                SlotPrice_TweenScales[i].PlayReverse();

                i--;
            }
            PLayerScript.ResetItems();

            TressorLabel_ScaleTween.PlayReverse();
            yield return new WaitForSeconds(0.2f);
            TressorIcon_ScaleTween.PlayReverse();
            yield return new WaitForSeconds(0.2f);

            ShopWindow_AplhaTween.PlayReverse();
            EndScreenBackground_AplhaTween.PlayReverse();

            yield return new WaitForSeconds(0.2f);
            MenuAlphaTweens[0].PlayReverse();
            MenuAlphaTweens[1].PlayReverse();

            yield return new WaitForSeconds(1);
            PlayerAnimator.SetBool("IsInMenu", false);

            // Started by name on the player script, so it runs on that object rather than this
            // one.
            PLayerScript.StartCoroutine("ShowMenuItems");
        }
    }

    public IEnumerator StartCycle()
    {
        // Menu 0 puts the player animator into menu mode and fades in the shop elements. Other
        // menus only strip the rank button's input.
        if (MenuNumber == 0)
        {
            PlayerAnimator.SetBool("IsInMenu", true);

            EndScreenBackground_AplhaTween.PlayForward();
            for(int i = 0; i < ShopStart_AlphaTweens.Length; i++)
            {
                ShopStart_AlphaTweens[i].PlayForward();
            }
            EndScreenBackground_AplhaTween.PlayForward();
        }
        else
        {
            Destroy(RankButton_Object.GetComponent<UIButtonScale>());
            Destroy(RankButton_Object.GetComponent<UIButton>());
        }
        yield return new WaitForSeconds(0);
    }
    public void Back()
    {
        // Cleared first so swipes and A/D keys stop paging while the slots animate out.
        ShopIsShowing = false;
        // StopCoroutine with a name stops only runs started by that name, as ShopStartCycle and
        // the swipe methods start them.
        StopCoroutine("ShopRefreshCycle");
        StartCoroutine("BackCycle");
    }

    public void ShowShop()
    {
        // The player script saves first. Then RefreshGems reads the stored total and TressorLabel
        // is set from it, and BuyFade later parses that label as its starting value.
        PLayerScript.SaveStats();
        PLayerScript.RefreshDiamantenTotal();
        StartCoroutine("StartCycle");
        ShopRefreshCycle();

        RefreshGems();

        TressorLabel_UILabel.text = Gems.ToString();

        EndScreen_AplhaTween.PlayReverse();
        ShopButton_AplhaTween.PlayReverse();
        RankButton_AplhaTween.PlayReverse();
        ShopWindow_AplhaTween.PlayForward();
        ShopIsShowing = true;
        // After 1 s the icon pops, 0.2 s later the label pops, and 0.2 s after that the slot
        // refresh starts. The refresh takes about 1.2 s, and the 1.2 s wait means More starts
        // blinking as the last price appears.
        StartCoroutine("ShopStartCycle");

        // ShopRefreshCycle first reads ItemStock about 1.4 s later, so the stock loaded here is in
        // place by then.
        RefreshStock();
    }

    public IEnumerator ShopStartCycle()
    {
        yield return new WaitForSeconds(1);
        TressorIcon_ScaleTween.PlayForward();
        yield return new WaitForSeconds(0.2f);
        TressorLabel_ScaleTween.PlayForward();
        yield return new WaitForSeconds(0.2f);

        StartCoroutine("ShopRefreshCycle");

        yield return new WaitForSeconds(1.2f);

        StartCoroutine("MoreBlink");
    }
    public void Buy(int ButtonNumber)
    {
        // ButtonNumber is the slot index (0 to 2) and i is the item id shown in that slot.
        int i = Slots[ButtonNumber];
        RefreshGems();
        // Crystal packs start a store purchase only once billing is reported available. If Real is
        // false, the test product id is used instead of the real pack ids.
        if(i <= 10 && i >= 7 && CanBuyAndroid)
        {
            if (Real == true)
            {
                if (CanBuyAndroid == true)
                {
                    if(i == 7)
                    {
                        IABAndroid.purchaseProduct("10000_crystals");
                    }
                    if (i == 8)
                    {
                        IABAndroid.purchaseProduct("25000_crystals");
                    }
                    if (i == 9)
                    {
                        IABAndroid.purchaseProduct("50000_crystals");
                    }
                    if (i == 10)
                    {
                        IABAndroid.purchaseProduct("100000_crystals");
                    }
                }
            }
            else
            {
                IABAndroid.purchaseProduct("android.test.purchased");
            }
        }
        RefreshStock();
        AudioClip Sound = BuySound;

        // Crystal packs cost no gems here and keep the buy sound; their gems arrive later in
        // purchaseSucceededEvent.
        if (i <= 10 && i >= 7)
        {

        }
        else if (Gems < Prices[i])
        {
            Sound = BuyFailSound;
        }
        else
        {
            // An example spend with 500 gems and a price of 120: stock for the item rises by one,
            // 380 is saved as DiamantenAll, and BuyFade counts the label from 500 down to 380.
            ItemStock[i] += 1;
            SetStock();
            if (ButtonNumber >= 7 && ButtonNumber <= 10)
            {
                StockLabels[ButtonNumber].text = string.Empty;
            }
            else
            {
                StockLabels[ButtonNumber].text = ItemStock[Slots[ButtonNumber]].ToString();
            }
            Gems = Gems - Prices[i];
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);

            StartCoroutine("BuyFade", false);

            print("Bought: " + Names[i].ToString());
        }
        CamSource.PlayOneShot(Sound);
        CheckColor();
    }

    /// <summary>
    /// Gain false tints the label from green to red for a spend, and Gain true keeps it green for a
    /// purchase. The scale and colour tweens each reverse themselves through their OnFinished
    /// callbacks.
    /// </summary>
    IEnumerator BuyFade(bool Gain)
    {
        PLayerScript.AufFlashenOhneSound();

        RefreshGems();

        PLayerScript.RefreshDiamantenTotal();

        TressorLabel_ScaleTween.from = Vector3.one;
        TressorLabel_ScaleTween.to = TressorLabelBig_Vector3;
        TressorLabel_ScaleTween.duration = 0.5f;
        TressorLabel_ScaleTween.AddOnFinished(new EventDelegate.Callback(TressorLabel_ScaleTween.PlayReverse));
        TressorLabel_ScaleTween.PlayForward();

        TressorLabel_TweenColor.duration = 0.5f;
        if (Gain == false)
        {
            TressorLabel_TweenColor.from = Green;
            TressorLabel_TweenColor.to = Color.red;
        }
        else
        {
            TressorLabel_TweenColor.from = Green;
            TressorLabel_TweenColor.to = Green;
        }
        TressorLabel_TweenColor.AddOnFinished(new EventDelegate.Callback(TressorLabel_TweenColor.PlayReverse));
        TressorLabel_TweenColor.PlayForward();
        

        // The label must hold a plain integer, as ShowShop and earlier BuyFade runs leave it.
        float start = float.Parse(TressorLabel_UILabel.text);
        float end = Gems;
        float length = 0.5f;
        // i advances by deltaTime/0.5 per frame, so the count runs for about 0.5 s. From 500 to
        // 380, i = 0.5 shows 440. The last line sets the exact value, because i rarely lands on 1.
        for (float i = 0; i <= 1; i += Time.deltaTime * (1.0f / length))
        {
            TressorLabel_UILabel.text = Mathf.RoundToInt(Mathf.Lerp(start, end, i)).ToString();
            yield return new WaitForEndOfFrame();
        }
        TressorLabel_UILabel.text = Mathf.RoundToInt(end).ToString();
    }

    //Menü Buttons
    //Shop

    //Shop Funktions

    public IEnumerator ShopRefreshCycle()
    {
        // For each slot, only the object whose index equals the slot's item id stays active. Then
        // the slot, its name and its price pop in 0.2 s apart, so three slots take about 1.2 s.
        int Choosen = 0;
        for (int i = 0; i < Slot_TweenScales.Length; i++)
        {
            if (i == 0)
            {
              
                Choosen = Slots[0];
                for (int j = 0; j < Slot1Objects.Length; j++)
                {
                    if (j == Choosen)
                    {
                        Slot1Objects[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        Slot1Objects[j].gameObject.SetActive(false);
                    }
                }
            }
            if (i == 1)
            {
               
                Choosen = Slots[1];
                for (int j = 0; j < Slot2Objects.Length; j++)
                {
                    if (j == Choosen)
                    {
                        Slot2Objects[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        Slot2Objects[j].gameObject.SetActive(false);
                    }
                }
            }
            if (i == 2)
            {
              
                Choosen = Slots[2];
                for (int j = 0; j < Slot3Objects.Length; j++)
                {
                    if (j == Choosen)
                    {
                        Slot3Objects[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        Slot3Objects[j].gameObject.SetActive(false);
                    }
                }
            }

            //REFRESH STOCK



            if(Choosen >= 7 && Choosen <= 10)
            {
                StockLabels[i].text = string.Empty;
            }else
            {
                StockLabels[i].text = ItemStock[Slots[i]].ToString();
            }
            // PlayForward, ResetToBeginning and PlayForward again restart the pop from its start
            // even when the tween had already finished forward.
            Slot_TweenScales[i].PlayForward();
            Slot_TweenScales[i].ResetToBeginning();
            Slot_TweenScales[i].PlayForward();

            yield return new WaitForSeconds(0.2f);
            SlotName_UILabels[i].text = Names[Choosen];
           
            SlotName_TweenScales[i].PlayForward();
            SlotName_TweenScales[i].ResetToBeginning();
            SlotName_TweenScales[i].PlayForward();

            yield return new WaitForSeconds(0.2f);



            // Crystal packs show the "euro" sprite and other items show the crystal sprite, each
            // at its own x offset next to the price.
            if(Choosen >= 7 && Choosen <= 10)
            {
                SlotCrystalSprites_UISprites[i].spriteName = "euro";
                SlotCrystalSprites_UISprites[i].transform.localPosition = new Vector3(-160.8f, 0, 0);
            }
            else
            {
                SlotCrystalSprites_UISprites[i].spriteName = "stats_crystal";
                SlotCrystalSprites_UISprites[i].transform.localPosition = new Vector3(-116.1f, 0, 0);
            }
            SlotPrices_UILabels[i].text = Prices[Choosen].ToString();

            SlotPrice_TweenScales[i].ResetToBeginning();
            SlotPrice_TweenScales[i].PlayForward();
        }

        // The back button appears only after the last slot is filled, and only in menu 0.
        if (MenuNumber == 0)
        {
            BackButton_AplhaTween.PlayForward();
        }
    }

    //GooglePlay Funktions
    public void ShowRank()
    {
        GoogleScript.ShowRanks();
    }

    public void ShowRatings ()
    {
        Application.OpenURL(Android_Url);
    }


    #region Bläddern
    public void SwipeNext()
    {
        CamSource.PlayOneShot(SwipeSound);
        print("Next Page");
        // Every slot moves forward three ids and wraps past the end of Names. With 11 names, slot
        // id 9 becomes 12, which wraps to 1.
        for(int i = 0; i < Slots.Length; i++)
        {
            Slots[i] += 3;
            if (Slots[i] >= Names.Length)
            {
                Slots[i] = Slots[i] - (Names.Length);
            }
        }
        StartCoroutine("ShopRefreshCycle");
    }

    public void SwipeBack()
    {
        CamSource.PlayOneShot(SwipeSound);
        print("Previous Page");
        for (int i = 0; i < Slots.Length; i++)
        {
            // Every slot moves back three ids and wraps below zero. With 11 names, slot id 1
            // becomes -2, which wraps to 9.
            Slots[i] -= 3;
            if (Slots[i] < 0)
            {
                Slots[i] = Slots[i] + (Names.Length);
            }
            print(Slots[i]);
        }
        StartCoroutine("ShopRefreshCycle");
    }

    void Update()
    {
        // A and D page the shop like right and left swipes, but only while the shop is showing.
        if (ShopIsShowing == true)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                SwipeBack();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                SwipeNext();
            }
        }
        
    }


    public void HideRankButton()
    {
        // Hides the rank button only while the shop is open; otherwise the call does nothing.
        if(ShopIsShowing == true)
        {
            RankButton_Object.SetActive(false);
        }
    }
    #endregion
    //--------[ EVENTL ISTNERNER TOUCH ]--------\\

    #region Events

    void On_SwipeEnd(Gesture gesture)
    {
        if (ShopIsShowing == true)
        {
            // A left swipe pages forward and a right swipe pages back.
            if (gesture.swipe == EasyTouch.SwipeType.Left)
            {
                SwipeNext();
            }

            if (gesture.swipe == EasyTouch.SwipeType.Right)
            {
                SwipeBack();
            }
        }
           

    }
   


    //Enable and disable event
    void OnEnable()
    {
        // Every handler subscribed here is removed again in OnDisable.
        EasyTouch.On_SwipeEnd += On_SwipeEnd;

        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
    }

    void OnDisable()
    {
        // The swipe handler is also removed in OnDestroy. In C#, -= with a delegate that is not
        // subscribed does nothing.
        UnsubscribeEvent();
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    
    void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void billingSupportedEvent(bool isSupported)
    {
        // Buy reads this flag before it starts any crystal purchase.
        CanBuyAndroid = isSupported;
    }

    void purchaseSignatureVerifiedEvent(string signedData, string signature)
    {
    }

    void purchaseSucceededEvent(string productId)

    {
        // The flag makes OnApplicationFocus, Pause or Quit replay the flash once after the store
        // returns. The test product grants 10000 gems like the smallest pack. An unknown id only
        // gets the flash.
        boughtsomething = true;
        StartCoroutine(PurchaseBlitz());
        if (productId == "android.test.purchased")
        {
            Gems += 10000;
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
            StartCoroutine("BuyFade", true);
        }
        if(productId == "10000_crystals")
        {
            Gems += 10000;
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
            StartCoroutine("BuyFade", true);
        }
        if(productId == "25000_crystals")
        {
            Gems += 25000;
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
            StartCoroutine("BuyFade", true);
        }
        if (productId == "50000_crystals")
        {
            Gems += 50000;
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
            StartCoroutine("BuyFade", true);
        }
        if (productId == "100000_crystals")
        {
            Gems += 100000;
            CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
            StartCoroutine("BuyFade", true);
        }
    }

    void purchaseCancelledEvent(string productId)
    {
    }

    public IEnumerator PurchaseBlitz()
    {
        // boughtonce blocks a second run while one is waiting its frame. Afterwards it flashes the
        // player and plays the buy sound.
        if (boughtonce == false)
        {
            boughtonce = true;
            yield return null;
            PLayerScript.AufFlashenOhneSound();
            CamSource.PlayOneShot(BuySound);
            boughtonce = false;
        }

    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Clearing the flag means a purchase replays its flash once, whichever of focus, pause or
        // quit comes first.
        if (boughtsomething == true)
        {
            StartCoroutine(PurchaseBlitz());
            boughtsomething = false;
        }
    }
    void OnApplicationQuit()
    {
        if (boughtsomething == true)
        {
            StartCoroutine(PurchaseBlitz());
            boughtsomething = false;
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (boughtsomething == true)
        {
            StartCoroutine(PurchaseBlitz());
            boughtsomething = false;
        }
    }
    void purchaseFailedEvent(string productId)
    {
    }

    void transactionsRestoredEvent()
    {
    }

    void transactionRestoreFailedEvent(string error)
    {
    }
    #endregion
}
