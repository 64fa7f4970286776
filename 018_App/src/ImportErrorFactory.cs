/*
 * Builds, without throwing, the exceptions raised while importing an exchange set. Messages come
 * from the string table, sometimes joined with caller data. Callers throw the returned object
 * themselves. Every factory method is virtual, so a subclass can replace any message or exception
 * type.
 */
using System;

namespace App
{
    public class ImportErrorFactory
    {
        public virtual global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException CreateImportException()
        {
            return new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException(global::StringTable.c810e86b880f25c0d5190962e6690176b(4836));
        }

        /// <summary>
        /// The message puts the labels of the two YearWeek values between three table strings,
        /// first before second, so swapping the arguments changes the text.
        /// </summary>
        public virtual global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException CreateComparisonException(YearWeek first, YearWeek second)
        {
            string[] x = new string[6];
            x[0] = global::StringTable.c810e86b880f25c0d5190962e6690176b(4893);
            x[1] = first.ToLabel();
            x[2] = global::StringTable.c810e86b880f25c0d5190962e6690176b(4954);
            x[3] = second.ToLabel();
            x[4] = global::StringTable.c810e86b880f25c0d5190962e6690176b(5007);
            return new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException(string.Concat(x));
        }

        /// <summary>
        /// This returns the standard FileNotFoundException rather than an import exception, with
        /// the file name appended after a table prefix.
        /// </summary>
        public virtual global::System.IO.FileNotFoundException CreateFileNotFound(string fileName)
        {
            return new global::System.IO.FileNotFoundException(global::StringTable.c810e86b880f25c0d5190962e6690176b(5114) + fileName);
        }

        /// <summary>
        /// The cause stays on InnerException, and the caller's message is prefixed with table text.
        /// </summary>
        public virtual global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException CreateImportExceptionWithInner(string message, global::System.Exception inner)
        {
            return new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException(global::StringTable.c810e86b880f25c0d5190962e6690176b(5179) + message, inner);
        }

        public virtual global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException CreateUnknownError()
        {
            return new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetImportException(global::StringTable.c810e86b880f25c0d5190962e6690176b(5252));
        }
    }
}
