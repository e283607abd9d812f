/*
 * Pairs a notification with its recipient as an immutable value that compares, hashes and prints
 * by both parts. The constructor stores both in readonly fields behind read-only properties.
 * Equals, GetHashCode and ToString all take the notification first and the recipient second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace CalvoTia
{
	internal sealed class NotificationMessage<TNotification, TTo>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TNotification notificationValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TTo recipient;

		public TNotification notification => 
		notificationValue;
		public TTo to => 
		recipient;
		[DebuggerHidden]
		public NotificationMessage(TNotification notification, TTo to)
		{
			notificationValue = notification;
			recipient = to;
		}

		[DebuggerHidden]
		public override bool Equals(object value)
		{
			NotificationMessage<TNotification, TTo> other = value as NotificationMessage<TNotification, TTo>;
			if (this != other)
			{
				// The notification must match before the recipient is compared. A null or mistyped
				// value, or a differing notification, falls to the ConstantTable result below.
				if (other != null && EqualityComparer<TNotification>.Default.Equals(notificationValue, other.notificationValue))
				{
					return EqualityComparer<TTo>.Default.Equals(recipient, other.recipient);
				}
				return ConstantTable.GetInt32(1336) != 0;
			}
			return ConstantTable.GetInt32(1340) != 0;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// The notification's hash is added to a seed, the total is multiplied by a table
			// constant, and then the recipient's hash is added, matching the order Equals uses.
			return (ConstantTable.GetInt32(1344) * ConstantTable.GetInt32(1348) + EqualityComparer<TNotification>.Default.GetHashCode(notificationValue)) * ConstantTable.GetInt32(1352) + EqualityComparer<TTo>.Default.GetHashCode(recipient);
		}

		[DebuggerHidden]
		public override string ToString()
		{
			string format = StringTable.Get(3232);
			object[] args = new object[ConstantTable.GetInt32(1356)];
			args[ConstantTable.GetInt32(1360)] = notificationValue?.ToString();
			// A null recipient or notification becomes a null entry that string.Format prints as
			// empty text.
			args[ConstantTable.GetInt32(1364)] = recipient?.ToString();
			return string.Format((IFormatProvider)null, format, args);
		}
	}
}
