/*
 * Parses an argument of the form "comment.text:/query" followed by one closing character into
 * either a plain XPath predicate or a key lookup with a selector and a value.
 */
using System;

namespace App
{
    internal sealed class KeySpec
    {
        private bool _IsKey;
        private string _XPredicate;
        private string _KeySelector;
        private string _KeyValue;
        
        public KeySpec(string argument)
        {
            var param = argument;
            // Only the first '/' splits the argument. If there is no text after it, only one part
            // is produced and parts[1] throws.
            var parts = param.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var comment = parts[0];
            // The last character of the query part is dropped, e.g. "2]" becomes "2".
            var querry = parts[1].Substring(0, parts[1].Length - 1);

            int indexof = default;
            if (String.Equals(comment, "comment.text:"))
            {
                XPredicate = querry;
                IsKey = false;

                // An integer query stays a positional predicate, like add[2].
                if (!int.TryParse(querry, out indexof))
                {
                    if (querry.Contains("key("))
                    {
                        var array = querry.Split(new[] { ';' });

                        // For example, "key(@name);'db'" gives KeySelector "key(@name)" and
                        // KeyValue "db"; only quote characters are trimmed from the value.
                        if (array.Length == 2)
                        {
                            IsKey = true;
                            KeySelector = array[0].Trim();
                            KeyValue = array[1].Trim('\'', '"');
                            
                            return;
                        }
                    }
                }
            }
            else
            {
                // Any other prefix is rejected, with the prefix as the message.
                throw new NotImplementedException(comment);
            }
        }

        public bool IsKey
        {
            get => _IsKey;
            private set => _IsKey = value;
        }
        
        public string XPredicate
        {
            get => _XPredicate;
            private set => _XPredicate = value;
        }

        public string KeySelector
        {
            get => _KeySelector;
            private set => _KeySelector = value;
        }

        public string KeyValue
        {
            get => _KeyValue;
            private set => _KeyValue = value;
        }
    }
}
