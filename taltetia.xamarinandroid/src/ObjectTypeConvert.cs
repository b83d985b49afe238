/*
 * Extension helpers for moving managed data through Android types: they wrap objects in JavaHolder
 * and unwrap them by reflection, and store models in a Bundle as Json.NET strings.
 */
using System;
using Android.OS;
using taltetia.xamarinandroid;
using Newtonsoft.Json;

namespace taltetia.xamarinandroid
{
    public static class ObjectTypeConvert
    {
        public static T Cast<T>(this Java.Lang.Object obj) where T : class
        {
            // Reads Instance by reflection on the runtime type; a missing property or a value not
            // of type T yields null.
            var propertyInfo = obj.GetType().GetProperty("Instance");
            return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
        }

        public static Java.Lang.Object CastToJavaObject(this object obj)
        {
            if (Equals(obj, null) && !typeof(object).IsValueType)
            {
                return null;
            }
            return new JavaHolder(obj);
        }

        public static void PutJsonModel<T>(this Bundle bundle, string key, T obj)
        {
            bundle.PutString(key, JsonConvert.SerializeObject(obj));
        }

        public static T GetJsonModel<T>(this Bundle bundle, string key)
        {
            return JsonConvert.DeserializeObject<T>(bundle.GetString(key));
        }
    }
}
