/*
 * Wraps a record with a size and an entry list, and runs name-based checks over that list. Each
 * check gathers message strings into a new list and returns it, with an empty list when nothing
 * matches. The checks look up entries by name through EntryList and, for control fields, read
 * items by mnemonic. Message prefixes, a comparison name and numeric thresholds come from
 * PackedStringReader and ResourceBlob.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Archive
{
    public sealed class Package : RecordBase
    {
            /// <summary>
            /// Every check method calls into this list, so it must be assigned first; only ToString
            /// allows it to be null.
            /// </summary>
            public EntryList Entries;

            public uint Size { get; internal set; }

            /// <summary>
            /// string.Concat treats the null element as empty, so a package without entries still
            /// renders its prefix, size and base text.
            /// </summary>
            public override string ToString()
            {
                return string.Concat(new[]
                {
                    PackedStringReader.ReadString(1974),
                    Size.ToString(),
                    Environment.NewLine,
                    base.ToString(),
                    Entries == null ? null : Entries.ToString()
                });
            }

            /// <summary>
            /// Adds one message for each requested tag that has no entry; a repeated tag in the
            /// input gives a repeated message.
            /// </summary>
            public IEnumerable<string> FindMissingNames(string[] tags)
            {
                var ret = new List<string>();

                foreach (var tag in tags)
                {
                    if (Entries.FindByName(tag) == null)
                    {
                        ret.Add("Unable to find subfieldTag for generated/acquired tag " + tag);
                    }
                }

                return ret;
            }

            /// <summary>
            /// Removes every entry name found in types, so names [A, B, A] with types [A] leave
            /// [B]. Each remaining name equal to one packed name is then reported once for each
            /// time it occurs.
            /// </summary>
            public IEnumerable<string> MatchPatterns(IEnumerable<string> types)
            {
                var ret = new List<string>();

                // Working copy, so RemoveAll shrinks this list and not Entries.
                var names = Entries.Select(entry => entry.Name).ToList();

                foreach (var type in types)
                {
                    names.RemoveAll(name => name == type);
                }

                foreach (var name in names)
                {
                    if (name == PackedStringReader.ReadString(2181))
                    {
                        ret.Add(PackedStringReader.ReadString(2190) + name);
                    }
                }

                return ret;
            }

            /// <summary>
            /// Only the first entry with each name is checked, and names with no entry are skipped
            /// silently.
            /// </summary>
            public IEnumerable<string> FindDuplicateNames(IEnumerable<string> names)
            {
                var ret = new List<string>();

                foreach (var name in names)
                {
                    var entry = Entries.FindByName(name);

                    if (entry != null)
                    {
                        // Flags the entry when its section count is strictly above the stored
                        // integer limit.
                        if (entry.Sections.Count > ResourceBlob.ReadInt32(744))
                        {
                            ret.Add(name + PackedStringReader.ReadString(2241));
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// A missing control entry yields an empty result. Otherwise each mnemonic adds one
            /// message if it has no items, plus one message for every non-null item it has.
            /// </summary>
            public IEnumerable<string> CheckEntryNames(string controlFieldName, string[] controlFieldMnemonics)
            {
                var ret = new List<string>();

                var fieldControl = Entries.FindByName(controlFieldName);

                if (fieldControl != null)
                {
                    var mnemonics = controlFieldMnemonics;

                    for (var i = 0; i < mnemonics.Length; i ++)
                    {
                        var mnemonic = mnemonics[i];

                        var def = fieldControl.GetItemsNamed(mnemonic);

                        if (def.Count == 0)
                        {
                            ret.Add(PackedStringReader.ReadString(2260) + mnemonic);
                        }

                        foreach (var gaDefinition in def)
                        {
                            if (!gaDefinition.IsNull)
                            {
                                ret.Add(PackedStringReader.ReadString(2315) + mnemonic);
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Reports each item under a mnemonic whose value matches a stored integer, once per
            /// matching item.
            /// </summary>
            public IEnumerable<string> FindUnflaggedNames(string controlFieldName, string[] mnemonics)
            {
                var ret = new List<string>();

                var fieldControl = Entries.FindByName(controlFieldName);

                if (fieldControl != null)
                {
                    foreach (var mnemonic in mnemonics)
                    {
                        var def = fieldControl.GetItemsNamed(mnemonic);

                        if (def.Count != 0)
                        {
                            foreach (var d in def)
                            {
                                // The unsigned value is cast to int before comparing, so values
                                // above int.MaxValue compare as negative numbers.
                                if ((int)d.AsUInt32() == ResourceBlob.ReadInt32(760))
                                {
                                    ret.Add(PackedStringReader.ReadString(2380) + mnemonic);
                                }
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Gathers the distinct value tags across all sections of the control entry in
            /// first-seen order, then drops the listed mnemonics.
            /// </summary>
            public IEnumerable<string> ComputeDifference(string controlFieldName, string[] mnemonics)
            {
                var ret = new List<string>();

                var fieldControl = Entries.FindByName(controlFieldName);

                var present = new List<string>();

                if (fieldControl != null)
                {
                    foreach (var section in fieldControl.Sections)
                    {
                        foreach (var value in section)
                        {
                            if (!present.Contains(value.Tag))
                            {
                                present.Add(value.Tag);
                            }
                        }
                    }

                    foreach (var mnemonic in mnemonics)
                    {
                        // Tags in present are distinct, so one Remove call drops a mnemonic
                        // completely.
                        present.Remove(mnemonic);
                    }

                    foreach (var name in present)
                    {
                        // Of the tags left over, only the one matching a single packed name is
                        // examined, and it is reported when its item is null.
                        if (name == PackedStringReader.ReadString(2181))
                        {
                            if (fieldControl.GetItem(name).IsNull)
                            {
                                var item = fieldControl.GetItem(name);

                                ret.Add(PackedStringReader.ReadString(2435) + (item == null ? string.Empty : item.ToString()));
                            }
                        }
                    }
                }

                return ret;
            }
    }
}
