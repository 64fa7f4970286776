using System;
using System.Collections.Generic;
using System.IO;

namespace Zalvedor.Core.S63.Permits
{
    /// <summary>
    /// A permit file: one line per cell, "name,encryptedKey1,encryptedKey2"; lines starting with ':'
    /// are section headers and blank lines are skipped.
    /// </summary>
    public sealed class Permit
    {
        private readonly List<PermitEntry> entries = new List<PermitEntry>();

        public static Permit Load(string fileName)
        {
            Permit permit = new Permit();
            foreach (string line in File.ReadAllLines(fileName))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith(":", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] parts = text.Split(',');
                if (parts.Length < 3)
                {
                    throw new InvalidDataException(string.Format("Malformed permit line '{0}'.", text));
                }
                permit.entries.Add(new PermitEntry(parts[0].Trim(), new PermitPair(parts[1].Trim(), parts[2].Trim())));
            }
            return permit;
        }

        /// <summary>
        /// Finds the entry for a cell name; names are compared without regard to case.
        /// </summary>
        public bool Contains(string name, out PermitEntry entry)
        {
            entry = entries.Find(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
            return entry != null;
        }
    }

    public sealed class PermitEntry
    {
        public PermitEntry(string name, PermitPair pair)
        {
            Name = name;
            Pair = pair;
        }

        public string Name { get; private set; }

        public PermitPair Pair { get; private set; }
    }

    /// <summary>
    /// The two encrypted cell keys of a permit, as Base64 text.
    /// </summary>
    public sealed class PermitPair
    {
        public PermitPair(string encryptedKey1, string encryptedKey2)
        {
            EncryptedKey1 = encryptedKey1;
            EncryptedKey2 = encryptedKey2;
        }

        public string EncryptedKey1 { get; private set; }

        public string EncryptedKey2 { get; private set; }
    }
}
