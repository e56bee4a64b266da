/*
 * Sets up the player's profile when the scene loads. Awake fills the shop price tables, runs the
 * stat tables' init once, and starts checkUUID. checkUUID either creates a new UUID and a default
 * profile through initPlayer, or loads the saved profile through readSlot; it then reads each
 * stage prefab's fill rate and character cap. Both profile paths build the same ES2 encryption
 * settings from the UUID and store the query suffix in jiamistr, which every tagged load and save
 * appends to its path. Start then starts Umeng analytics and asks the page for the portal API,
 * whose reply arrives in OnKongregateAPILoaded.
 */
using UnityEngine;
using System.Collections;
using System;
/// <summary>
/// 实例化游戏玩家的进度存储
/// </summary>
public class IndexGreatUUID : MonoBehaviour {

	/// <summary>
	/// Set true only by OnKongregateAPILoaded; Start requests the portal API only while this is
	/// still false.
	/// </summary>
	public static bool isKongregate;
	/// <summary>
	/// Filled from the portal reply; until it arrives, username stays "Guest" and the token stays
	/// empty.
	/// </summary>
	public static int userId;
	public static string username = "Guest";
	public static string gameAuthToken = string.Empty;
    /// <summary>
    /// Query suffix holding the encryption flag and password, built by readSlot or initPlayer; it
    /// stays null until one of them runs.
    /// </summary>
    public static string jiamistr = null;
    private bool ispojie;
	// Use this for initialization
	void Awake ()
    {
        // Prices are stored as strings keyed by the shopItems name; the long forms below are built
        // from these entries, so these must be set first.
        shop.shopItemPrice[shopItems.Coins20000.ToString()] = "9";
        shop.shopItemPrice[shopItems.Coins50000.ToString()] = "19";
        shop.shopItemPrice[shopItems.Coins250000.ToString()] = "79";
        shop.shopItemPrice[shopItems.Coins1200000.ToString()] = "299";
        shop.shopItemPrice[shopItems.Life3.ToString()] = "19";
        shop.shopItemPrice[shopItems.Life8.ToString()] = "39";
        shop.shopItemPrice[shopItems.Life20.ToString()] = "99";
        shop.shopItemPrice[shopItems.Life50.ToString()] = "199";

        // Each display string prefixes the price, e.g. Coins20000 gives "Kreds: 9".
        shop.shopItemPriceLong[shopItems.Coins20000.ToString()] = "Kreds: "+shop.shopItemPrice[shopItems.Coins20000.ToString()];
        shop.shopItemPriceLong[shopItems.Coins50000.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Coins50000.ToString()];
        shop.shopItemPriceLong[shopItems.Coins250000.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Coins250000.ToString()];
        shop.shopItemPriceLong[shopItems.Coins1200000.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Coins1200000.ToString()];
        shop.shopItemPriceLong[shopItems.Life3.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Life3.ToString()];
        shop.shopItemPriceLong[shopItems.Life8.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Life8.ToString()];
        shop.shopItemPriceLong[shopItems.Life20.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Life20.ToString()];
        shop.shopItemPriceLong[shopItems.Life50.ToString()] = "Kreds: " + shop.shopItemPrice[shopItems.Life50.ToString()];

        Global.jailbreak = false;

    // Only AttackValues' flag is checked, and it guards all seven table inits together, so
    // reloading this scene doesn't rebuild them.
    if (!AttackValues.isinit)
    {
        AttackValues.init();
        DefenseValues.init();
        HPValues.init();
        SpeedValues.init();
        CRIValues.init();
        gailvValues.init();
        ItemsValues.init();
    }
    // StartCoroutine runs checkUUID up to its only yield at once, so the profile and stage tables
    // are ready before Awake returns.
    StartCoroutine(checkUUID());
	
	Global.isLowDevice=false;
	}
	
	
	void Start()
	{
        Global.isShowOffer = false;
     Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "360");//初始化必须时第一步
       Umeng.Analytics.SetLogEnabled(false);
       // Fetches the online parameters that getishowban later polls for the "show" key.
       Umeng.Analytics.UpdateOnlineConfig();
         // Evaluated in the hosting page; if the support object exists, it is given AudioSource
         // and OnKongregateAPILoaded as the target object and callback names.
         if (!isKongregate)
         {
            Application.ExternalEval(
			  "if(typeof(kongregateUnitySupport) != 'undefined'){ " +
			  "kongregateUnitySupport.initAPI('AudioSource', 'OnKongregateAPILoaded');" +
			"};");
        }

    }
    /// <summary>
    /// Expects "id|name|token"; a reply with fewer than three fields or a non-numeric id throws.
    /// Example: "42|guest1|abc" sets userId to 42 and the token to "abc".
    /// </summary>
    void OnKongregateAPILoaded(string userInfoString)
    {
        isKongregate = true;
        string[] parameters = userInfoString.Split('|');
        userId = int.Parse(parameters[0]);
        username = parameters[1];
        gameAuthToken = parameters[2];
    }
	 IEnumerator checkUUID() {
        // An empty stored UUID means this is the first launch.
        if (PlayerPrefs.GetString("UUID") == string.Empty)
        {
            string uuid = System.Guid.NewGuid().ToString();
            // Keeps the date only, with the time zeroed; it is saved in the invariant culture and parsed
            // back in it on later launches, so a changed region or language still reads it.
            System.DateTime today = System.DateTime.Now.Date;
            PlayerPrefs.SetString("UUID", uuid);
            PlayerPrefs.SetString("installDate", today.ToString(System.Globalization.CultureInfo.InvariantCulture));

            Global.UUID = uuid;
            Global.installDate = today;


            // Global.UUID must be set before initPlayer, which derives the save password from it.
            initPlayer();
           

        }
        else
        {
            Global.UUID = PlayerPrefs.GetString("UUID");
            Global.installDate = Convert.ToDateTime(PlayerPrefs.GetString("installDate"), System.Globalization.CultureInfo.InvariantCulture);
            readSlot();
        }
		// Every prefab under Resources/Stages registers its fill rate and character cap keyed by
		// its object name; a repeated name overwrites the earlier entry.
		stage1[] stages=Resources.LoadAll<stage1>("Stages");
		foreach(stage1 st in stages)
		{
		Global.canfill[st.gameObject.name]=st.CanfillRate;
		Global.maxChacter[st.gameObject.name]=st.MaxChacter;
		}

        // This is the only yield, reached after all the work above is done.
        yield return null;
    }
	 /// <summary>
	 /// Loads the saved profile. Any exception inside the try logs its message and rebuilds the
	 /// defaults through initPlayer, which overwrites every saved value.
	 /// </summary>
	 public void readSlot()
	 {
		Global.JiaMisettings = new ES2Settings(Global.UUID);
        Global.JiaMisettings.encrypt = true;
        Global.JiaMisettings.fileMode = ES2Settings.ES2FileMode.Write;
        // The password is the UUID plus a fixed salt, so the save opens only with the UUID kept in
        // PlayerPrefs.
        Global.JiaMisettings.encryptionPassword = Global.UUID + "YOUR_SAVE_SALT";
        // Appended to each tagged path as query parameters, so that ES2 encrypts and decrypts with
        // this password.
        jiamistr = "&encrypt=true&password=" + Global.JiaMisettings.encryptionPassword;
		 
		 try {
         Global.LevelNow = ES2.Load<int>("Global.png?tag=LevelNow" + jiamistr);
		 Global.LevelUnlock=ES2.Load<int>("Global.png?tag=LevelUnlock" + jiamistr);
		Global.stars=ES2.LoadDictionary<string,string>("logo.gif?tag=stars" + jiamistr);
		 Global.SoundEff=ES2.Load<bool>("Global.png?tag=SoundEff" + jiamistr);
		 Global.MusicEff=ES2.Load<bool>("Global.png?tag=MusicEff" + jiamistr);
         Global.isShowBan = ES2.Load<bool>("Global.png?tag=isShowBan" + jiamistr);
         Global.ItemsC = ES2.LoadDictionary<string, string>("Global.png?tag=ItemsC" + jiamistr);
         Global.isReg = ES2.Load<bool>("Global.png?tag=isReg" + jiamistr);
         Global.lastUid = ES2.Load<string>("Global.png?tag=lastUid" + jiamistr);
         Global.isRec = ES2.Load<bool>("Global.png?tag=isRec" + jiamistr);


         // ItemsT isn't loaded from the save; it is rebuilt from each loaded value and its "N"
         // companion through Items_getMd5, as initPlayer builds it. A missing item key throws and
         // sends control to initPlayer.
         Global.ItemsT[ItemsEnum.ItemsGodsFinger.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString()],
         Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.ItemsHeartOfAngel.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString()],
         Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.ItemsBugle.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsBugle.ToString()],
         Global.ItemsC[ItemsEnum.ItemsBugle.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.ItemsSpartansouls.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString()],
         Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.ItemsBoulder.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsBoulder.ToString()],
         Global.ItemsC[ItemsEnum.ItemsBoulder.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.bsc.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.bsc.ToString()],
         Global.ItemsC[ItemsEnum.bsc.ToString() + "N"]);

         Global.ItemsT[ItemsEnum.Life.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.Life.ToString()],
         Global.ItemsC[ItemsEnum.Life.ToString() + "N"]);
         Global.ItemsT[ItemsEnum.LifeMax.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.LifeMax.ToString()],
         Global.ItemsC[ItemsEnum.LifeMax.ToString() + "N"]);
                Global.CharactersSlot = ES2.LoadDictionary<string,string>("Global.png?tag=CharactersSlot" + jiamistr);

                Global.ChoosenArmy = ES2.LoadList<string>("Global.png?tag=ChoosenArmy" + jiamistr);
                // Indices 0 to 98 get fresh random values from 16880 to 888887 on every load; they
                // are not read from the save.
                for (int i = 0; i < 99; i++)
                {
                   Global.itemCount[i]=UnityEngine.Random.Range(16880, 888888);
                }

                // Stored under a plain key without the encryption suffix.
                Global.panPos = ES2.Load<Vector3>("encsig" );
		 }
		 catch(Exception e)
		 {
			 Debug.Log(e.Message);
			 initPlayer();
		 }

         // Read outside the try block, so it runs after any reset by initPlayer, which saves this
         // key.
         Global.teach10 = ES2.Load<bool>("usesig10");

         // One-time marker: the first time a profile lacks it, banners are switched off and the
         // marker is saved, so this branch runs only once.
         if (!ES2.Exists("Global.png?tag=adsBug101" + jiamistr))
         {
             ES2.Save<bool>(true, "Global.png?tag=adsBug101" + jiamistr);
             Global.isShowBan = false;
             ES2.Save<bool>(Global.isShowBan, "Global.png?tag=isShowBan" + jiamistr);
         }

         // Profiles without fallTimes get 0 written.
         if (!ES2.Exists("Global.png?tag=fallTimes" + jiamistr))
         {
             Global.fallTimes = 0;
             ES2.Save<int>(Global.fallTimes, "Global.png?tag=fallTimes" + jiamistr);
         }
         else
         {
             Global.fallTimes= ES2.Load<int>("Global.png?tag=fallTimes" + jiamistr);
         }

	 
	 }
    /// <summary>
    /// Builds and saves the default profile. It sets the same encryption settings as readSlot
    /// because it runs either on first launch or from readSlot's catch.
    /// </summary>
    public void initPlayer()
    {

        Global.JiaMisettings = new ES2Settings(Global.UUID);
        Global.JiaMisettings.encrypt = true;
        Global.JiaMisettings.fileMode = ES2Settings.ES2FileMode.Write;
        Global.JiaMisettings.encryptionPassword = Global.UUID + "YOUR_SAVE_SALT";

        jiamistr = "&encrypt=true&password=" + Global.JiaMisettings.encryptionPassword;

        Global.SoundEff = true;
        Global.MusicEff = true;
        Global.LevelNow = 1;
        Global.LevelUnlock = 1;
        
        // Four entries per index for 500 indices, all "0", e.g. star0, maxnum0, score0 and sig0.
        for(int i=0;i<500;i++)
        {
        Global.stars["star"+i]= "0";
		Global.stars["maxnum"+i]= "0";
		Global.stars["score"+i]= "0";
		Global.stars["sig"+i]= "0";
		}
		
		
		
		
		// Six comma-separated fields per troop. The starter troops, Camp and Coins start with 0 in
		// the first field and the rest with -1; LevelScript reads the first field of Coins as its
		// level.
		Global.CharactersSlot[Chacter.Peasants.ToString()] = "0,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Swordsmen.ToString()] = "0,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Pikemen.ToString()]="0,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Archers.ToString()]="-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.ArmouredSwordsmen.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.EagleWarrior.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.FeudalKnights.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.RoyalGuards.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.RoyalKnights.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.SergeantSwordsmen.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Warlock.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Wizards.ToString()] = "-1,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Camp.ToString()] = "0,0,0,0,0,0";
		Global.CharactersSlot[Chacter.Coins.ToString()] = "0,0,0,0,0,0";
		
		Global.CharactersSlot["Items"] = "-1,-1,-1,-1,-1,-1";
		
		// Cleared first, so a reset from readSlot's catch doesn't keep entries that were already
		// loaded.
		Global.ChoosenArmy.Clear();
		Global.ChoosenArmy.Add(Chacter.Peasants.ToString());
		Global.ChoosenArmy.Add(Chacter.Swordsmen.ToString());
		Global.ChoosenArmy.Add(Chacter.Pikemen.ToString());

        // Each item keeps a random N from 6 to 88 and a value of N times a per-item factor; e.g. N
        // = 10 gives 16880 here. ItemsT is derived from both, and readSlot recomputes it the same
        // way.
        Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString() + "N"] =(UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString() + "N"]) * 1688)).ToString();
        Global.ItemsT[ItemsEnum.ItemsGodsFinger.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString()],
        Global.ItemsC[ItemsEnum.ItemsGodsFinger.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString() + "N"]) * 6888)).ToString();
        Global.ItemsT[ItemsEnum.ItemsHeartOfAngel.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString()],
        Global.ItemsC[ItemsEnum.ItemsHeartOfAngel.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.ItemsBugle.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.ItemsBugle.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.ItemsBugle.ToString() + "N"]) * 5698)).ToString();
        Global.ItemsT[ItemsEnum.ItemsBugle.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsBugle.ToString()],
        Global.ItemsC[ItemsEnum.ItemsBugle.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString() + "N"]) * 3198)).ToString();
        Global.ItemsT[ItemsEnum.ItemsSpartansouls.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString()],
        Global.ItemsC[ItemsEnum.ItemsSpartansouls.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.ItemsBoulder.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.ItemsBoulder.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.ItemsBoulder.ToString() + "N"]) * 8198)).ToString();
        Global.ItemsT[ItemsEnum.ItemsBoulder.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.ItemsBoulder.ToString()],
        Global.ItemsC[ItemsEnum.ItemsBoulder.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.bsc.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.bsc.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.bsc.ToString() + "N"]) * 9999)).ToString();
        Global.ItemsT[ItemsEnum.bsc.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.bsc.ToString()],
        Global.ItemsC[ItemsEnum.bsc.ToString() + "N"]);

        Global.ItemsC[ItemsEnum.Life.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.Life.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.Life.ToString() + "N"]) * 8888)).ToString();
        Global.ItemsT[ItemsEnum.Life.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.Life.ToString()],
        Global.ItemsC[ItemsEnum.Life.ToString() + "N"]);
		
		// Runs only after this item's ItemsC and ItemsT entries exist.
		Global.AddItemsCount( ItemsEnum.Life,5);
		
		Global.ItemsC[ItemsEnum.LifeMax.ToString() + "N"] = (UnityEngine.Random.Range(6, 89)).ToString();
        Global.ItemsC[ItemsEnum.LifeMax.ToString()] = ((int.Parse(Global.ItemsC[ItemsEnum.LifeMax.ToString() + "N"]) * 1188)).ToString();
        Global.ItemsT[ItemsEnum.LifeMax.ToString()] = Global.Items_getMd5(Global.ItemsC[ItemsEnum.LifeMax.ToString()],
        Global.ItemsC[ItemsEnum.LifeMax.ToString() + "N"]);
		
		
		Global.AddItemsCount( ItemsEnum.LifeMax,5);
		
        // The flag is saved below before getishowban reaches its first yield, so a non-free build
        // first saves false, and the coroutine may later overwrite it with true.
        if (Global.isFREE)
        {
            Global.isShowBan = true;
        }
        else
        {
            Global.isShowBan = false;
            StartCoroutine("getishowban");
        }
        ES2.Save<string,string>(Global.CharactersSlot, "Global.png?tag=CharactersSlot" + jiamistr);
        ES2.Save<int>(Global.LevelNow, "Global.png?tag=LevelNow" + jiamistr);
        ES2.Save<int>(Global.LevelUnlock, "Global.png?tag=LevelUnlock" + jiamistr);
        ES2.Save<string, string>(Global.stars, "logo.gif?tag=stars" + jiamistr);
        ES2.Save<bool>(Global.SoundEff, "Global.png?tag=SoundEff" + jiamistr);
        ES2.Save<bool>(Global.MusicEff, "Global.png?tag=MusicEff" + jiamistr);
        ES2.Save<bool>(Global.isShowBan, "Global.png?tag=isShowBan" + jiamistr);
        ES2.Save<bool>(Global.isShowOffer, "Global.png?tag=isShowOffer" + jiamistr);
        // Saved after the Life and LifeMax additions above, so they are part of the stored values.
        ES2.Save<string, string>(Global.ItemsC, "Global.png?tag=ItemsC" + jiamistr);
        Global.isReg = false;
        ES2.Save<bool>(Global.isReg, "Global.png?tag=isReg" + jiamistr);
        Global.lastUid = string.Empty;
        ES2.Save<string>(Global.lastUid, "Global.png?tag=lastUid" + jiamistr);
        Global.isfirst = true;
      ES2.Save<bool>(Global.isfirst, "Global.png?tag=isfirst" + jiamistr);


        ES2.Save<string>(Global.ChoosenArmy, "Global.png?tag=ChoosenArmy" + jiamistr);
        Global.isRec = false;
        ES2.Save<bool>(Global.isRec, "Global.png?tag=isRec" + jiamistr);
        for (int i = 0; i < 99; i++)
        {
            Global.itemCount[i] = UnityEngine.Random.Range(16880, 888888);
        }
		Global.AddItemsCount( ItemsEnum.bsc,0);


		     // Default panel position, saved under the unencrypted key that readSlot reads.
		     Global.panPos = new Vector3(-0.1f,45f,0);
			ES2.Save<Vector3>(Global.panPos,"encsig");


        Global.teach10 = false;
        ES2.Save<bool>(Global.teach10, "usesig10");
        // Writes the marker, so readSlot's one-time banner reset doesn't fire for a new profile.
        ES2.Save<bool>(true, "Global.png?tag=adsBug101" + jiamistr);

        Global.fallTimes = 0;
        ES2.Save<int>(Global.fallTimes, "Global.png?tag=fallTimes" + jiamistr);

    }
	
	/// <summary>
	/// Only ever turns banners on; it never writes false. Non-English builds restart this coroutine
	/// every 0.15 s until Umeng's "show" parameter is non-empty; any value containing "1" enables
	/// banners.
	/// </summary>
	public IEnumerator getishowban()
	{
        if (!Global.isEN)
        {
            yield return new WaitForSeconds(0.15f);
            if (Umeng.Analytics.GetConfigParamForKey("show") == null ||
                Umeng.Analytics.GetConfigParamForKey("show") == string.Empty)
            {
                StartCoroutine("getishowban");
            }
            else
            {
                if (Umeng.Analytics.GetConfigParamForKey("show").IndexOf("1") >= 0)
                {
                    Global.isShowBan = true;
                    ES2.Save<bool>(Global.isShowBan, "Global.png?tag=isShowBan" + jiamistr);
                }
            }
        }
        else
        {
            string bannerFlag = string.Empty;
            // English builds download a text file; after newlines and spaces are removed, it must
            // equal exactly "1".
            WWW www = new WWW("http://bfb.studio.example/bfba.txt");
            yield return www;
            bannerFlag = www.text;
            bannerFlag = bannerFlag.Replace('\n', ' ');
            bannerFlag = bannerFlag.Replace(" ", string.Empty);

            if (bannerFlag =="1")
            {
                Global.isShowBan = true;
                ES2.Save<bool>(Global.isShowBan, "Global.png?tag=isShowBan" + jiamistr);
            }
        }
        
    
	}
    /// <summary>
    /// Only waits 0.5 s and changes no state.
    /// </summary>
    public IEnumerator getishowoffer()
    {
        yield return new WaitForSeconds(0.5f);
    }
}
