using System;
using Utilities;

namespace ComicDown.Model
{
    /// <summary>
    /// A comic's name with its pinyin initials. It converts to and from string, and lists sort it
    /// by pinyin.
    /// </summary>
    public class NameValue : IComparable<NameValue>
    {
        public string Name { get; set; }
        public string PinYinName { get; set; }

        public NameValue(string name)
        {
            Name = name;
            PinYinName = ChineseCharHelper.GetPinyin(name);
        }

        public static implicit operator NameValue(string name)
        {
            return new NameValue(name);
        }

        public static implicit operator string(NameValue value)
        {
            return value == null ? null : value.Name;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// By pinyin, then by name where the pinyin is the same.
        /// </summary>
        public int CompareTo(NameValue other)
        {
            int result = string.CompareOrdinal(PinYinName, other.PinYinName);
            return result != 0 ? result : string.CompareOrdinal(Name, other.Name);
        }

        /// <summary>
        /// True when the name or the pinyin holds the key as written.
        /// </summary>
        public bool Contains(string key)
        {
            return Name.Contains(key) || PinYinName.Contains(key);
        }
    }
}
