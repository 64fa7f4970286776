/*
 * Builds ApiRequest objects for a fixed set of service calls. Each factory picks a method string,
 * a path template, a decimal API version and a Mode, then fills a positional argument array.
 * BuildRequest or BuildRequestWithBody turns that array into strings on a new request. Most
 * factories then attach a fresh query-parameter dictionary holding a newly generated Guid. Timed
 * variants set a conditional timestamp after the request exists, and the sized variants may add
 * range headers through ApplyRange as a last step. The only state is the static disableBlobCdn
 * flag, while the builders decide their optional header from BlobCdnDisabled.Get() each time they
 * run.
 */
namespace App
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using System.Text;

    internal static class EventBuilder
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process; it starts as false until
        /// the property setter is used.
        /// </summary>
        private static bool disableBlobCdn;

        /// <summary>
        /// Plain read and write of disableBlobCdn with no checks or side effects; changing it does
        /// not alter any request already built.
        /// </summary>
        internal static bool DisableBlobCDN
        {
            get
            {
                return disableBlobCdn;
            }
            set
            {
                disableBlobCdn = value;
            }
        }

        /// <summary>
        /// Passes an empty argument array, so the request's parameter list is empty. Unlike most
        /// factories here, it attaches no query-parameter dictionary and no conditional timestamp.
        /// </summary>
        internal static ApiRequest CreateEmptyItem()
        {
            return BuildRequest(StringTable.Get(8991), StringTable.Get(8998), new decimal(Constants.Get(2724), Constants.Get(2728), Constants.Get(2732), Constants.Get(2736) != 0, (byte)Constants.Get(2740)), (Mode)Constants.Get(2744), new object[0]);
        }

        /// <summary>
        /// Timed requests pass timestamp to RequestIfModifiedSinceSetter after the request is built, so any headers
        /// or fields it sets sit alongside the standard ones. A null timestamp is passed through as
        /// is.
        /// </summary>
        internal static ApiRequest CreateTimedItem(System.Guid id, System.Nullable<global::System.DateTime> timestamp)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9009);
            // The version is assembled from five table entries as low, mid and high words, a sign
            // flag and a scale, following the System.Decimal constructor. Each factory reads its
            // own five entries, so versions can differ per call.
            decimal version = new decimal(Constants.Get(2748), Constants.Get(2752), Constants.Get(2756), Constants.Get(2760) != 0, (byte)Constants.Get(2764));
            Mode mode = (Mode)Constants.Get(2768);
            // The array length and the slot for the id both come from the constants table; any
            // slot not assigned here stays null until BuildRequest converts each element.
            object[] args = ObjectArrayFactory.Create(Constants.Get(2772));
            // Guid.ToString() gives the hyphenated 36-character form, which is what ends up in the
            // parameter list.
            args[Constants.Get(2776)] = id.ToString();
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            RequestIfModifiedSinceSetter.Set(request, timestamp);
            // A new options dictionary is made for each request. The key at 9032 takes GuidFactory's
            // value at call time, so two requests built at different moments may differ.
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            // The dictionary is filled before it is attached, so the request carries the generated
            // Guid from the moment it is set.
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        /// <summary>
        /// Builds the same way as the timed item but adds name as a second positional argument and
        /// sets no timestamp. The name is stored as given.
        /// </summary>
        internal static ApiRequest CreateNamedItem(System.Guid id, string name)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9039);
            decimal version = new decimal(Constants.Get(2780), Constants.Get(2784), Constants.Get(2788), Constants.Get(2792) != 0, (byte)Constants.Get(2796));
            Mode mode = (Mode)Constants.Get(2800);
            object[] args = ObjectArrayFactory.Create(Constants.Get(2804));
            args[Constants.Get(2808)] = id.ToString();
            args[Constants.Get(2812)] = name;
            ApiRequest first = BuildRequest(method, path, version, mode, args);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(first, CustomOptions);
            return first;
        }

        /// <summary>
        /// Same path template and steps as CreateTimedItem, but uses the method string at 9074 and
        /// its own version, mode and slot constants.
        /// </summary>
        internal static ApiRequest CreateTimedEvent(System.Guid id, System.Nullable<global::System.DateTime> timestamp)
        {
            string method = StringTable.Get(9074);
            string path = StringTable.Get(9009);
            decimal version = new decimal(Constants.Get(2816), Constants.Get(2820), Constants.Get(2824), Constants.Get(2828) != 0, (byte)Constants.Get(2832));
            Mode mode = (Mode)Constants.Get(2836);
            object[] args = ObjectArrayFactory.Create(Constants.Get(2840));
            args[Constants.Get(2844)] = id.ToString();
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            RequestIfModifiedSinceSetter.Set(request, timestamp);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        /// <summary>
        /// Thin wrapper that selects the method string at 9074. CreateStampedItem is identical
        /// except that it uses 8991, so week handling stays in BuildStampedRequest.
        /// </summary>
        internal static ApiRequest CreateStampedEvent(System.Guid id, string key, YearWeek week = null)
        {
            return BuildStampedRequest(StringTable.Get(9074), id, key, week);
        }

        internal static ApiRequest CreateStampedItem(System.Guid id, string key, YearWeek week = null)
        {
            return BuildStampedRequest(StringTable.Get(8991), id, key, week);
        }

        /// <summary>
        /// Both branches use the same path template but differ in how many arguments they send.
        /// Without a week, it sends id and key. With a week, it adds a third argument cut from the
        /// week's text. Each branch reads its own version, mode and slot constants, so the two
        /// layouts can be changed independently.
        /// </summary>
        private static ApiRequest BuildStampedRequest(string method, System.Guid id, string key, YearWeek week)
        {
            ApiRequest request;
            // A null week, which is the default in both public wrappers, selects the two-argument
            // layout.
            if ((week == null))
            {
                string verb = method;
                string path = StringTable.Get(9083);
                decimal version = new decimal(Constants.Get(2848), Constants.Get(2852), Constants.Get(2856), Constants.Get(2860) != 0, (byte)Constants.Get(2864));
                Mode mode = (Mode)Constants.Get(2868);
                object[] args = ObjectArrayFactory.Create(Constants.Get(2872));
                args[Constants.Get(2876)] = id.ToString();
                args[Constants.Get(2880)] = key;
                request = BuildRequest(verb, path, version, mode, args);
            }
            else
            {
                string verb = method;
                string path = StringTable.Get(9083);
                decimal version = new decimal(Constants.Get(2884), Constants.Get(2888), Constants.Get(2892), Constants.Get(2896) != 0, (byte)Constants.Get(2900));
                Mode mode = (Mode)Constants.Get(2904);
                object[] args = ObjectArrayFactory.Create(Constants.Get(2908));
                args[Constants.Get(2912)] = id.ToString();
                args[Constants.Get(2916)] = key;
                // Only part of the week's text form is sent: ObjectText.From(week) is cut with a
                // start and a length that are both read from the constants table.
                args[Constants.Get(2920)] = TextPart.Substring(ObjectText.From(week), Constants.Get(2924), Constants.Get(2928));
                request = BuildRequest(verb, path, version, mode, args);
            }
            // Runs after either branch, so both layouts get a fresh Guid in their query options.
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        internal static ApiRequest CreateFlaggedItem(System.Guid id, System.Nullable<global::System.DateTime> timestamp, bool flag)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9126);
            decimal version = new decimal(Constants.Get(2932), Constants.Get(2936), Constants.Get(2940), Constants.Get(2944) != 0, (byte)Constants.Get(2948));
            Mode mode = (Mode)Constants.Get(2952);
            object[] args = ObjectArrayFactory.Create(Constants.Get(2956));
            args[Constants.Get(2960)] = id.ToString();
            int flagSlot = Constants.Get(2964);
            string flagText;
            // The bool is sent as one of two table strings, so its spelling is fixed by the table
            // and not by bool.ToString(). The text for true, at 9178, is the same string
            // BuildRequest uses as the value of its optional header.
            if (!flag)
            {
                flagText = StringTable.Get(9167);
            }
            else
            {
                flagText = StringTable.Get(9178);
            }
            args[flagSlot] = flagText;
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            // Applied after BuildRequest, as in the other timed factories, so a null timestamp
            // still produces a complete request.
            RequestIfModifiedSinceSetter.Set(request, timestamp);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        /// <summary>
        /// Uses the method at 9074 with the same path template as CreateSizedItem. It sends id and
        /// text and never adds range headers.
        /// </summary>
        internal static ApiRequest CreateTaggedItem(System.Guid id, string text)
        {
            string method = StringTable.Get(9074);
            string path = StringTable.Get(9187);
            decimal version = new decimal(Constants.Get(2968), Constants.Get(2972), Constants.Get(2976), Constants.Get(2980) != 0, (byte)Constants.Get(2984));
            Mode mode = (Mode)Constants.Get(2988);
            object[] args = ObjectArrayFactory.Create(Constants.Get(2992));
            args[Constants.Get(2996)] = id.ToString();
            args[Constants.Get(3000)] = text;
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        internal static ApiRequest CreateSizedItem(System.Guid id, string text, System.Nullable<long> size = null)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9187);
            decimal version = new decimal(Constants.Get(3004), Constants.Get(3008), Constants.Get(3012), Constants.Get(3016) != 0, (byte)Constants.Get(3020));
            Mode mode = (Mode)Constants.Get(3024);
            object[] args = ObjectArrayFactory.Create(Constants.Get(3028));
            args[Constants.Get(3032)] = id.ToString();
            args[Constants.Get(3036)] = text;
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            // end starts with no value and is reset again before ApplyRange runs. ApplyRange
            // appends an end only when end then has a value.
            System.Nullable<long> end = default(System.Nullable<long>);
            // Range headers are added only when size has a value greater than the threshold
            // constant. A null size, or one at or below the threshold, leaves the request without
            // them. For example, a size of 4096 above the threshold becomes start 4096, and every
            // range header carries the table format filled with 4096.
            if (NullableLongCheck.HasValue(ref size))
            {
                if (NullableLongValue.Get(ref size) > Constants.Get(3040))
                {
                    long start = NullableLongValue.Get(ref size);
                    NullableLongResetter.Reset(ref end);
                    ApplyRange(request, start, end);
                }
            }
            return request;
        }

        /// <summary>
        /// Sends only text as a positional argument, with no id. It still gets the conditional
        /// timestamp and the fresh Guid options.
        /// </summary>
        internal static ApiRequest CreateMessageItem(System.Nullable<global::System.DateTime> timestamp, string text)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9220);
            decimal version = new decimal(Constants.Get(3044), Constants.Get(3048), Constants.Get(3052), Constants.Get(3056) != 0, (byte)Constants.Get(3060));
            Mode mode = (Mode)Constants.Get(3064);
            object[] args = ObjectArrayFactory.Create(Constants.Get(3068));
            args[Constants.Get(3072)] = text;
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            RequestIfModifiedSinceSetter.Set(request, timestamp);
            System.Collections.Generic.Dictionary<string, string> CustomOptions = StringDictionaryFactory.Create();
            StringDictionaryAdder.Add(CustomOptions, StringTable.Get(9032), GuidFactory.NewGuid().ToString());
            RequestQueryParametersSetter.Set(request, CustomOptions);
            return request;
        }

        internal static ApiRequest CreateSampleItem(PackageEntry entry, System.Nullable<long> size = null)
        {
            string method = StringTable.Get(8991);
            string path = StringTable.Get(9251);
            decimal version = new decimal(Constants.Get(3076), Constants.Get(3080), Constants.Get(3084), Constants.Get(3088) != 0, (byte)Constants.Get(3092));
            Mode mode = (Mode)Constants.Get(3096);
            object[] args = ObjectArrayFactory.Create(Constants.Get(3100));
            // Identifier, Name and both parts of Kind fill four slots. Identifier is a Guid, so it
            // is converted to text later in BuildRequest.
            args[Constants.Get(3104)] = entry.Identifier;
            args[Constants.Get(3108)] = entry.Name;
            args[Constants.Get(3112)] = entry.Kind.Major;
            args[Constants.Get(3116)] = entry.Kind.Minor;
            int flagValue;
            // The flag slot gets one of two integer constants, chosen by whether
            // PolicyVersionIsBase reports the entry's version as the base one. The integer is
            // converted to text like every other argument.
            if (!PolicyVersionIsBase.Get(PackageEntryVersion.Get(entry)))
            {
                flagValue = Constants.Get(3124);
            }
            else
            {
                flagValue = Constants.Get(3128);
            }
            args[Constants.Get(3120)] = flagValue;
            // Unlike the item factories, this path attaches no query-parameter dictionary. Only
            // the optional range headers follow the build.
            args[Constants.Get(3132)] = PackageEntryFormat.Get(entry);
            ApiRequest request = BuildRequest(method, path, version, mode, args);
            System.Nullable<long> end = default(System.Nullable<long>);
            if (NullableLongCheck.HasValue(ref size))
            {
                if (NullableLongValue.Get(ref size) > Constants.Get(3136))
                {
                    long start = NullableLongValue.Get(ref size);
                    NullableLongResetter.Reset(ref end);
                    ApplyRange(request, start, end);
                }
            }
            return request;
        }

        /// <summary>
        /// Same arguments and flag rule as CreateSampleItem, but under the method at 9074 with its
        /// own constants, and without size handling or query options.
        /// </summary>
        internal static ApiRequest CreateSampleRecord(PackageEntry entry)
        {
            string method = StringTable.Get(9074);
            string path = StringTable.Get(9251);
            decimal version = new decimal(Constants.Get(3140), Constants.Get(3144), Constants.Get(3148), Constants.Get(3152) != 0, (byte)Constants.Get(3156));
            Mode mode = (Mode)Constants.Get(3160);
            object[] args = ObjectArrayFactory.Create(Constants.Get(3164));
            args[Constants.Get(3168)] = entry.Identifier;
            args[Constants.Get(3172)] = entry.Name;
            args[Constants.Get(3176)] = entry.Kind.Major;
            args[Constants.Get(3180)] = entry.Kind.Minor;
            int flagValue;
            if (!PolicyVersionIsBase.Get(PackageEntryVersion.Get(entry)))
            {
                flagValue = Constants.Get(3188);
            }
            else
            {
                flagValue = Constants.Get(3192);
            }
            args[Constants.Get(3184)] = flagValue;
            args[Constants.Get(3196)] = PackageEntryFormat.Get(entry);
            return BuildRequest(method, path, version, mode, args);
        }

        internal static ApiRequest CreateBatchSummary(System.Collections.Generic.IEnumerable<PackageEntry> entries)
        {
            // The list is only used to drive the loop; the first Identifier below is read from
            // entries itself.
            System.Collections.Generic.List<PackageEntry> entryList = System.Linq.Enumerable.ToList<PackageEntry>(entries);
            // The first entry's Identifier becomes the only path argument. An empty sequence makes
            // First throw InvalidOperationException before any body text is built.
            System.Guid BaseMd5 = System.Linq.Enumerable.First<PackageEntry>(entries).Identifier;
            System.Text.StringBuilder builder = StringBuilderFactory.Create();
            // The List enumerator is a struct held in this local and advanced by ref, so Next and
            // Current act on the same copy. The finally disposes it even if formatting throws.
            System.Collections.Generic.List<PackageEntry>.Enumerator enumerator = PackageEntryEnumerator.Get(entryList);
            try
            {
                while (PackageEntryEnumeratorMove.Next(ref enumerator))
                {
                    PackageEntry feature = PackageEntryEnumeratorCurrent.Get(ref enumerator);
                    // Each entry is formatted with the template at 6518 using five values: name,
                    // both Kind parts, a version flag and the format. The flag follows the same
                    // base-version rule as the sample factories.
                    string format = StringTable.Get(6518);
                    object[] args = ObjectArrayFactory.Create(Constants.Get(3200));
                    args[Constants.Get(3204)] = feature.Name;
                    args[Constants.Get(3208)] = feature.Kind.Major;
                    args[Constants.Get(3212)] = feature.Kind.Minor;
                    args[Constants.Get(3216)] = PolicyVersionIsBase.Get(PackageEntryVersion.Get(feature)) ? Constants.Get(3224) : Constants.Get(3220);
                    args[Constants.Get(3228)] = PackageEntryFormat.Get(feature);
                    string andAppend = ArgsFormat.Format(format, args);
                    // Fragments are appended with no separator added here, so any separator
                    // between entries must come from the template text.
                    BuilderAppender.Append(builder, andAppend);
                }
            }
            finally
            {
                enumerator.Dispose();
            }
            string path = StringTable.Get(9278);
            decimal version = new decimal(Constants.Get(3232), Constants.Get(3236), Constants.Get(3240), Constants.Get(3244) != 0, (byte)Constants.Get(3248));
            Mode mode = (Mode)Constants.Get(3252);
            // The whole accumulated text becomes the post body. If no entries produced text, the
            // body is the builder's empty content.
            string body = ObjectText.From(builder);
            object[] pathArgs = ObjectArrayFactory.Create(Constants.Get(3256));
            pathArgs[Constants.Get(3260)] = BaseMd5;
            // The method is not chosen here; BuildRequestWithBody always uses its own fixed method
            // string.
            return BuildRequestWithBody(path, version, mode, body, pathArgs);
        }

        /// <summary>
        /// Works like CreateEmptyItem but with a different path template and its own version and
        /// mode constants. It sends no arguments and no query options.
        /// </summary>
        internal static ApiRequest CreateDefaultItem()
        {
            return BuildRequest(StringTable.Get(8991), StringTable.Get(9313), new decimal(Constants.Get(3264), Constants.Get(3268), Constants.Get(3272), Constants.Get(3276) != 0, (byte)Constants.Get(3280)), (Mode)Constants.Get(3284), new object[0]);
        }

        /// <summary>
        /// Common builder for requests with no body. Each argument is turned into a string before
        /// it is stored, so callers may pass Guids, ints or serialised objects. The standard header
        /// is added to every request. The second header is added only while BlobCdnDisabled.Get()
        /// returns true, and that is checked each time a request is built.
        /// </summary>
        private static ApiRequest BuildRequest(string method, string path, decimal version, Mode mode, params object[] args)
        {
            // The trim set is a char array whose length and content come from the constants table.
            // Trimming runs before the path is stored, so those characters at either end of a
            // template never reach the request.
            char[] trimChars = CharArrayFactory.Create(Constants.Get(3288));
            trimChars[Constants.Get(3292)] = (char)Constants.Get(3296);
            path = TextTrim.Trim(path, trimChars);
            ApiRequest request = new ApiRequest();
            RequestActionPathSetter.Set(request, path);
            // ToArray builds the string array at once, so later changes to the caller's args array
            // do not change the stored parameters.
            RequestParametersSetter.Set(request, System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Select<object, string>((System.Collections.Generic.IEnumerable<object>)(args), (object x) =>
                        {
                            return ObjectText.From(x);
                        })));
            RequestMethodSetter.Set(request, method);
            RequestApiVersionSetter.Set(request, version);
            RequestUseTokenSetter.Set(request, mode);
            StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9340), StringTable.Get(9369));
            if (BlobCdnDisabled.Get())
            {
                StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9382), StringTable.Get(9178));
            }
            return request;
        }

        /// <summary>
        /// Follows the same steps as BuildRequest, except that the method comes from the table
        /// entry at 9413 rather than from the caller. The body is stored as post data exactly as
        /// passed, without string conversion.
        /// </summary>
        private static ApiRequest BuildRequestWithBody(string path, decimal version, Mode mode, object body, params object[] args)
        {
            char[] trimChars = CharArrayFactory.Create(Constants.Get(3300));
            trimChars[Constants.Get(3304)] = (char)Constants.Get(3308);
            path = TextTrim.Trim(path, trimChars);
            ApiRequest request = new ApiRequest();
            RequestActionPathSetter.Set(request, path);
            RequestParametersSetter.Set(request, System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Select<object, string>((System.Collections.Generic.IEnumerable<object>)(args), (object x) =>
                        {
                            return ObjectText.From(x);
                        })));
            RequestMethodSetter.Set(request, StringTable.Get(9413));
            RequestPostDataSetter.Set(request, body);
            RequestApiVersionSetter.Set(request, version);
            RequestUseTokenSetter.Set(request, mode);
            StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9340), StringTable.Get(9369));
            if (BlobCdnDisabled.Get())
            {
                StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9382), StringTable.Get(9178));
            }
            return request;
        }

        /// <summary>
        /// The start is formatted into the table template at 9422. An end with a value is appended
        /// as its plain ToString digits, directly after the formatted start. The same range string
        /// is written under two header names, and a third header gets a fixed table value. Each
        /// factory in this class calls this at most once per request.
        /// </summary>
        private static void ApplyRange(ApiRequest request, long start, System.Nullable<long> end = null)
        {
            string range = LongFormat.Format(StringTable.Get(9422), start);
            if (NullableLongCheck.HasValue(ref end))
            {
                range = TextJoin.Concat(range, end.ToString());
            }
            StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9443), range);
            StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9454), range);
            StringDictionaryAdder.Add(RequestHeaders.Get(request), StringTable.Get(9475), StringTable.Get(9500));
        }
    }
}
