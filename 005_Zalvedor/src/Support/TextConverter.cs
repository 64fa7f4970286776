/*
 * Turns char spans, or bytes decoded through a System.Text.Encoding, into strings, and lets
 * StringPool hand back an earlier string instead of allocating again. StringPool.Convert sends
 * spans longer than 64 chars to a WeakCache keyed by length. It tries GetWellKnown on shorter
 * spans and, for spans of at most 8 chars, a one-entry-per-bucket hash table. SpanConverter
 * subclasses pass their spans to a TextConverter, the shared pool by default, and
 * EncodingConverter decodes bytes into a caller-given char buffer.
 */
using System;

namespace Support
{

abstract class TextConverter
{
   public abstract string Convert(System.ReadOnlySpan<char> text);
} // TextConverter

class PlainTextConverter : TextConverter
{
   /// <summary>
   /// Allocates a new string on every call and never reuses one.
   /// </summary>
   public override string Convert(System.ReadOnlySpan<char> text) => text.ToString();
} // PlainTextConverter

partial class StringPool : TextConverter
{
   uint bucketCount;
   long charactersInPool;
   PoolEntry[] buckets;
   /// <summary>
   /// Longer spans go to the weak cache, and spans up to this length go to GetWellKnown and then
   /// the buckets.
   /// </summary>
   const int MaxPooledLength = 64;
   long insertions;
   long deadHits;
   long collisions;
   long hits;
   long hitCharacters;

   public StringPool(int size = 4096)
   {
      // bucketCount is the modulus in GetBucketIndex, so it must be at least 1.
      if (size < 1)
         throw new System.ArgumentException(StringTable.GetString(13898));
      bucketCount = (uint)size;
      buckets = new PoolEntry[size];
   } // StringPool

   private static readonly StringPool shared = new StringPool();
   private static WeakCache weakCache = new WeakCache();

   public static StringPool Shared => shared;

   protected bool SpanEquals(System.ReadOnlySpan<char> span, string text) => text.AsSpan().SequenceEqual(span);

   protected bool IsShortLength(System.ReadOnlySpan<char> span) => span.Length <= 8;

   internal long CharactersInPool { get => charactersInPool; private set => charactersInPool = value; }

   internal long Insertions => insertions;

   protected string GetDigitWord(char digit) => digit switch
   { '0' => StringTable.GetString(13871), '1' => StringTable.GetString(357), '2' => StringTable.GetString(13874), '3' => StringTable.GetString(13877), '4' => StringTable.GetString(13880), '5' => StringTable.GetString(13883), '6' => StringTable.GetString(13886), '7' => StringTable.GetString(13889), '8' => StringTable.GetString(13892), '9' => StringTable.GetString(13895), _ => null, };

   /// <summary>
   /// The hash is cast to uint so negative hashes still give an index in range; for example hash -1
   /// with 4096 buckets gives 4294967295 % 4096 = 4095.
   /// </summary>
   private int GetBucketIndex(int hash) => (int)((uint)hash % bucketCount);

   protected bool TryGetCached(System.ReadOnlySpan<char> span, out string text, out int hash)
   {
      hash = ComputeHash(span);
      int index = GetBucketIndex(hash);
      var entry = buckets[index];
      // A matching hash alone counts as a hit, so Convert must still compare length and characters
      // before it uses the text.
      if (entry.Hash == hash)
         if (entry.Text != null)
         {
            text = entry.Text;
            return true;
         } // if
      text = null;
      return false;
   } // TryGetCached

   protected void StoreInBucket(int hash, string text)
   {
      int index = GetBucketIndex(hash);
      var entry = buckets[index];
      // A filled bucket is only replaced by a shorter string; the count grows by the stored length
      // and replaced entries are not subtracted.
      if (entry.Text == null || text.Length < entry.Text.Length)
      {
         buckets[index] = new PoolEntry { Hash = hash, Text = text };
         CharactersInPool += text.Length;
      } // if
   } // StoreInBucket

