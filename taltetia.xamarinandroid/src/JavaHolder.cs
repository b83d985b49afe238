/*
 * Wraps any managed object as a Java.Lang.Object, exposing it through Instance for
 * ObjectTypeConvert.Cast.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace taltetia.xamarinandroid
{
    public class JavaHolder : Java.Lang.Object
    {
        public object Instance { get; set; }

        public JavaHolder(object instance)
        {
            this.Instance = instance;
        }
    }
}
