/*
 * Drives the upgrade screen. On start it opens the army tab without a click sound. When stage 3 is
 * both the current and the highest unlocked stage, it spawns a tutorial prefab. If sound is on, it
 * switches the shared music source to the map track, and it stores its own camera in
 * Global.PazzleCam. setMainMenu keeps one tab button selected and its container active, then
 * resets the scroll view. back goes to the map through the loading prefab, and buyCoins opens the
 * shop with shopType 0.
 */
using UnityEngine;

public class upgradeMain : MonoBehaviour
{
    public UpgradeMenuBtn armyBtn, campBtn, itemBtn;
    public GameObject armyContainer, campContainer, itemContainer;
    public UIScrollView scview;

    private AudioSource _AudioSource;

    public Camera upcam;

    void Awake()
    {
        // Strips the "(Clone)" suffix that Instantiate adds, so lookups by name see the plain
        // prefab name.
        this.gameObject.name = this.gameObject.name.Replace("(Clone)", string.Empty);
    }

    // Use this for initialization
    void Start()
    {
        setMainMenu(UpgradeMenuenum.Army, true);

        if (Global.LevelNow == 3 && Global.LevelUnlock == 3)
        {
            Instantiate(Resources.Load("other/teach4"));
        }

        _AudioSource = GameObject.Find("AudioSource").GetComponent<AudioSource>();
        if (Global.MusicEff)
        {
            // The clip is only swapped and restarted when a different track is playing, so
            // returning here while map music plays does not restart it.
            if (_AudioSource.clip != _AudioSource.GetComponent<AudioSourceScript>().map_music)
            {
                iTween.AudioTo(_AudioSource.gameObject, 0.5f, 1f, 0.5f);
                _AudioSource.clip = _AudioSource.GetComponent<AudioSourceScript>().map_music;
                _AudioSource.Play();
                _AudioSource.loop = true;
            }
        }

        Global.PazzleCam = upcam;
    }

    /// <summary>
    /// silent true suppresses the click sound; Start passes true so the tab opened by default is
    /// silent.
    /// </summary>
    public void setMainMenu(UpgradeMenuenum menu, bool silent = false)
    {
        if (!silent)
        {
            NGUITools.PlaySound(Global.ADO_Click);
        }
        switch (menu)
        {
            case UpgradeMenuenum.Army:
                armyBtn.setSelected(true);
                campBtn.setSelected(false);
                itemBtn.setSelected(false);
                armyContainer.SetActive(true);
                campContainer.SetActive(false);
                itemContainer.SetActive(false);
                break;
            case UpgradeMenuenum.Camp:
                armyBtn.setSelected(false);
                campBtn.setSelected(true);
                itemBtn.setSelected(false);
                armyContainer.SetActive(false);
                campContainer.SetActive(true);
                itemContainer.SetActive(false);
                break;
            case UpgradeMenuenum.Items:
                armyBtn.setSelected(false);
                campBtn.setSelected(false);
                itemBtn.setSelected(true);
                armyContainer.SetActive(false);
                campContainer.SetActive(false);
                itemContainer.SetActive(true);
                break;
        }
        // Runs after every switch, including a value that matches no case, so the scroll view
        // always returns to its start position.
        scview.ResetPosition();
    }

    public void back()
    {
        NGUITools.PlaySound(Global.ADO_Click);
        loading.nextSense = "map";
        Instantiate(Resources.Load("loading"));
    }

    public void buyCoins()
    {
        NGUITools.PlaySound(Global.ADO_Click);
        shop s = ((GameObject)Instantiate(Resources.Load("UI/shop"))).GetComponent<shop>();
        s.shopType = 0;
    }
}
