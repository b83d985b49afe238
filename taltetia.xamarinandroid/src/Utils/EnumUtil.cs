/*
 * Adds an extension method that reads an enum value's DescriptionAttribute text through
 * reflection.
 */
using System;

namespace taltetia.xamarinandroid.Utils
{
    /// <summary>        
    /// 枚举扩展
    /// </summary>     
    public static class EnumUtil
    {
        /// <summary>      
        /// 获取枚举的描述     
        /// </summary>
        /// <param name="em">枚举</param>
        /// <returns>字符串</returns>
        public static string GetDescription(this Enum em)
        {
            // A value with no named member, such as a cast number, gives digits from ToString, so
            // no field matches and the result is an empty string.
            var field = em.GetType().GetField(em.ToString());

            if (field is null)
            {
                return string.Empty;
            }

            object[] attributes = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            string description = string.Empty;
            // If several attributes came back, the last one wins; with none, the empty string is
            // returned.
            foreach (System.ComponentModel.DescriptionAttribute attribute in attributes)
            {
                description = attribute.Description;
            }
            return description;
        }
    }
}
