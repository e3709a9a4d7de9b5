/*
 * Classifies the device by screen diagonal in inches, the pixel diagonal divided by dpi, returning
 * AndroidPad at 7 inches or more and AndroidPhone otherwise.
 */
using UnityEngine;

public class JudgeDeviceType {

	public JudgeDeviceType()
    {
         
    }

    public static DeviceType Judge()
    {
        // Example: 1080 by 1920 at 400 dpi gives about 2203 / 400 = 5.5 inches, a phone.
        float screenInch = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        if(screenInch >= 7.0f)
        {
           return DeviceType.AndroidPad;
        }
        else
        {
            return DeviceType.AndroidPhone;
        }
        
    }
}
