/*
 * Converts strings to values of the enum T. One overload throws on failure, and the others return
 * a caller's default or null instead. It also lists every value of T and reads a member's
 * DescriptionAttribute text. The struct constraint does not restrict T to enums, so the Enum calls
 * throw at run time for other types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace App.Checksums
{
	public static class EnumParser<T> where T : struct //inspired by http://stackoverflow.com/questions/16100/how-to-convert-a-string-to-an-enum-in-c-sharp
    {
        public static T Parse(string value, T defaultValue)
        {
            // ignoreCase is true exactly when the value read at offset 60 is nonzero.
            return Parse(value, EmbeddedResourceReader.ReadInt32(60) != (0), defaultValue);
        }
        public static T? TryParse(string value) //http://stackoverflow.com/questions/6925143/c-sharp-equivalent-of-generic-type-constraints-of-struct-or-class-for-nullable
        {
			return TryParse(value, EmbeddedResourceReader.ReadInt32(64) != (0));
        }

       
        public static T Parse(string value, bool ignoreCase = false) 
        {
            // Throws on null, empty or unmatched input, unlike the other overloads.
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }
      
        public static T Parse(string value, bool ignoreCase, T defaultValue) 
        {
			if ((value == null))
			{
				return defaultValue;
			}
			T result = defaultValue;
			// TryParse sets result to default(T) on failure, which is why defaultValue is assigned
			// again.
			if (!System.Enum.TryParse<T>(value, ignoreCase, out result))
			{
				result = defaultValue;
			}
			return result;
        }
        public static IList<T> GetValues()
        {
            return EnumerateValues().ToList();
        }
        public static T? TryParse(string value, bool ignoreCase)
        {
            T parsedEnum;
            if (Enum.TryParse<T>(value, ignoreCase, out parsedEnum))
            {
                return parsedEnum;
            }
            else
            {
                // Numeric strings parse successfully even when no named member has that value.
                return (T?)null;
            }
        }

        public static IEnumerable<T> EnumerateValues()
        {//http://stackoverflow.com/questions/13715931/get-all-possible-enum-values-with-a-method
            foreach (object item in Enum.GetValues(typeof(T)))
            {
                // Lazy: each enumeration calls Enum.GetValues again.
                yield return (T)item;
            }
        }

        public static string GetDescription(T value)
        {
            string description = EmptyString.Text;
            // A value with no single named member, such as an undefined number, makes GetMember
            // return an empty array, and the indexing then throws.
            object[] attributes = typeof(T).GetMember(value.ToString())[EmbeddedResourceReader.ReadInt32(72)].GetCustomAttributes(typeof(DescriptionAttribute), EmbeddedResourceReader.ReadInt32(76) != 0);
            if (attributes.Length != 0)
            {
                // Without the attribute, the method returns EmptyString.Text.
                description = ((DescriptionAttribute)attributes[EmbeddedResourceReader.ReadInt32(80)]).Description;
            }
            return description;
        }
    }
}
