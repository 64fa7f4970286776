/*
 * Wraps a numeric code from 0 to 27 as a value type whose message comes from a fixed table. Code 0
 * means success, and it is also what default produces, so Success needs no constructor call.
 * EnsureSuccess returns true on success and otherwise throws an SseException built through Sse,
 * optionally formatting the message with an argument.
 */
using System;
using System.Collections.Generic;
using Support;

namespace Zalvedor.Core.Enc {
	[InteropMarker]
	public struct SseError {
		private readonly int _errNo;

		/// <summary>
		/// The range check runs after the field is set, but a rejected code throws, so no instance
		/// escapes with it. Only 0 to 27 pass, which matches the 28 table entries, so getMessage
		/// stays in range for any constructed value.
		/// </summary>
		public SseError(int errNo) {
			_errNo = errNo;
			if (errNo < 0 || errNo > 27) {
				throw new ArgumentException(string.Format(Strings.ArgErr_SseCode, errNo));
			}
		}

		public static SseError Success => default;
		public int Code => _errNo;
		public bool IsSuccess => Code == 0;
		public string Message => getMessage(_errNo);

		/// <summary>
		/// The table is indexed directly by code. Entry 0 is null and belongs to the success code,
		/// so entry n is the text for code n. Keep the entry count equal to the constructor's upper
		/// bound plus one.
		/// </summary>
		private static readonly string[] _messages =  {
			null,
			"No errors",
			"Review file checksums to see if any of them changed",
			"One or more DSID fields are either absent, in error or do not match the ENC title.",
			"A certificate could not be found for this cell.",
			"A certificate could not be found for this cell.",
			"Are inconsistent with the matching PRSPAR, M_COVR, M_COVR coordinate pair(s) are inconsistent with the corresponding values in the relevant DSPM and/or DSID or, the M_COVR, M_COVR coordinate pair(s) are inconsistent with the coordinates in the Cell Certificate or, the number of M_COVR, M_COVR coordinate pairs is not a multiple of 5 or, a M_COVR, M_COVR sub-record is missing, has an incorrect attribute value, or contains an invalid area attribute for the match function. Parameter:name of M_COVR attribute.",
			"File format error.",
			"File LNone. Parameter:the LNone.",
			"Catalogue. Failed to load file Parameter:the LNone.",
			"Exchange Set. Failed to load file 'catalog.031' Parameter:'catalog.031'",
			"Exchange Set. The data relating to the CATALOG object does not exist or cannot be read (e.g. permissions on the data source).",
			"Exchange Set. Number of certificates in the Cell Index File read from CATALOGUE object does not correspond to the number of certificate in the CATALOG object.",
			"Background. Failed to open the file. (you may wish to check permissions).",
			"Background. Failed to read from the file. (you may wish to check the transfer medium).",
			"File Clip Window. The specified window area does not overlap the cell being loaded.",
			"File NameSize. The NameSize (17 or less)",
			"Unknown data exchange drive. Parameter: '<drive>",
			"Failed to set up the NameSize characters of <large drive> as an alias for a file in another directory.",
			"NameSize is larger than available disk.",
			"Exchange set not found at the specified location. Parameter: name and location of the exchange set.",
			"List of files inconsistent with the Exchange Set Catalogue. (Exchange Set). Parameters: NameSize and volume of affected cell",
			"Exchange Set. NameSize or volume have invalid characters, or exceed the maximum number of characters allowed (as defined in S-57 Edition 3.1.2). Parameters: NameSize, volume Exchange Set Catalogue entry.",
			"Exchange Set. There are multiple Catalogue entries for same cell. Parameters: affected cell label, volumes.",
			"Exchange Set’s Cell Certificate entry in the Catalogue has a COMF or SOMF value (not equal to 1) which does not match the number of files in the Exchange Set. Parameters: affected cell label, number COMFs/SOMFs in Exchange Set.",
			"Exchange Set’s Cell Certificate entry in the Catalogue has COMF and SOMF values which are inconsistent with the number of files in the Exchange Set. Parameters: affected cell label, number COMFs/SOMFs in Exchange Set.",
			"Failed to create the file.",
			"Failed to read from file.",
		};

		/// <summary>
		/// Never returns false, because a failure throws instead.
		/// </summary>
		public bool EnsureSuccess() {
			if (IsSuccess) {
				return true;
			} else {
				throw Sse.Exception(this);
			}
		}

		/// <summary>
		/// The message is passed to string.Format with arg, so a message with no {0} placeholder
		/// comes out unchanged.
		/// </summary>
		public bool EnsureSuccess(string arg) {
			if (IsSuccess) {
				return true;
			}
			throw Sse.CreateException(this, arg);
		}

		private static string getMessage(int e) => _messages[e];

		/// <summary>
		/// Formats through resource strings rather than the message table, so code 0 gets its own
		/// text.
		/// </summary>
		public override string ToString() {
			if (_errNo == 0) return Strings.Fmt_SseCodeOk;
			return string.Format(Strings.Fmt_SseCode, _errNo);
		}
	}
}
