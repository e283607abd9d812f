/*
 * Holds five values from a download dispatch as one immutable object whose equality, hash and text
 * depend on all five. The constructor sets each readonly field once, and read-only properties
 * return them. Equals compares the fields in a fixed order with the default comparer for each type
 * argument. GetHashCode folds the fields in that same order, and ToString fills a format string
 * from StringTable with each field's text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace CalvoTia
{
	internal sealed class DispatchDownloadResult<TError, TMessage, TNumeroD, TDownloadPath, TDownloadPathDispatch>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TError error;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TMessage message;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TNumeroD number;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TDownloadPath path;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TDownloadPathDispatch dispatchPath;

		public TError Error => 
		error;
		public TMessage Message => 
		message;
		public TNumeroD numeroD => 
		number;
		public TDownloadPath downloadPath => 
		path;
		public TDownloadPathDispatch downloadPath_Dispatch => 
		dispatchPath;
		[DebuggerHidden]
		public DispatchDownloadResult(TError error, TMessage message, TNumeroD numeroD, TDownloadPath downloadPath, TDownloadPathDispatch downloadPathDispatch)
		{
			// The fields never change after this, so the hash code stays stable while an instance
			// sits in a dictionary or set.
			this.error = error;
			this.message = message;
			number = numeroD;
			path = downloadPath;
			dispatchPath = downloadPathDispatch;
		}

		[DebuggerHidden]
		public override bool Equals(object value)
		{
			DispatchDownloadResult<TError, TMessage, TNumeroD, TDownloadPath, TDownloadPathDispatch> other = value as DispatchDownloadResult<TError, TMessage, TNumeroD, TDownloadPath, TDownloadPathDispatch>;
			// `!=` compares references here because the class defines no operator. For the same
			// instance the field checks are skipped and the result comes from ConstantTable.
			if (this != other)
			{
				// A null or differently typed value fails the `as` cast and gives null, so it
				// stops here. Comparison ends at the first unequal field, and when the first four
				// match, the fifth field decides.
				if (other != null && EqualityComparer<TError>.Default.Equals(error, other.error) && EqualityComparer<TMessage>.Default.Equals(message, other.message) && EqualityComparer<TNumeroD>.Default.Equals(number, other.number) && EqualityComparer<TDownloadPath>.Default.Equals(path, other.path))
				{
					return EqualityComparer<TDownloadPathDispatch>.Default.Equals(dispatchPath, other.dispatchPath);
				}
				// Reached when value is not this exact generic type or one of the first four
				// fields differs. The result is read from ConstantTable, not computed.
				return ConstantTable.GetInt32(1280) != 0;
			}
			return ConstantTable.GetInt32(1284) != 0;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Starts from a seed product, then for each field multiplies the running total by a
			// table constant and adds that field's default hash. Because this uses the same field
			// order as Equals, instances that Equals accepts hash alike. In C#'s default unchecked
			// context, overflow wraps.
			return ((((ConstantTable.GetInt32(1288) * ConstantTable.GetInt32(1292) + EqualityComparer<TError>.Default.GetHashCode(error)) * ConstantTable.GetInt32(1296) + EqualityComparer<TMessage>.Default.GetHashCode(message)) * ConstantTable.GetInt32(1300) + EqualityComparer<TNumeroD>.Default.GetHashCode(number)) * ConstantTable.GetInt32(1304) + EqualityComparer<TDownloadPath>.Default.GetHashCode(path)) * ConstantTable.GetInt32(1308) + EqualityComparer<TDownloadPathDispatch>.Default.GetHashCode(dispatchPath);
		}

		[DebuggerHidden]
		public override string ToString()
		{
			string format = StringTable.Get(3038);
			object[] args = new object[ConstantTable.GetInt32(1312)];
			// A null field stays a null entry, which string.Format prints as empty text. The array
			// size and each slot index come from ConstantTable.
			args[ConstantTable.GetInt32(1316)] = error?.ToString();
			args[ConstantTable.GetInt32(1320)] = message?.ToString();
			args[ConstantTable.GetInt32(1324)] = number?.ToString();
			args[ConstantTable.GetInt32(1328)] = path?.ToString();
			args[ConstantTable.GetInt32(1332)] = dispatchPath?.ToString();
			// A null provider makes string.Format use the current culture.
			return string.Format((IFormatProvider)null, format, args);
		}
	}
}
