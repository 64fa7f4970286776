/*
 * Holds and parses the tagged values of a record-based archive. StoredValue wraps one tagged value
 * of type int, uint, string, double or byte[], with typed casts, equality and text output.
 * StoredValueList looks values up by tag. ParsedField reads a field's control string, where the
 * first character picks the Phase and later characters give a start index or a numeric kind and
 * size. BinaryDecoder.Deserialize hands a byte array to a RecordReader and returns its
 * DataDescriptiveRecord.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;


namespace Archive
{
	public sealed class StoredValue : IEquatable<StoredValue>
	{
		private readonly object value;

		private readonly bool hasValue;

		private string tag;

		public string Tag
		{
			get
			{
				return tag;
			}

			private set
			{
				tag = value;
			}
		}

		public bool IsNull
		{
			get
			{
				return hasValue;
			}
		}

		/// <summary>
		/// This overload always stores false for hasValue; the three-argument overload lets the
		/// caller set it.
		/// </summary>
		internal StoredValue(string tag, object value)
		{
			this.Tag = tag;
			this.value = value;
			hasValue = false;
		}

		internal StoredValue(string tag, object value, bool hasValue)
		{
			this.Tag = tag;
			this.value = value;
			this.hasValue = hasValue;
		}

		/// <summary>
		/// Each As* accessor casts the boxed value directly, so asking for the wrong type throws
		/// InvalidCastException.
		/// </summary>
		public int AsInt32()
		{
			return (int) value;
		}

		public uint AsUInt32()
		{
			return (uint) value;
		}

		public string AsString()
		{
			return (string) value;
		}

		public double AsDouble()
		{
			return (double) value;
		}

		public byte[] AsBytes()
		{
			return (byte[]) value;
		}

		/// <summary>
		/// The comparison is chosen by this instance's runtime type, and other is cast to that same
		/// type, so other must hold the same type and must not be null. Byte arrays match only when
		/// the lengths and every element are equal. Any type not listed returns false.
		/// </summary>
		public bool Equals(StoredValue other)
		{
			if (value.GetType() == typeof(byte[]))
			{
				var s1 = this.AsBytes();
				var s2 = other.AsBytes();

				if (s1.Count() != s2.Count())
				{
					return false;
				}

				for (var i = 0; i < s1.Count(); i += 1)
				{
					if (s1[i] != s2[i])
					{
						return false;
					}
				}

				return true;
			}

			if (value is int o1)
			{
				return AsInt32() == other.AsInt32();
			}

			if (value is uint o2)
			{
				return AsUInt32() == other.AsUInt32();
			}

			if (value is string o3)
			{
				return string.Equals(this.AsString(), other.AsString());
			}

			if (value is double o4)
			{
				return Math.Abs(this.AsDouble() - other.AsDouble()) < float.Epsilon;
			}

			return false;
		}

		/// <summary>
		/// Byte arrays print as "Tag:[1][2]" and other values as "Tag:value". Both forms end with a
		/// line break.
		/// </summary>
		public override string ToString()
		{
			var sBuilder = new StringBuilder();
			
			if (value.GetType() == typeof(byte[]))
			{
				var byteRep = AsBytes();
				sBuilder.Append($"{Tag}:");
				foreach (var x in byteRep)
				{
					sBuilder.Append($"[{x}]");
				}
				sBuilder.AppendLine();
			}
			else
			{
				sBuilder.AppendLine($"{Tag}:{value}");
			}

			return sBuilder.ToString();
		}

		public object GetValue()
		{
			return value;
		}
	}

	public sealed class ParsedField
	{
		public readonly string Name;

		public readonly string Value;

		private readonly Phase structureType;

		public int size;

		public NumericKind status;

		public int index;

		public readonly bool isQuoted;

		/// <summary>
		/// Throws IndexOutOfRangeException when value is empty. dataArray[0] is read only in the
		/// '0' case, where a '1' marks the field as quoted.
		/// </summary>
		public ParsedField(string identifier, string value, char[] dataArray)
		{
			Name = identifier;
			Value = value;

			switch (value[0])
			{
				case '0':
					structureType = Phase.laState;
					if (dataArray[0] == '1')
					{
						isQuoted = true;
					}
					SetDataType(value);
					break;
				case '1':
					structureType = Phase.fixedState;
					SetDataType(value);
					break;
				case '2':
					structureType = Phase.variableState;
					SetNumericType(value);
					break;
				// Case '3' splits on whether an "A" is present. For example, "3A(12)" parses 12 in
				// SetDataType and is then halved to an index of 6.
				case '3':
					if (value.Contains("A"))
					{
						structureType = Phase.mvbState;
						SetDataType(value);
						this.index = (index + 0) / 2;
						break;
					}
					structureType = Phase.numericState;
					SetNumericType(value);
					break;
				case '4':
					structureType = Phase.loqState;
					SetDataType(value);
					break;
				default:
					throw new NotImplementedException("Either the file is corrupt or the value has not been implemented");
			}
		}

		public Phase Kind
		{
			get
			{
				return structureType;
			}
		}

		private void SetDataType(string value)
		{
			if (value.Contains("A"))
			{
				// Drops the structure character, the "A" and the parentheses, so "0A(12)" parses as 12;
				// other leftover letters make Convert.ToInt32 throw FormatException.
				string delimitValue = value.Substring(1);
				delimitValue = delimitValue.Trim(new[] { 'A', '(', ')' });

				index = Convert.ToInt32(delimitValue, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Needs at least three characters. For example, "235" sets status to NumericKind 3 and
		/// size to 5. A non-digit at either position throws FormatException.
		/// </summary>
		private void SetNumericType(string value)
		{
			char digit = value[1];
			status = (NumericKind) Convert.ToInt32(digit.ToString(), CultureInfo.InvariantCulture);
			digit = value[2];
			size = Convert.ToInt32(digit.ToString(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only index, status and size values that are not zero are appended, so a "0" field
		/// without an "A" prints only as Name:Value:Kind.
		/// </summary>
		public override string ToString()
		{
			string str = string.Join(string.Empty, new[] { Name, ":", Value, ":", Kind.ToString() });
			if (index != 0)
			{
				str = string.Concat(str, " StartAt: ", index.ToString());
			}
			if (status != 0)
			{
				str = string.Concat(str, " DataType: ", status.ToString());
			}
			if (size != 0)
			{
				str = string.Concat(str, " Size: ", size.ToString());
			}
			return str;
		}
	}
	
	public sealed class StoredValueList : List<StoredValue>
	{
		internal StoredValueList()
		{
		}

		/// <summary>
		/// Returns the first value whose tag matches by ordinal comparison, and throws
		/// FieldNotFoundException when no tag matches.
		/// </summary>
		public StoredValue FindByTag(string field)
		{
			foreach (StoredValue storedValue in this)
			{
				if (string.Equals(storedValue.Tag, field))
				{
					return storedValue;
				}
			}
			throw new FieldNotFoundException($"Could not find field {field}");
		}
	}

	public sealed class ErrorInfo
	{
		private string checkNumber;

		private string message;

		public string CheckNumber
		{
			get
			{
				return checkNumber;
			}

			internal set
			{
				checkNumber = value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}

			internal set
			{
				message = value;
			}
		}

		public ErrorInfo(string checkNum, string checkMessage)
		{
			CheckNumber = checkNum;
			Message = checkMessage;
		}
	}

	public sealed class BinaryDecoder
	{
		private Tag tag;

		public BinaryDecoder(Tag tag)
		{
			this.tag = tag;
		}

		public static Tag Deserialize(byte[] data)
		{
			// The record is read and returned before the reader and the stream are disposed.
			using (var ms = new MemoryStream(data))
			{
				using (var reader = new RecordReader(ms))
				{
					return reader.DataDescriptiveRecord;
				}
			}
		}
	}
}
