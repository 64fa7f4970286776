using System;
using System.Globalization;
using System.Reflection.Emit;
using System.Text;

namespace Archive
{
    internal sealed class AsciiEncodingSource
    {
        internal static Encoding Get()
        {
            return Encoding.ASCII;
        }

        internal static Encoding GetEncoding()
        {
            return Encoding.ASCII;
        }
    }

    internal sealed class BytesToText
    {
        internal static string GetString(Encoding encoding, byte[] data, int index, int count)
        {
            return encoding.GetString(data, index, count);
        }
    }

    internal sealed class InvariantCultureSource
    {
        internal static IFormatProvider Get()
        {
            return CultureInfo.InvariantCulture;
        }
    }

    internal sealed class IntConverter
    {
        internal static int ToInt32(string value, IFormatProvider provider)
        {
            return Convert.ToInt32(value, provider);
        }
    }

    internal sealed class DigitCheck
    {
        internal static bool IsDigit(char c)
        {
            return char.IsDigit(c);
        }
    }

    internal sealed class TextTrimmer
    {
        internal static string Trim(string value, char[] trimChars)
        {
            return value.Trim(trimChars);
        }
    }

    internal sealed class BaseFrameText
    {
        // Frame.ToString called without virtual dispatch, as the base call in IniSection.ToString.
        private static readonly Func<Frame, string> FrameText = CreateFrameText();

        internal static string Get(Frame frame)
        {
            return FrameText(frame);
        }

        private static Func<Frame, string> CreateFrameText()
        {
            var method = new DynamicMethod("FrameText", typeof(string), new[] { typeof(Frame) }, typeof(Frame).Module);
            var il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(Frame).GetMethod("ToString", Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
            return (Func<Frame, string>)method.CreateDelegate(typeof(Func<Frame, string>));
        }
    }

    internal sealed class ExceptionFactory
    {
        internal static Exception Create(string message)
        {
            return new Exception(message);
        }
    }

    internal sealed class InvalidOperationFactory
    {
        internal static Exception Create(string message)
        {
            return new InvalidOperationException(message);
        }
    }

    internal sealed class FormatErrorFactory
    {
        internal static Exception Create()
        {
            return new FormatException();
        }
    }

    internal sealed class ArgumentExceptionFactory
    {
        internal static Exception Create(string message)
        {
            return new ArgumentException(message);
        }
    }

    internal sealed class Iso8211StringEncodingFactory
    {
        internal static Encoding Iso8211
        {
            get { return Encoding.GetEncoding("ISO-8859-1"); }
        }
    }
}
