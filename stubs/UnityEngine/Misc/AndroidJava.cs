// Stand-in for the Unity engine: AndroidJavaClass / AndroidJavaObject over a tiny simulated Android side
// (the player activity, its package manager and package info); other Java members throw as a missing one would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (className == "android.content.pm.PackageInfo")
            {
                fields["versionName"] = Application.version;
                // versionCode is the app version with its dots removed, so "1.2.3" gives 123 and a
                // version that fails to parse gives 0; on a device it comes from the build.
                int.TryParse(Application.version.Replace(".", ""), out int code);
                fields["versionCode"] = code;
                fields["packageName"] = args.Length > 0 ? args[0] : Application.identifier;
            }
        }

        public T Get<T>(string fieldName)
        {
            if (!fields.TryGetValue(fieldName, out object v))
                throw Missing("field " + fieldName);
            return (T)v;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object r;
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getPackageManager":
                    r = new AndroidJavaObject("android.content.pm.PackageManager");
                    break;
                case "android.app.Activity.getPackageName":
                    r = Application.identifier;
                    break;
                case "android.content.pm.PackageManager.getPackageInfo":
                    if (!Application.identifier.Equals(args[0]))
                        throw new Exception("AndroidJavaException: android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
                    r = new AndroidJavaObject("android.content.pm.PackageInfo", args[0]);
                    break;
                default:
                    throw Missing("method " + methodName);
            }
            return (T)r;
        }

        protected Exception Missing(string what)
        {
            return new Exception("AndroidJavaException: java.lang.NoSuchMethodError: no " + what + " in " + className);
        }

        /// <summary>
        /// This stub's Dispose is empty, while Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw Missing("static field " + fieldName);
        }
    }
}
