/*
 * Wraps a single message value in an immutable object whose equality, hash and text come from that
 * value alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace CalvoTia
{
	internal sealed class MessageResult<TMensaje>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TMensaje mensaje;

		public TMensaje Mensaje => 
		mensaje;
		[DebuggerHidden]
		public MessageResult(TMensaje mensaje)
		{
			this.mensaje = mensaje;
		}

		[DebuggerHidden]
		public override bool Equals(object value)
		{
			MessageResult<TMensaje> other = value as MessageResult<TMensaje>;
			// Same instance skips the comparison and uses the ConstantTable result. Otherwise a
			// null or mistyped value falls through to the other table lookup.
			if (this != other)
			{
				if (other != null)
				{
					return EqualityComparer<TMensaje>.Default.Equals(mensaje, other.mensaje);
				}
				return ConstantTable.GetInt32(1256) != 0;
			}
			return ConstantTable.GetInt32(1260) != 0;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// The hash is a table-derived seed plus the message's default hash, so equal messages
			// give equal hashes.
			return ConstantTable.GetInt32(1264) * ConstantTable.GetInt32(1268) + EqualityComparer<TMensaje>.Default.GetHashCode(mensaje);
		}

		[DebuggerHidden]
		public override string ToString()
		{
			string format = StringTable.Get(2999);
			object[] args = new object[ConstantTable.GetInt32(1272)];
			// A null message is stored as a null entry and prints as empty text.
			args[ConstantTable.GetInt32(1276)] = mensaje?.ToString();
			return string.Format((IFormatProvider)null, format, args);
		}
	}
}
