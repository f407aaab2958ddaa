// Stand-in for the game's Android activity: showVideo plays no video and sends videoCallBack with videoResult ("1" watched, "0" closed early) to the object it names.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static string videoResult = "1";

        /// <summary>
        /// Ignores fieldName and returns a new T; Unity reads the Java static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : new() => new T();

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "showVideo")
            {
                GameObject.Find((string)args[0]).SendMessage("videoCallBack", videoResult);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
