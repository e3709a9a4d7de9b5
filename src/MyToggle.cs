using UnityEngine;
using UnityEngine.UI;

public class MyToggle : MonoBehaviour {

    GameObject SoundOn;
    GameObject SoundOff;
    private Toggle toggle;

    //这里是按钮点击声音
    public AudioSource buttonSound;

    private int soundState;

    void Start()
    {
        SoundOn = transform.Find("SoundOn").gameObject;
        SoundOff = transform.Find("SoundOff").gameObject;
        toggle = GetComponent<Toggle>();

        // Reads "soundState", the key PlayerPrefsManager defaults and the settings layer stores, so
        // the toggle starts in the stored state.
        soundState = PlayerPrefs.GetInt("soundState");
        if(soundState == 0)
        {
            toggle.isOn = false;
            OnValueChange(false);
        }
        else
        {
            toggle.isOn = true;
            OnValueChange(true);
        }

    }
	
    public void OnValueChange(bool isOn)
    {
        SoundOn.SetActive(isOn);
        SoundOff.SetActive(!isOn);
    }
}
