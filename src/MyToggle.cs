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

        // Reads "SoundState", while PlayerPrefsManager sets a default for "soundState"; keys are
        // case-sensitive, so a missing key reads 0 and the toggle starts off.
        soundState = PlayerPrefs.GetInt("SoundState");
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
    }
}
