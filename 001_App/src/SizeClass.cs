/*
 * Places a byte size into one of five classes, using threshold and class values that
 * EmbeddedDataReader.ReadInt32 reads at fixed offsets. Equality, hashing and ordering use only the
 * stored class value, and ToString maps that value to a display text.
 */
using System;

namespace App
{
    public sealed class SizeClass : IEquatable<SizeClass>, IComparable<SizeClass>
    {
        private readonly int _sizeClass;

        /// <summary>
        /// Thresholds are checked in order and the first bound greater than size decides the class.
        /// A size at or above the last bound gets the value read at offset 968.
        /// </summary>
        public SizeClass(long size)
        {
            if (size < EmbeddedDataReader.ReadInt32(936))
            {
                _sizeClass = EmbeddedDataReader.ReadInt32(940);
                return;
            }

            if (size < EmbeddedDataReader.ReadInt32(944))
            {
                _sizeClass = EmbeddedDataReader.ReadInt32(948);
                return;
            }

            if (size < EmbeddedDataReader.ReadInt32(952))
            {
                _sizeClass = EmbeddedDataReader.ReadInt32(956);
                return;
            }

            if (size < EmbeddedDataReader.ReadInt32(960))
            {
                _sizeClass = EmbeddedDataReader.ReadInt32(964);
                return;
            }

            _sizeClass = EmbeddedDataReader.ReadInt32(968);
        }

        public bool Equals(SizeClass other)
        {
            if ((object) other == null)
            {
                // The result for a null argument comes from a stored value, not from a constant.
                return EmbeddedDataReader.ReadInt32(916) != 0;
            }

            return _sizeClass == other._sizeClass;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizeClass);
        }

        public override int GetHashCode()
        {
            return _sizeClass.GetHashCode();
        }

        public int CompareTo(SizeClass other)
        {
            return _sizeClass.CompareTo(other._sizeClass);
        }

        public override string ToString()
        {
            // These comparisons use values read at offsets 920 to 932, not the offsets the
            // constructor assigns from. Any class value that matches none of them produces the
            // last text.
            if (_sizeClass == EmbeddedDataReader.ReadInt32(920))
            {
                return Below50KbText.GetText();
            }

            if (_sizeClass == EmbeddedDataReader.ReadInt32(924))
            {
                return From50To500KbText.GetText();
            }

            if (_sizeClass == EmbeddedDataReader.ReadInt32(928))
            {
                return From500KbTo1MbText.GetText();
            }

            if (_sizeClass == EmbeddedDataReader.ReadInt32(932))
            {
                return From1To3MbText.GetText();
            }

            return Above3MbText.GetText();
        }
    }
}
