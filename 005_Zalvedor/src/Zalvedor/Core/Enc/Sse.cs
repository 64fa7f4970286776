/*
 * Builds SseException instances from numeric codes or SseError values. Every numeric overload
 * converts its code through Error, which rejects codes outside 0 to 27. All overloads then reach
 * CreateException, which either uses the code's message as is or formats it with one argument.
 */
using System;

namespace Zalvedor.Core.Enc {
	public static class Sse {
		public static SseError Error(int code) => new SseError(code);
		public static SseException Exception(int code) => Exception(Error(code));
		public static SseException Exception(int code, string arg) => CreateException(Error(code), arg);
		public static SseException Exception(Exception inner, int code, string arg) => CreateException(inner, Error(code), arg);
		public static SseException Exception(Exception inner, int code) => CreateException(inner, Error(code));
		public static SseException Exception(SseError code) => CreateException(null, code);

		internal static SseException CreateException(SseError e, string arg) => CreateException(null, e, arg);
		internal static SseException CreateException(Exception inner, SseError e) => new SseException(e, e.Message, inner);
		internal static SseException CreateException(Exception inner, SseError e, string arg) => new SseException(e, string.Format(e.Message, arg), inner);
	}
}
