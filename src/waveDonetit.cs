/*
 * Shows the end-of-stage dialog over the battle. Start disables every UICamera, noting the highest
 * depth, and raises this dialog's camera above them. init is called with the result. It settles
 * the fight, grants coins, updates stars, the best score and unlock progress, saves through ES2
 * and starts goinit. goinit plays the timed reveal of ribbon, flag, stars and buttons. gomap and
 * goUpgrade set loading.nextSense and call closeTit, whose shrink tween ends in onCloseDone.
 * onCloseDone loads the next scene, re-enables the highest remaining camera, clears StageOver and
 * destroys the dialog. onCloseDone relies on the camera array gathered in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class waveDonetit : MonoBehaviour
{
    public UIWidget container;
    public UICamera uic;
    private UICamera[] uiCameras;
    private float maxDepth;
    private Camera dialogCamera;
    private bool isWin;
    public GameObject blackBg;
    public GameObject caidai;
    public UILabel titText, titloseText;
    public UILabel stageText, stageText1;
    public UILabel coTxt, AwdTxt, ToTxt;
    /// <summary>
    /// Static, so other code can read it; set true in Start and false in onCloseDone.
    /// </summary>
    public static bool StageOver = false;
    /// <summary>
    /// Completion bonus indexed by Global.LevelNow in init; only indices 0–60 are filled, so higher
    /// stages read the int default 0.
    /// </summary>
    int[] awards = new int[200];
    private int collectCoins = 0, totalCoins = 0;
    public UnityEngine.GameObject lostHeart;
    public UISprite qizhiL, upbtn, mapBtn;
    public UILabel defenLabel;
    public UILabel defen;
    public UISprite star1, star2, star3;
    public UnityEngine.GameObject huangguan;
    /// <summary>
    /// World position of a point 8 pixels below the top screen edge, set in Start; goinit uses only
    /// its y to place caidai.
    /// </summary>
    Vector3 caidaieff;
    public UnityEngine.GameObject shizijia;
    public GameObject anweiContainer;
    public UILabel anweijin;
    public UnityEngine.GameObject totalContainer;
    private BlurOptimized camblur;

    void Awake()
    {
        this.gameObject.name = this.gameObject.name.Replace("(Clone)", string.Empty);

        // Starts collapsed; goinit scales it up to 1 and closeTit scales it back to 0.
        container.transform.localScale = new Vector3(0, 0, 0.01f);
        awards[0] = 0;
        awards[1] = 100;
        awards[2] = 150;
        awards[3] = 200;
        awards[4] = 250;
        awards[5] = 300;
        awards[6] = 400;
        awards[7] = 450;
        awards[8] = 520;
        awards[9] = 600;
        awards[10] = 1200;
        awards[11] = 690;
        awards[12] = 760;
        awards[13] = 860;
        awards[14] = 890;
        awards[15] = 950;
        awards[16] = 1000;
        awards[17] = 1150;
        awards[18] = 1250;
        awards[19] = 1480;
        awards[20] = 3000;
        awards[21] = 1900;
        awards[22] = 2000;
        awards[23] = 2120;
        awards[24] = 2280;
        awards[25] = 2450;
        awards[26] = 2600;
        awards[27] = 2800;
        awards[28] = 2920;
        awards[29] = 3020;
        awards[30] = 5880;
        awards[31] = 3500;
        awards[32] = 3710;
        awards[33] = 3790;
        awards[34] = 3900;
        awards[35] = 4080;
        awards[36] = 4200;
        awards[37] = 4250;
        awards[38] = 4380;
        awards[39] = 4450;
        awards[40] = 7050;
        awards[41] = 4500;
        awards[42] = 4580;
        awards[43] = 4700;
        awards[44] = 4780;
        awards[45] = 4850;
        awards[46] = 4910;
        awards[47] = 5010;
        awards[48] = 5120;
        awards[49] = 5250;
        awards[50] = 9000;
        awards[51] = 5300;
        awards[52] = 5360;
        awards[53] = 5380;
        awards[54] = 5450;
        awards[55] = 5500;
        awards[56] = 5580;
        awards[57] = 5630;
        awards[58] = 5700;
        awards[59] = 5880;
        awards[60] = 10000;

        lostHeart.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        // Collects every UICamera in the scene, this dialog's own uic included; onCloseDone walks
        // the same array to restore input.
        uiCameras = (UICamera[])FindObjectsOfType(typeof(UICamera));
        foreach (var sceneCamera in uiCameras)
        {
            //去最大的层级
            if (sceneCamera.GetComponent<Camera>().depth > maxDepth)
            {
                maxDepth = sceneCamera.GetComponent<Camera>().depth;
            }
            //这里将下面的场景的全部关闭
            sceneCamera.enabled = false;
        }
        //给当前的摄像机设置属性
        uic.enabled = true;
        dialogCamera = uic.GetComponent<Camera>();
        // Example: scene cameras at depths 0 and 2 give maxDepth 2, so this camera gets depth 3 and
        // draws and receives input above them. maxDepth starts at 0, so if all depths are negative
        // the dialog gets depth 1.
        dialogCamera.depth = maxDepth + 1;

        StageOver = true;

        caidaieff = dialogCamera.ScreenToWorldPoint(new Vector3(0, Screen.height - 8, 0));

    }

    /// <summary>
    /// win selects the win or lose path. Both buttons start fully transparent, and goinit fades
    /// them in.
    /// </summary>
    public void init(bool win)
    {
        upbtn.alpha = 0;
        mapBtn.alpha = 0;
        stageText.text = "Stage " + Global.LevelNow;
        stageText1.text = stageText.text;
        isWin = win;
        if (isWin)
        {
            // A life is added only if the result stays within LifeMax. Example: 4 of 5 becomes 5;
            // at 5 of 5 nothing changes.
            if (int.Parse(Global.GetItems10(ItemsEnum.Life)) + 1 <= int.Parse(Global.GetItems10(ItemsEnum.LifeMax)))
            {
                Global.AddItemsCount(ItemsEnum.Life, 1);
            }
            titText.text = Localization.Get("win");

            // Every enemy except EGate and ENboss1 takes ten times its base HP, credited to
            // Chacter.Camp, so the field is cleared. ENK first gets bianfuable set and is hit
            // twice.
            CharacterBase[] characters = (CharacterBase[])FindObjectsOfType(typeof(CharacterBase));
            for (int i = 0; i < characters.Length; i++)
            {
                if (characters[i].mylayer == (int)Chacter.Enemy)
                {
                    if (characters[i].thisCharacater == Chacter.EGate || characters[i].thisCharacater == Chacter.ENboss1)
                    {

                    }
                    else
                    {
                        if(characters[i].thisCharacater == Chacter.ENK)
                        {
                            characters[i].bianfuable = true;
                            characters[i].beAttack(characters[i].HPValueBase * 10, 0, Chacter.Camp);
                        }
                        characters[i].beAttack(characters[i].HPValueBase * 10, 0, Chacter.Camp);
                    }
                }
            }

            //score
            int scoreCoins = 0;
            int stageBonus = 0;

            // MaxNumT must equal Global.Items_getMd5 of MaxNum and the level number. On a mismatch
            // MaxNum is zeroed, the app is asked to quit and time freezes. Application.Quit does
            // nothing in the editor, so the freeze is what stops play there.
            if (Global.MaxNumT != Global.Items_getMd5(Global.MaxNum.ToString(), Global.LevelNow.ToString()))
            {
                Global.MaxNum = 0;
                Debug.Log("bugMaxNum");
                Application.Quit();
                Time.timeScale = 0;
            }


            // The same check on the battle score with an "sc" suffix. On a mismatch no coins are
            // granted and the coin labels are left unchanged.
            if (JMFUtils.gm.scoreSig != Global.Items_getMd5(JMFUtils.gm.score.ToString(), Global.LevelNow.ToString() + "sc"))
            {
                JMFUtils.gm.score = 0;
                Time.timeScale = 0;
            }
            else
            {



                scoreCoins = JMFUtils.gm.score;
                stageBonus = awards[Global.LevelNow];
                // Replaying an older stage drops the stage bonus and scales the score by LevelNow
                // / LevelUnlock × 0.75, truncated. Example: score 1000 on stage 2 with stage 4
                // unlocked gives 2/4 × 1000 × 0.75 = 375 coins and bonus 0.
                if (Global.LevelUnlock != Global.LevelNow)
                {
                    stageBonus = 0;
                    scoreCoins = (int)((float)Global.LevelNow / Global.LevelUnlock * scoreCoins * 0.75f);
                }
                coTxt.text = scoreCoins.ToString();
                AwdTxt.text = stageBonus.ToString();
                ToTxt.text = (scoreCoins + stageBonus).ToString();

                Global.AddItemsCount(ItemsEnum.bsc, scoreCoins + stageBonus);
                defenLabel.text = Global.MaxNum.ToString();

            }

            if (Global.MusicEff)
            {
                iTween.AudioTo(JMFUtils.gm.audioScript.player.gameObject, 1f, 1f, 1);
            }
            NGUITools.PlaySound(AudioSourceScript.Audiolib.waveWinSd);

            Umeng.GA.FinishLevel(Global.LevelNow + "");
            bool saveStars = false;
            // Thresholds are tested from highest down, so only the best rating reached is written, and
            // only over a lower stored rating. Below score1star the stored entry is left as it was.
            if (Global.MaxNum >= JMFUtils.wc.score3star)
            {
                Global.stars["star" + Global.LevelNow] = "3";
            }
            else if (Global.MaxNum >= JMFUtils.wc.score2star && int.Parse(Global.stars["star" + Global.LevelNow]) < 2)
            {
                Global.stars["star" + Global.LevelNow] = "2";
            }
            else if (Global.MaxNum >= JMFUtils.wc.score1star && int.Parse(Global.stars["star" + Global.LevelNow]) < 1)
            {
                Global.stars["star" + Global.LevelNow] = "1";
            }
            // The stored best score is parsed from the stars dictionary. Only a higher MaxNum sets
            // saveStars, so the star ratings written above reach disk only in that case.
            if (Global.MaxNum > int.Parse(Global.stars["maxnum" + Global.LevelNow]))
            {
                Global.stars["maxnum" + Global.LevelNow] = Global.MaxNum + "";
                saveStars = true;
            }

            // Winning the highest unlocked stage unlocks the next one and moves the current stage
            // to it. From here on LevelNow already names the next stage, so the LevelNow < 3 and
            // LevelNow == 3 checks in init and goinit see the advanced value.
            if (Global.LevelUnlock == Global.LevelNow)
            {
                Global.LevelUnlock++;
                Global.LevelNow++;
                ES2.Save(Global.LevelNow, "Global.png?tag=LevelNow" + IndexGreatUUID.jiamistr);
                ES2.Save(Global.LevelUnlock, "Global.png?tag=LevelUnlock" + IndexGreatUUID.jiamistr);

            }

            Umeng.GA.Bonus(scoreCoins, Umeng.GA.BonusSource.玩家赠送);
            Umeng.GA.Bonus(stageBonus, Umeng.GA.BonusSource.Source2);

            // A failed save is only logged; the in-memory stars stay updated.
            if (saveStars)
            {
                try
                {
                    ES2.Save(Global.stars, "logo.gif?tag=stars" + IndexGreatUUID.jiamistr);
                }
                catch (System.Exception err)
                {
                    Debug.Log(err);
                }
            }

            titloseText.transform.parent.gameObject.SetActive(false);

            // A win resets the consecutive-loss counter that raises consolation coins on the lose
            // path.
            Global.fallTimes = 0;
            ES2.Save(Global.fallTimes, "Global.png?tag=fallTimes" + IndexGreatUUID.jiamistr);
            Kongregate.SubmitStat("HighScore", Global.MaxNum);
        }
        else
        {
            titloseText.transform.parent.gameObject.SetActive(true);

            titText.gameObject.SetActive(false);
            defen.gameObject.SetActive(false);
            qizhiL.gameObject.SetActive(false);
            huangguan.gameObject.SetActive(false);
            lostHeart.SetActive(true);
            titText.text = Localization.Get("lose");
            titloseText.text = Localization.Get("lose");

            CharacterBase[] characters = (CharacterBase[])FindObjectsOfType(typeof(CharacterBase));
            foreach (var item in characters)
            {
                // Own units other than the Camp itself take ten times their base HP.
                if (item.mylayer == (int)Chacter.Camp && item.thisCharacater != Chacter.Camp)
                {
                    item.beAttack(item.HPValueBase * 10, 0, Chacter.Camp);
                }
            }



            //score
            int scoreCoins = 0;
            if (JMFUtils.gm.scoreSig != Global.Items_getMd5(JMFUtils.gm.score.ToString(), Global.LevelNow.ToString() + "sc"))
            {
                JMFUtils.gm.score = 0;
                Application.Quit();
                Time.timeScale = 0;
            }
            else
            {
                // Counts consecutive losses and is saved at once. It is only incremented when the
                // score check passes.
                Global.fallTimes++;
                ES2.Save(Global.fallTimes, "Global.png?tag=fallTimes" + IndexGreatUUID.jiamistr);


                scoreCoins = JMFUtils.gm.score;
                // Base coins = LevelNow / LevelUnlock × score × 0.7, truncated. Under 3 losses
                // only the base is granted. With 3–5 losses a consolation equal to the base is
                // added, for 2× in total. From 6 losses the consolation is 2× base, for 3× in
                // total. Example: score 1000 on stage 4 of 4 at the sixth loss gives base 700,
                // consolation 1400 and total 2100.
                if (Global.fallTimes >= 3)
                {
                    if (Global.fallTimes >= 6)
                    {
                        scoreCoins = (int)((float)Global.LevelNow / Global.LevelUnlock * scoreCoins * 0.7f);
                        coTxt.text = scoreCoins.ToString();
                        AwdTxt.text = (0).ToString();
                        anweiContainer.gameObject.SetActive(true);
                        anweijin.text = (scoreCoins * 2).ToString();
                        // Swaps the total and consolation rows so the total row sits where the
                        // consolation row was laid out.
                        var totalPosition = totalContainer.transform.localPosition;
                        totalContainer.transform.localPosition = anweiContainer.transform.localPosition;
                        anweiContainer.transform.localPosition = totalPosition;
                        ToTxt.text = (scoreCoins + scoreCoins + scoreCoins).ToString();
                        Global.AddItemsCount(ItemsEnum.bsc, scoreCoins * 3);
                    }
                    else
                    {
                        scoreCoins = (int)((float)Global.LevelNow / Global.LevelUnlock * scoreCoins * 0.7f);
                        coTxt.text = scoreCoins.ToString();
                        AwdTxt.text = (0).ToString();
                        anweiContainer.gameObject.SetActive(true);
                        anweijin.text = scoreCoins.ToString();
                        var totalPosition = totalContainer.transform.localPosition;
                        totalContainer.transform.localPosition = anweiContainer.transform.localPosition;
                        anweiContainer.transform.localPosition = totalPosition;
                        ToTxt.text = (scoreCoins + scoreCoins).ToString();
                        Global.AddItemsCount(ItemsEnum.bsc, scoreCoins * 2);
                    }
                }
                else
                {
                    scoreCoins = (int)((float)Global.LevelNow / Global.LevelUnlock * scoreCoins * 0.7f);
                    coTxt.text = scoreCoins.ToString();
                    AwdTxt.text = (0).ToString();
                    ToTxt.text = scoreCoins.ToString();
                    Global.AddItemsCount(ItemsEnum.bsc, scoreCoins);
                }
            }

            if (Global.MusicEff)
            {
                // On a loss the battle music stops outright, where a win fades its volume to 1.
                JMFUtils.gm.audioScript.player.Stop();
            }
            NGUITools.PlaySound(AudioSourceScript.Audiolib.waveLoseSd);
            Umeng.GA.FailLevel(Global.LevelNow + "");

            Umeng.GA.Bonus(scoreCoins, Umeng.GA.BonusSource.玩家赠送);

        }
        Debug.Log("defen:" + Global.MaxNum);




        // Started by name, so StopCoroutine("goinit") could cancel it.
        StartCoroutine("goinit");


        // Hides the upgrade button before stage 3; after an unlocking win this tests the new
        // LevelNow.
        if (Global.LevelNow < 3)
        {
            upbtn.gameObject.SetActive(false);
        }
    }

    IEnumerator goinit()
    {

        // Gives the hits dealt in init time to land before the celebration starts.
        yield return new WaitForSeconds(0.4f);
        if (isWin)
        {
            caidai.SetActive(true);
            // Keeps caidai's x and z and moves only its y near the top of the screen.
            caidai.transform.position = new Vector3(caidai.transform.position.x, caidaieff.y, caidai.transform.position.z);
            CharacterBase[] characters = (CharacterBase[])FindObjectsOfType(typeof(CharacterBase));
            // Own units except the Camp switch to the Win state, each with its own animation speed
            // between 0.6 and 1.2, so they do not move in step.
            foreach (var character in characters)
            {
                if (character.mylayer == (int)Chacter.Camp && character.thisCharacater != Chacter.Camp)
                {
                    character._CharecterStates = CStates.Win;
                    character.anima.timeScale = Random.Range(0.6f, 1.2f);
                }
            }
        }
        else
        {
            CharacterBase[] characters = (CharacterBase[])FindObjectsOfType(typeof(CharacterBase));
            foreach (var character in characters)
            {
                // On a loss every enemy except EGate celebrates instead.
                if (character.mylayer == (int)Chacter.Enemy)
                {
                    if (character.thisCharacater == Chacter.EGate)
                    {
                    }
                    else
                    {
                        character._CharecterStates = CStates.Win;
                        character.anima.timeScale = Random.Range(0.6f, 1.2f);
                    }
                }

            }
        }

        Time.timeScale = 1;
        if (Global.isShowBan && Global.LevelUnlock >= 5)
        {
        }
        yield return new WaitForSeconds(1);
        // Blur, then the black backdrop, then the dialog pops open with a back ease.
        Global.blurBg();

        blackBg.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(container.gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.2f);
        if (isWin)
        {
            // After the unlocking win of stage 2 the map button is hidden, leaving only the
            // upgrade button.
            if (Global.LevelNow == 3 && Global.LevelUnlock == 3)
            {
                mapBtn.gameObject.SetActive(false);
            }
            LeanTween.moveLocalY(qizhiL.gameObject, -31, 1).setEase(LeanTweenType.easeOutBack);
            NGUITools.PlaySound(AudioSourceScript.Audiolib.ENKInOutSd[0]);
            LeanTween.moveLocalX(huangguan, 2f, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.rotateZ(huangguan, 0f, 0.5f).setEase(LeanTweenType.easeOutBack);
            yield return new WaitForSeconds(0.5f);
            // Stars appear one by one, 0.3 s apart, using the same MaxNum thresholds as init.
            // Example: a MaxNum between score2star and score3star shows two stars.
            if (Global.MaxNum >= JMFUtils.wc.score1star)
            {
                StarShow starShow = star1.GetComponent<StarShow>();
                starShow.Do_show();
                NGUITools.PlaySound(AudioSourceScript.Audiolib.levelsAudio[0]);
                yield return new WaitForSeconds(0.3f);
            }
            if (Global.MaxNum >= JMFUtils.wc.score2star)
            {
                StarShow starShow = star2.GetComponent<StarShow>();
                starShow.Do_show();
                NGUITools.PlaySound(AudioSourceScript.Audiolib.levelsAudio[1]);
                yield return new WaitForSeconds(0.3f);
            }
            if (Global.MaxNum >= JMFUtils.wc.score3star)
            {
                StarShow starShow = star3.GetComponent<StarShow>();
                starShow.Do_show();
                NGUITools.PlaySound(AudioSourceScript.Audiolib.levelsAudio[2]);
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(0.3f);
            // The crown grows to full size, then slides up to y 177.
            iTween.ScaleTo(huangguan, Vector3.one, 0.4f);
            yield return new WaitForSeconds(0.5f);
            LeanTween.moveLocalY(huangguan, 177f, 0.5f);
        }
        else
        {
            LeanTween.moveLocalY(shizijia, 28, 3);
        }
        // Both buttons fade in over 1 s while sliding to their final x.
        TweenAlpha.Begin(upbtn.gameObject,1,1);
        TweenAlpha.Begin(mapBtn.gameObject,1,1);
        LeanTween.moveLocalX(upbtn.gameObject, -87f, 1f);
        LeanTween.moveLocalX(mapBtn.gameObject, 101f, 1f);
        // Runs whenever LevelNow is 3 at this point. upbtn is forced active before the teach3
        // tutorial spawns.
        if (Global.LevelNow == 3)
        {
            yield return new WaitForSeconds(0.8f);
            upbtn.gameObject.SetActive(true);
            Instantiate(Resources.Load("other/teach3"));
        }
    }

    void setBlurSize(float t)
    {
        camblur.blurSize = t;
    }

    public void gomap()
    {
        NGUITools.PlaySound(Global.ADO_Click);
        loading.nextSense = "map";
        closeTit();
    }
    public void goUpgrade()
    {
        NGUITools.PlaySound(Global.ADO_Click);   
        loading.nextSense = "upgrade";
        closeTit();
    }

    /// <summary>
    /// Shrinks the dialog over 0.2 s, with onCloseDone running when the tween ends, and fades the
    /// battle music to 0 over 1 s.
    /// </summary>
    void closeTit()
    {
        LeanTween.scale(container.gameObject, new Vector3(0, 0, 1f), 0.2f).setEase(LeanTweenType.easeInBack).setOnComplete(onCloseDone);
        if (Global.MusicEff)
        {
            iTween.AudioTo(JMFUtils.gm.audioScript.player.gameObject, 0, 1, 1);
        }
    }



    /// <summary>
    /// The loading prefab created here reads the loading.nextSense value set by gomap or goUpgrade.
    /// </summary>
    void onCloseDone()
    {
        Instantiate(Resources.Load("loading"));
        container.gameObject.SetActive(false);
        // Lowering this camera to -1 first keeps it from being picked. topDepth starts at -1, and only
        // a strictly greater depth replaces it.
        uic.GetComponent<Camera>().depth = -1;
        float topDepth = -1;
        UICamera topCamera = null;
        foreach (var item in uiCameras)
        {
            // Skips cameras destroyed since Start, which Unity reports as null.
            if (item != null)
            {
                if (item.gameObject.GetInstanceID() != this.gameObject.GetInstanceID())
                {
                    if (topDepth < item.GetComponent<Camera>().depth)
                    {
                        topDepth = item.GetComponent<Camera>().depth;
                        topCamera = item;
                    }
                }
            }
        }
        // topDepth stays -1 when no other camera has a depth above -1; only then is the game-UI pause
        // flag cleared.
        if (topDepth == -1)
        {
            if (JMFUtils.gm != null)
                JMFUtils.gm.isGameUIZhanting = false;//控制UI的标识
        }
        if (topCamera != null)
        {
            topCamera.enabled = true;
        }
        Global.isUI = false;
        StageOver = false;
        // Destroys the dialog only after the other camera is re-enabled and both flags are reset.
        Destroy(this.gameObject);

    }
}
