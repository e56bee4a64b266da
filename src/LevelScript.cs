/*
 * Sets up a puzzle level. Awake builds the battle roster from the chosen army plus Coins and
 * attaches the item UI under the camera anchor. Start locks input, reads the coin rate and starts
 * domove, which unlocks play after a delay. doexit slides the board away and destroys the level
 * object.
 */
using UnityEngine;
using System.Collections;
using Umeng;

public class LevelScript : MonoBehaviour
{

    public Camera tkcamera;
    public tk2dCameraAnchor tk2danchor;
    public GameManager gameManager;
    public WinningConditions winning;

    public Camera gameCamera;
    public tk2dCamera tk2dcam;
    Vector3 screenOrigin;
    gameItemUI gmui;
    void Awake()
    {

        tkcamera.transform.parent = this.transform;
        screenOrigin = this.gameCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0));
        Global.Cansuggestion = true;
        BattleManager.initBattle();

            // Level 1 always uses the three starter troops, whatever was saved.
            if (Global.LevelNow == 1)
            {
                Global.ChoosenArmy.Clear();
                Global.ChoosenArmy.Add(Chacter.Peasants.ToString());
                Global.ChoosenArmy.Add(Chacter.Swordsmen.ToString());
                Global.ChoosenArmy.Add(Chacter.Pikemen.ToString());
            }
            // Coins is appended after the check above; each roster name must parse as a Chacter,
            // or Enum.Parse throws.
            Global.ChoosenArmy.Add("Coins");
			
        BattleManager.InbattleChacter.Clear();
        foreach (string characterStr in Global.ChoosenArmy)
        {
            BattleManager.InbattleChacter.Add(
                (Chacter)System.Enum.Parse(typeof(Chacter), characterStr));
        }
       

        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("UI/gameItemUI"));
        obj.transform.parent = tk2danchor.transform;
        obj.transform.localPosition = new Vector3(7.732653f,23.56473f,18f);
        gmui = obj.GetComponent<gameItemUI>();

    }
	
	
	 IEnumerator TopFootmove() {

         yield return new WaitForSeconds(2.2f);

    }

    void Start()
    {
        // The cameras stay off and input stays blocked until domove turns them back on, about 4.4
        // s in total.
        this.gameCamera.enabled = false;
        this.tkcamera.enabled = false;
        gameManager.isGameOver = true;
        JMFUtils.gm.canMove = false;
        StartCoroutine("domove");
      
        winning.movesText = gmui.movesTxtObject;

        // The first field of the Coins slot string is its level, e.g. "0,0,0,0,0,0" gives
        // getData(Coins, 0).x.
        string characterLevels = Global.CharactersSlot[Chacter.Coins.ToString()];
		string[] levels=characterLevels.Split(',');
		
		if(levels.Length>0)
		{
            Global.Coinsper = (int)AttackValues. getData(Chacter.Coins, int.Parse(levels[0])).x;
        }
        if (Global.LevelNow != 1)
        {
         GameObject.Instantiate(Resources.Load("UI/startshanzuozi"));
        }
        Global.PazzleCam=tkcamera;
        GA.StartLevel(Global.LevelNow.ToString());
    }


    IEnumerator domove()
    {
        yield return new WaitForSeconds(0.1f);
        this.gameCamera.enabled = true;
        this.tkcamera.enabled = true;
        if (Global.MusicEff)
        {
            iTween.AudioTo(JMFUtils.gm.audioScript.player.gameObject, 0.5f, 1f, 1f);
            JMFUtils.gm.audioScript.player.clip = JMFUtils.gm.audioScript.audioLib.bgm;
            JMFUtils.gm.audioScript.player.Play();
        }
        // Input stays locked for another 4.3 s after the cameras are turned on.
        yield return new WaitForSeconds(1.8f);
        yield return new WaitForSeconds(2.5f);

        gameManager.isGameOver = false;
        JMFUtils.gm.canMove = true;

       
    }
    public void doexit()
    {
        // The camera is disabled when the 0.6 s tween ends, before the object is destroyed at 0.8
        // s.
        LeanTween.moveLocalX(gameManager.gameObject, gameManager.transform.position.x + 40, 0.6f).setEase(LeanTweenType.easeInBack).setOnComplete(this.onExitTweenDone);

        Destroy(this.gameObject, 0.8f);
    }
    void onExitTweenDone()
    {
        this.gameCamera.enabled = false;
    }
    void Update()
    {
    }

}
