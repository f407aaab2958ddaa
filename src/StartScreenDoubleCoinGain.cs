/*
 * Asks the Android activity for a rewarded video, passing this object's name. When the callback
 * reports "1", it calls UIManager's OnclickDoubleCoin with true and 0 to double the start-screen
 * coin gain.
 */
using UnityEngine;
using UnityEngine.UI;


public class StartScreenDoubleCoinGain : MonoBehaviour
{
    public void AdRequest()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
       jo.Call("showVideo", transform.name);
    }

    private void Success()
    {
        UIManager.Instance.OnclickDoubleCoin(true, 0f);
    }

   public void SuccessOnDouble()
    {
      UIManager.Instance.OnclickDoubleCoin(true, 0f);
    } 

   /// <summary>
   /// Only "1" counts as success; any other code leaves the coin gain alone.
   /// </summary>
   public void videoCallBack(string code)
    {
       if (code == "1")
       {
           Success();
       }
    }
}
