/*
 * Drives the settings panel. SettingLayerInit restores the music and sound toggles from
 * PlayerPrefs and then calls PanelInit. The two value-change handlers keep each pair of on/off
 * indicator objects and the stored 0/1 flag in step. The back button turns the animator on and
 * starts the Close coroutine. The other buttons forward to GameController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SettingLayerController : PanelController {
    /// <summary>
    /// Assigned in Awake, so other scripts reach the panel only after it has woken; a later
    /// instance overwrites it.
    /// </summary>
    public static SettingLayerController _instance;
    public GameObject musicToggleOn, musicToggleOff, soundToggleOn, soundToggleOff;
    public Toggle soundToggle, musicToggle;
    public GameObject howToPlayPanelGo;
    public Animator animator;
    void Awake()
    {
        _instance = this;
    }
    public void SettingLayerInit(){
        // GetInt returns 0 for a missing key, so on first run both settings start off; only a
        // stored 1 counts as on.
        int musicState = PlayerPrefs.GetInt("musicState");
        int soundState = PlayerPrefs.GetInt("soundState");
        if (musicState == 1)
        {
            musicToggle.isOn = true;
            // The handler is called directly so the indicators and prefs are refreshed even when
            // isOn already held this value.
            OnMusicValueChange(true);
        }
        else
        {
            musicToggle.isOn = false;
            OnMusicValueChange(false);
        }
        if (soundState == 1)
        {
            soundToggle.isOn = true;
            OnSoundValueChange(true);
        }
        else
        {
            soundToggle.isOn = false;
            OnSoundValueChange(false);
        }
        
        PanelInit();
       
    }
    public void OnSoundValueChange(bool isOn)
    {
        int state = PlayerPrefs.GetInt("soundState");
        // Exactly one of the two indicator objects stays active.
        soundToggleOn.SetActive(isOn);
        soundToggleOff.SetActive(!isOn);
        if (isOn)
        {
            PlayerPrefs.SetInt("soundState", 1);
        }
        else
        {
            PlayerPrefs.SetInt("soundState", 0);
        }
    }
    public void OnMusicValueChange(bool isOn)
    {
        int state = PlayerPrefs.GetInt("musicState");
        musicToggleOn.SetActive(isOn);
        musicToggleOff.SetActive(!isOn);
        if (isOn)
        {
            PlayerPrefs.SetInt("musicState", 1);
        }
        else
        {
            PlayerPrefs.SetInt("musicState", 0);
        }
    }
    public void OnHowToPlayBtnClickListener()
    {
        GameController._instance.OnHowToPlayButtonClickListener();
    }
    public void OnBackBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        // Re-enables the animator that CloseAnimator switches off, before closing.
        animator.enabled = true;
        StartCoroutine(Close());
    }
    public override void ShowAD()
    {
        // The interstitial is requested only when the current layer is the home layer; otherwise
        // nothing happens.
        if (GameInfo._instance.currentLayer == CurrentLayer.HomeLayer)
        {
            PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "backmain");
        }
    }
    public void CloseAnimator()
    {
        animator.enabled = false;
    }
    public void OnFacebookLoginBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        GameController._instance.OnFacebookBtnClickListener();
    }
    public void OnShareBtnClickListener()
    {
        GameController._instance.OnShareButtonClickListener();
    }
    
    public void OnContactUsBtnClickListener()
    {
        GameController._instance.OnContactUsButtonClicklistener();
    }
}
