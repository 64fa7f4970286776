using System;

namespace Support
{
partial class StringPool
{
   /// <summary>
   /// The empty text is the one value every pool knows; anything else goes through the buckets.
   /// </summary>
   protected string GetWellKnown(ReadOnlySpan<char> text) => text.IsEmpty ? string.Empty : null;

   protected static int ComputeHash(ReadOnlySpan<char> text) => string.GetHashCode(text, StringComparison.Ordinal);

   protected static string CreateString(ReadOnlySpan<char> text) => text.ToString();
} // StringPool

partial class EncodingConverter
{
   /// <summary>
   /// Decodes into a stack buffer for short data and a pooled one from 1024 chars up, then hands
   /// the chars to the text converter.
   /// </summary>
   public override string Convert(ReadOnlySpan<byte> data, TextConverter textConverter)
   {
      if (data.IsEmpty)
         return textConverter.Convert(ReadOnlySpan<char>.Empty);
      int length = Encoding.GetMaxCharCount(data.Length);
      if (TryRentBuffer(length, out var buffer))
      {
         try
         {
            return textConverter.Convert(DecodeInto(data, buffer));
         }
         finally
         {
            ReturnBuffer(ref buffer);
         }
      }
      Span<char> chars = stackalloc char[length];
      return textConverter.Convert(DecodeInto(data, chars));
   } // Convert
} // EncodingConverter
} // Support
