/*
 * Asks the Android activity for a rewarded video, passing this object's name. When the callback
 * reports "1", it records the watch and multiplies the end-screen coin gain through
 * MultiplyCoinEarn.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreenMultiplyGain : MonoBehaviour
{
    /// <summary>
    /// Because the field is static, it is shared by all instances and stays set until other code
    /// clears it.
    /// </summary>
    public static bool watchedVideo;

    public void AdRequest()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        jo.Call("showVideo", transform.name);
        print("激励");
     }

    private void Success()
    {
      
    }
   public void SuccessMultiply()
    {
        MultiplyCoinEarn.instance.OnClickMultiply();
    }

     

 /// <summary>
 /// Any code other than "1" is ignored, so the gain is left unchanged.
 /// </summary>
 public void videoCallBack(string code)
    {
        if (code == "1")
        {
            watchedVideo = true;
            MultiplyCoinEarn.instance.OnClickMultiply();
        }
   }
}
