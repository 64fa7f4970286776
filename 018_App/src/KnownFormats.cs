/*
 * Maps five fixed Guid identifiers to short kind names and back, and flags which kinds are
 * enabled. GetKindName and ParseKind reverse each other for the five known ids. An unknown id
 * becomes its Guid string, which ParseKind then rejects.
 */
using System;

namespace App
{
    public static class KnownFormats
    {
        public static Guid PrimaryId = Guid.Parse("0180fb1d-0029-4bc8-8902-ae8bd3f1b562");
        public static Guid SecondaryId = Guid.Parse("01D2EB9B-E90E-4284-9AAE-BD3E8864654E");
        public static Guid TertiaryId = Guid.Parse("fe559c3c-0bdb-4620-8a30-dee8ae0129c6");
        public static Guid QuaternaryId = Guid.Parse("33b94beb-1945-442a-8d64-a5cea7367002");
        public static Guid QuinaryId = Guid.Parse("2e3ce2e6-fadf-4e39-8f40-36993de6624d");
        /// <summary>
        /// Compares against each field in turn; an id matching none of them yields the Guid's
        /// default string form instead of a name.
        /// </summary>
        public static string GetKindName(Guid id)
        {
            if (id.Equals(PrimaryId)) return "basic";
            else if (id.Equals(SecondaryId)) return "date";
            else if (id.Equals(TertiaryId)) return "ext_base";
            else if (id.Equals(QuaternaryId)) return "base_date";
            else if (id.Equals(QuinaryId)) return "ext_base_date";
            else return id.ToString();
        }
        /// <summary>
        /// Only TertiaryId and QuinaryId give true; the other three known ids and any unknown id
        /// give false.
        /// </summary>
        public static bool IsEnabled(Guid id)
        {
            if (id.Equals(PrimaryId)) return false;
            else if (id.Equals(SecondaryId)) return false;
            else if (id.Equals(TertiaryId)) return true;
            else if (id.Equals(QuaternaryId)) return false;
            else if (id.Equals(QuinaryId)) return true;
            else return false;
        }
        /// <summary>
        /// Matching is exact and case-sensitive; any other string, null included, throws
        /// ArgumentException with the name as its message.
        /// </summary>
        public static Guid ParseKind(string name)
        {
            var kind = name;
            switch (kind)
            {
                case "basic":
                    return PrimaryId;
                case "ext_base":
                    return TertiaryId;
                case "date":
                    return SecondaryId;
                case "base_date":
                    return QuaternaryId;
                case "ext_base_date":
                    return QuinaryId;
                default:
                    throw new ArgumentException(name, ("cell tree type"));
            }
        }
        /// <summary>
        /// Same mapping as ParseKind except that "ext_base_date" falls to the default case and
        /// throws.
        /// </summary>
        public static Guid ParseLegacyKind(string name)
        {
            switch (name)
            {
                case ("basic"):
                    return PrimaryId;
                case ("ext_base"):
                    return TertiaryId;
                case ("date"):
                    return SecondaryId;
                case ("base_date"):
                    return QuaternaryId;
                default:
                    throw new ArgumentException(name, ("cell tree type"));
            }
        }
    }
}
