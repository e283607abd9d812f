/*
 * Holds an error, a message and a download path as one immutable value with field-by-field
 * equality. The constructor fills three readonly fields that read-only properties expose. Equals
 * and GetHashCode walk the fields in the same order, and ToString fills a StringTable format with
 * each field's text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace CalvoTia
{
	internal sealed class DownloadResult<TError, TMessage, TDownloadPath>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TError error;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TMessage message;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TDownloadPath path;

		public TError Error => 
		error;
		public TMessage Message => 
		message;
		public TDownloadPath downloadPath => 
		path;
		[DebuggerHidden]
		public DownloadResult(TError error, TMessage message, TDownloadPath downloadPath)
		{
			this.error = error;
			this.message = message;
			path = downloadPath;
		}

		[DebuggerHidden]
		public override bool Equals(object value)
		{
			DownloadResult<TError, TMessage, TDownloadPath> other = value as DownloadResult<TError, TMessage, TDownloadPath>;
			// Reference comparison, since no operator is defined. Passing this same instance skips
			// the field checks and takes the ConstantTable result.
			if (this != other)
			{
				// A failed cast or null value gives null and stops here. Otherwise error and
				// message must match before the path decides.
				if (other != null && EqualityComparer<TError>.Default.Equals(error, other.error) && EqualityComparer<TMessage>.Default.Equals(message, other.message))
				{
					return EqualityComparer<TDownloadPath>.Default.Equals(path, other.path);
				}
				return ConstantTable.GetInt32(1216) != 0;
			}
			return ConstantTable.GetInt32(1220) != 0;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Each step multiplies the running total by a table constant and adds the next field's
			// default hash: error, then message, then path.
			return ((ConstantTable.GetInt32(1224) * ConstantTable.GetInt32(1228) + EqualityComparer<TError>.Default.GetHashCode(error)) * ConstantTable.GetInt32(1232) + EqualityComparer<TMessage>.Default.GetHashCode(message)) * ConstantTable.GetInt32(1236) + EqualityComparer<TDownloadPath>.Default.GetHashCode(path);
		}

		[DebuggerHidden]
		public override string ToString()
		{
			string format = StringTable.Get(2894);
			object[] args = new object[ConstantTable.GetInt32(1240)];
			// Null fields become null entries and print as empty text. The slot indexes come from
			// ConstantTable.
			args[ConstantTable.GetInt32(1244)] = error?.ToString();
			args[ConstantTable.GetInt32(1248)] = message?.ToString();
			args[ConstantTable.GetInt32(1252)] = path?.ToString();
			return string.Format((IFormatProvider)null, format, args);
		}
	}
}
