/*
 * Caches WPF Typeface objects keyed by font family kind and variant. Each typeface is built on its
 * first request from a family, style and weight, chosen by comparing the enum values with numbers
 * read from EmbeddedData. Family names come from StringPool offsets.
 */
namespace App.Core
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    internal sealed class TypefaceCache
    {
        private readonly Dictionary<TypefaceKey, Typeface> typefaces = new Dictionary<TypefaceKey, Typeface>();

        public Typeface GetTypeface(FontFamilyKind fontKind, FontVariant variant)
        {
            TypefaceKey key = new TypefaceKey(fontKind, variant);
            // On a miss, the typeface is built and stored. Either way the result is read back from
            // the dictionary, so a repeated key reuses the stored typeface instead of building a
            // new one.
            if (!CacheLookup.Contains(this.typefaces, key))
            {
                Typeface typeface = TypefaceFactory.Create(this.GetFontFamily(fontKind), this.GetFontStyle(variant), this.GetFontWeight(variant), NormalStretch.Get());
                CacheStore.Set(this.typefaces, key, typeface);
            }
            return CacheRead.Get(this.typefaces, key);
        }

        private FontFamily GetFontFamily(FontFamilyKind fontKind)
        {
            // The kind is shifted by a value from EmbeddedData. Differences of 0, 1 and 2 each
            // pick their own family name, and any other difference, including a negative one,
            // falls back to the default entry.
            switch ((int)fontKind - EmbeddedData.ReadInt32(656))
            {
                case 0:
                    return FontFamilyFactory.Create(StringPool.ReadString(0xf7));

                case 1:
                    return FontFamilyFactory.Create(StringPool.ReadString(0x116));

                case 2:
                    return FontFamilyFactory.Create(StringPool.ReadString(0x127));

                default:
                    return FontFamilyFactory.Create(StringPool.ReadString(0x150));
            }
        }

        private FontStyle GetFontStyle(FontVariant variant)
        {
            // Only the one variant matching this value gets italic, and every other variant gets
            // normal. Weight is decided separately below.
            if ((int)variant == EmbeddedData.ReadInt32(660))
            {
                return ItalicStyle.Get();
            }
            return NormalStyle.Get();
        }

        private FontWeight GetFontWeight(FontVariant variant)
        {
            if ((int)variant == EmbeddedData.ReadInt32(664))
            {
                return BoldWeight.Get();
            }
            return NormalWeight.Get();
        }

        /// <summary>
        /// Serves as the dictionary key, so lookups depend on this Equals and on GetHashCode.
        /// </summary>
        private sealed class TypefaceKey : IEquatable<TypefaceCache.TypefaceKey>
        {
            private FontFamilyKind fontKind;
            private FontVariant variant;

            public TypefaceKey(FontFamilyKind fontKind, FontVariant variant)
            {
                this.fontKind = fontKind;
                this.variant = variant;
            }

            public bool Equals(TypefaceCache.TypefaceKey other)
            {
                if (this.fontKind.Equals(other.fontKind))
                {
                    return this.variant.Equals(other.variant);
                }
                return EmbeddedData.ReadInt32(752) != 0;
            }

            public override int GetHashCode()
            {
                // Multiplies the kind's hash by 397 before XOR with the variant's hash, so the two
                // fields contribute differently to the result.
                return (this.fontKind.GetHashCode() * 397) ^ this.variant.GetHashCode();
            }
        }
    }
}
