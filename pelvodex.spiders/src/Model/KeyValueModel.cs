/*
 * Pairs a key with a value and an IsEnableClick flag.
 */
namespace pelvodex.spiders.Model
{
    public class KeyValueModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsEnableClick { get; set; }
    }
}
