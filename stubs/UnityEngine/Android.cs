// Stand-in for the Unity engine: the Android JNI bridge. This host is no Android player: the types exist so that
// the project compiles, and any call says so.
using System;

namespace UnityEngine {
    public class AndroidJavaObject : IDisposable {
        public AndroidJavaObject(string className, params object[] args) { }
        static Exception NoJava() { return new PlatformNotSupportedException("no Java VM in this host"); }
        public T Call<T>(string methodName, params object[] args) { throw NoJava(); }
        public void Call(string methodName, params object[] args) { throw NoJava(); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(); }
        public T GetStatic<T>(string fieldName) { throw NoJava(); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
