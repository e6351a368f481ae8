// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject). This is not an Android
// device: as in a Unity player or editor off Android, no Java class can be reached, so
// constructing an AndroidJavaClass throws, and no AndroidJavaObject can ever be obtained.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        private static Exception NoJava() { return new Exception("JNI: Init'd AndroidJavaObject with null ptr!"); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NoJava(); }
        public FieldType Get<FieldType>(string fieldName) { throw NoJava(); }
        public FieldType GetStatic<FieldType>(string fieldName) { throw NoJava(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new Exception("JNI: Init'd AndroidJavaClass with null ptr!");
        }
    }
}