   public override string Convert(System.ReadOnlySpan<char> text)
   {
      string result;
      // Intern always returns a string, so long spans never reach the bucket logic below.
      if (text.Length > MaxPooledLength)
         result = weakCache.Intern(text);
      else
         result = GetWellKnown(text);

      if (result != null)
         return result;
      int hash = 0;
      // Only spans of at most 8 chars are hashed and stored; when this is false, hash stays 0 and
      // is never used.
      bool cacheable = IsShortLength(text);
      if (cacheable && TryGetCached(text, out result, out hash))
         if (result.Length == text.Length && SpanEquals(text, result))
         {
            hits++;
            hitCharacters += result.Length;
            return result;
         } // if
         else
         {
            collisions++;
            // On a collision the new string may take the bucket only if it is shorter than the one
            // stored there.
            cacheable = text.Length < result.Length;
         } // else
      result = CreateString(text);
      // For short results, the runtime's interned instance is used when one exists, so equal
      // literals share one object.
      if (result.Length <= 8)
         result = InternIfKnown(result);
      if (cacheable)
      {
         insertions++;
         StoreInBucket(hash, result);
      } // if
      return result;
   } // Convert

   private string InternIfKnown(string text)
   {
      var interned = string.IsInterned(text);
      return interned ?? text;
   } // InternIfKnown

   private struct PoolEntry
   {
      public int Hash;
      public string Text;
      public override string ToString() => Text;
   } // PoolEntry

   /// <summary>
   /// Keeps weak references to long strings, one slot per length from 65 to 319 chars. Longer
   /// lengths go to a small recent list, so the garbage collector can still reclaim any cached
   /// string.
   /// </summary>
   private class WeakCache
   {
      int recentIndex;
      long insertions;
      long deadHits;
      long collisions;
      long hits;
      long hitCharacters;
      System.Collections.Generic.List<(int, WeakText)> recents = new System.Collections.Generic.List<(int, WeakText)>(10);
      object recentsSync = new object();
      WeakText[] slots = new WeakText[256];

      string TryGetSlotText(int length)
      {
         if (TryGetSlot(length, out var weakText))
         {
            if (weakText.TryGetText(out var text))
               return text;
            deadHits++;
         } // if
         return null;
      } // TryGetSlotText

      int GetSlotIndex(int length)
      {
         // Length 100 maps to slot 36, and length 400 gives 336, which is past the 256 slots, so
         // -1 sends it to the recent list.
         length -= MaxPooledLength;
         if (length >= slots.Length)
            return -1;
         return length;
      } // GetSlotIndex

      bool TryGetSlot(int length, out WeakText weakText)
      {
         int index = GetSlotIndex(length);
         if (index >= 0)
         {
            weakText = slots[index];
            // IsAlive only says the slot has been filled; TryGetSlotText still checks whether the
            // target has been collected and counts a dead hit if it has.
            return weakText.IsAlive;
         } // if
         return TryGetRecent(length, out weakText);
      } // TryGetSlot

      void SetSlot(int length, WeakText weakText)
      {
         int index = GetSlotIndex(length);
         if (index >= 0)
         {
            slots[index] = weakText;
            return;
         } // if
         AddRecent(length, weakText);
      } // SetSlot

      bool TryGetRecent(int length, out WeakText weakText)
      {
         // The lock guards the shared list. The scan runs newest to oldest, drops entries whose
         // strings were collected and returns the first live entry of the same length.
         lock (recentsSync)
         for (int index = recents.Count - 1; index >= 0; index--)
         {
            var recent = recents[index];
            if (!recent.Item2.TryGetText(out var _))
               recents.RemoveAt(index);
            else if (recent.Item1 == length)
            {
               weakText = recent.Item2;
               return true;
            } // if
         } // for
         weakText = default(WeakText);
         return false;
      } // TryGetRecent

      void AddRecent(int length, WeakText weakText)
      {
         lock (recentsSync)
         {
            // The list holds at most 10 entries, and the oldest is dropped first.
            if (recents.Count >= 10)
               recents.RemoveAt(0);
            recents.Add((length, weakText));
         }
      } // AddRecent

      void Remember(string text)
      {
         WeakText weakText = WeakText.Create(text);
         insertions++;
         SetSlot(text.Length, weakText);
      } // Remember

