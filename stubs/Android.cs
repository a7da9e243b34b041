// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): a device with no other apps installed.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string javaName;
        public AndroidJavaObject(string className) { javaName = className; }

        /// <summary>
        /// Every call answers a non-null object, except a package lookup: Android's
        /// getLaunchIntentForPackage gives null for a package that is not installed, and none is.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
            => methodName == "getLaunchIntentForPackage" ? default : (T)(object)new AndroidJavaObject(javaName + "." + methodName);
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(javaName + "." + fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
