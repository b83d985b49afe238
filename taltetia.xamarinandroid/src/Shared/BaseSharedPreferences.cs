/*
 * Wraps an Android SharedPreferences file as string storage. Every typed getter and setter
 * converts to and from text and goes through Get or Set. Get maps a missing, empty or unreadable
 * value to the caller's default.
 */
using Android.App;
using Android.Content;
using System;

namespace taltetia.xamarinandroid.Shared {
    public class BaseSharedPreferences {
        private ISharedPreferences sp;

        private static BaseSharedPreferences instance;

        private BaseSharedPreferences(Context context, string fileName) {
            sp = context.GetSharedPreferences(fileName, FileCreationMode.Private);
        }

        /// <summary>
        /// Returns the static instance when one is set. Otherwise it builds a new wrapper for
        /// fileName and does not keep it in the static field.
        /// </summary>
        public static BaseSharedPreferences Instance(Context context, string fileName) {
            if (instance == null) {
                return new BaseSharedPreferences(context, fileName);
            }
            return instance;
        }

        public string Get(string key, string defValue) {
            try {
                string result = sp.GetString(key, defValue);
                return string.IsNullOrEmpty(result) ? defValue : result;
            }
            catch (Exception) {
                return defValue;
            }
        }

        public int GetInt(string key, int defValue) {
            // Only a missing or empty value falls back to defValue, and a stored non-numeric text
            // makes int.Parse throw. SetInt(key, 5) stores 5 as text and reads back as 5.
            return int.Parse(Get(key, defValue.ToString()));
        }

        public string GetString(string key, string defValue) {
            return Get(key, defValue);
        }

        public DateTime GetDateTime(string key) {
            // The default is DateTime.MinValue turned into text and parsed back. ToString and
            // Parse both use the current culture.
            return DateTime.Parse(Get(key, DateTime.MinValue.ToString()));
        }

        public bool GetBool(string key, bool defValue) {
            return bool.Parse(Get(key, defValue.ToString()));
        }

        public void Set(string key, string value) {
            var edit = sp.Edit();
            try {
                edit.PutString(key, value);
            }
            catch (Exception) {
                // If the write fails, an empty string is stored, which Get later reads back as the
                // default.
                edit.PutString(key, "");
            }
            edit.Apply();
        }

        public void SetString(string key, string value) {
            Set(key, value);
        }

        public void SetInt(string key, int value) {
            Set(key, value.ToString());
        }

        public void SetDateTime(string key, DateTime value) {
            Set(key, value.ToString());
        }

        public void SetBool(string key, bool value) {
            Set(key, value.ToString());
        }
    }
}