      /// <summary>
      /// Entries are found by length only, so the characters are compared. On a mismatch or miss a
      /// new string is made and overwrites that length's entry.
      /// </summary>
      public string Intern(System.ReadOnlySpan<char> span)
      {
         string text = TryGetSlotText(span.Length);
         if (text != null)
         {
            if (text.AsSpan().SequenceEqual(span))
            {
               hits++;
               hitCharacters += span.Length;
               return text;
            } // if
            collisions++;
         } // if
         text = span.ToString();
         Remember(text);
         return text;
      } // Intern

      private struct WeakText
      {
         System.WeakReference<string> reference;
         public bool IsAlive => reference != null;
         public override string ToString() { if (!TryGetText(out var text)) return StringTable.GetString(243659); return text; }
         public bool TryGetText(out string text)
         {
            if (reference == null)
            {
               text = null;
               return false;
            } // if
            return reference.TryGetTarget(out text);
         } // TryGetText
         public static WeakText Create(string text) => new WeakText { reference = new System.WeakReference<string>(text) };
      } // WeakText
   } // WeakCache
} // StringPool

abstract class SpanConverter<T>
{
   public abstract string Convert(System.ReadOnlySpan<T> data, TextConverter textConverter);
   /// <summary>
   /// Uses the shared StringPool when no converter is given.
   /// </summary>
   public string Convert(System.ReadOnlySpan<T> data) => Convert(data, StringPool.Shared);
} // SpanConverter

sealed class CharSpanConverter : SpanConverter<char> {
   internal static CharSpanConverter Instance = new CharSpanConverter();
   public override string Convert(System.ReadOnlySpan<char> data, TextConverter textConverter) => textConverter.Convert(data);
} // CharSpanConverter

partial class EncodingConverter : SpanConverter<byte> {
   static System.Buffers.ArrayPool<char> bufferPool;
   readonly System.Text.Encoding encoding;
   protected EncodingConverter(System.Text.Encoding encoding) => this.encoding = encoding;
   static EncodingConverter() { bufferPool = System.Buffers.ArrayPool<char>.Shared; System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); }
   /// <summary>
   /// Requests under 1024 chars get no pooled array and false, so the caller supplies its own
   /// buffer; a rented array may be longer than requested.
   /// </summary>
   protected static bool TryRentBuffer(int length, out char[] buffer)
   {
      if (length < 1024)
      {
         buffer = null;
         return false;
      }
      buffer = bufferPool.Rent(length);
      return true;
   }
   protected static void ReturnBuffer(ref char[] buffer)
   {
      // The reference is set to null after the return so a second call does nothing; contents are
      // not cleared.
      if (buffer != null)
      {
         bufferPool.Return(buffer, false);
         buffer = null;
      }
   }
   protected System.Text.Encoding Encoding => encoding;
   protected unsafe System.ReadOnlySpan<char> DecodeInto(System.ReadOnlySpan<byte> source, System.Span<char> destination)
   {
      fixed (byte* sourcePointer = &source.GetPinnableReference())
      {
         fixed (char* destinationPointer = &destination.GetPinnableReference())
         {
            // Writes at most destination.Length chars, and the slice covers only the chars
            // actually decoded.
            int count = Encoding.GetChars(sourcePointer, source.Length, destinationPointer, destination.Length);
            return destination.Slice(0, count);
         }
      }
   } // DecodeInto
} // EncodingConverter

sealed class Windows1252Converter : EncodingConverter {
   internal static Windows1252Converter Instance = new Windows1252Converter();
   public Windows1252Converter() : base(GetWindows1252Encoding()) {}
   /// <summary>
   /// Registers the code-page provider itself, so getting code page 1252 does not rely on
   /// EncodingConverter's static constructor having run first.
   /// </summary>
   internal static System.Text.Encoding GetWindows1252Encoding() { System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance); return System.Text.Encoding.GetEncoding(1252); }
} // Windows1252Converter

sealed class Utf8Converter : EncodingConverter {
   internal static Utf8Converter Instance = new Utf8Converter();
   public Utf8Converter() : base(System.Text.Encoding.UTF8) {}
} // Utf8Converter
} // Support
