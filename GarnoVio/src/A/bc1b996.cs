/*
 * Five sealed generic classes each hold two to four readonly values, set once by the constructor
 * and read through get-only properties, and give them value semantics through three methods.
 * ValueEquals compares another instance of the same closed generic type field by field with
 * EqualityComparer<T>.Default, stopping at the first mismatch. ValueHashCode folds the field
 * hashes into one int by repeated multiply-and-add. Describe passes each field's ToString result
 * into a format string. The classes share no state and need no call order, and none overrides
 * Equals or GetHashCode, so collections keep using reference identity unless given a comparer that
 * calls these methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace A
{
	/// <summary>
	/// Pairs an error value with a message value; both fields are fixed at construction, so
	/// equality and hash stay stable unless a field holds a mutable object.
	/// </summary>
	sealed class ErrorMessageResult<TError, TMessage>
	{
		 /// <summary>
		 /// Hidden from debugger variable windows, so only the public properties appear there.
		 /// </summary>
		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TError errorValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TMessage messageValue;
		/// <summary>
		/// Stores both arguments as given with no checks; null is accepted for reference types and
		/// is handled later by the comparers and by the null-conditional calls in Describe.
		/// </summary>
		[DebuggerHidden]
		public ErrorMessageResult(TError error, TMessage messagge)
		{
			errorValue = error;
			messageValue = messagge;
		}
		public TError error => errorValue;
		public TMessage messagge => messageValue;
		/// <summary>
		/// DebuggerHidden keeps the debugger from stepping into this method; the same holds for
		/// every method marked with it below.
		/// </summary>
		[DebuggerHidden]
		public bool ValueEquals(
		object other)
		{
			A.ErrorMessageResult<TError, TMessage> anon;
			// The as cast yields null for a null argument or any other type, including this class
			// closed over different type arguments; the != is a plain reference comparison, since
			// the class defines no operator.
			if (this != (anon = other as A.ErrorMessageResult<TError, TMessage>))
			{
				if (anon != null)
				{
					// EqualityComparer<T>.Default treats two nulls as equal and a null against a
					// non-null as unequal, so null fields compare without throwing.
					if (EqualityComparer<TError>.Default.Equals(errorValue, anon.errorValue))
					{
						return EqualityComparer<TMessage>.Default.Equals(messageValue, anon.messageValue);
					}
				}
				// Reached when the argument is not a compatible instance or the error values
				// differ; the result is whatever the call with this argument returns, tested
				// against zero.
				return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1528) != 0;
			}
			// Reached only when the argument is this very instance, so no fields are compared.
			return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1532) != 0;
		}
		[DebuggerHidden]
		public int ValueHashCode()
		{
			// Written with k1 to k3 for the three call results, the hash is (k1*k2 +
			// hash(error))*k3 + hash(message); a null field contributes 0, because the default
			// comparer returns 0 for null.
			return (cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1536) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1540) + EqualityComparer<TError>.Default.GetHashCode(errorValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1544) + EqualityComparer<TMessage>.Default.GetHashCode(messageValue);
		}
		[DebuggerHidden]
		public string Describe()
		{
			// The array length and every slot index come from calls rather than literals, so the
			// slots must match the placeholders in the format string fetched below.
			object[] values = new object[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1548)];
			// The null-conditional leaves a null slot for a null field, and string.Format writes a
			// null argument as empty text.
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1552)] = errorValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1556)] = messageValue?.ToString();
			// A null format provider makes string.Format use the current culture, so numbers and
			// dates in the fields may render differently per machine.
			return string.Format(null, cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3702), values);
		}
	}
	/// <summary>
	/// Pairs a quantity with an amount and follows the same equality, hash and text rules as
	/// ErrorMessageResult.
	/// </summary>
	sealed class QuantityAmount<TQuantity, TAmount>
	{
		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TQuantity quantityValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TAmount amountValue;
		[DebuggerHidden]
		public QuantityAmount(TQuantity zqty, TAmount zamount)
		{
			quantityValue = zqty;
			amountValue = zamount;
		}
		public TQuantity zqty => quantityValue;
		public TAmount zamount => amountValue;
		[DebuggerHidden]
		public bool ValueEquals(
		object other)
		{
			A.QuantityAmount<TQuantity, TAmount> anon;
			// A different instance with the same type arguments falls through to the field
			// comparison; anything else takes the return after the inner block.
			if (this != (anon = other as A.QuantityAmount<TQuantity, TAmount>))
			{
				if (anon != null)
				{
					if (EqualityComparer<TQuantity>.Default.Equals(quantityValue, anon.quantityValue))
					{
						return EqualityComparer<TAmount>.Default.Equals(amountValue, anon.amountValue);
					}
				}
				return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1560) != 0;
			}
			return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1564) != 0;
		}
		[DebuggerHidden]
		public int ValueHashCode()
		{
			// Swapping the two fields changes the result, because the quantity hash is multiplied
			// once more before the amount hash is added.
			return (cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1568) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1572) + EqualityComparer<TQuantity>.Default.GetHashCode(quantityValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1576) + EqualityComparer<TAmount>.Default.GetHashCode(amountValue);
		}
		[DebuggerHidden]
		public string Describe()
		{
			object[] values = new object[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1580)];
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1584)] = quantityValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1588)] = amountValue?.ToString();
			return string.Format(null, cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3769), values);
		}
	}
	/// <summary>
	/// Pairs an identifier with a name, with the same equality, hash and text rules as the two
	/// classes above.
	/// </summary>
	sealed class IdName<TId, TName>
	{
		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TId idValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TName nameValue;
		[DebuggerHidden]
		public IdName(TId id, TName name)
		{
			idValue = id;
			nameValue = name;
		}
		public TId id => idValue;
		public TName name => nameValue;
		[DebuggerHidden]
		public bool ValueEquals(
		object other)
		{
			A.IdName<TId, TName> anon;
			if (this != (anon = other as A.IdName<TId, TName>))
			{
				if (anon != null)
				{
					// Ids are compared first, so the name comparison runs only when the ids
					// already match.
					if (EqualityComparer<TId>.Default.Equals(idValue, anon.idValue))
					{
						return EqualityComparer<TName>.Default.Equals(nameValue, anon.nameValue);
					}
				}
				return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1592) != 0;
			}
			return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1596) != 0;
		}
		[DebuggerHidden]
		public int ValueHashCode()
		{
			// Same two-field pattern: (k1*k2 + hash(id))*k3 + hash(name), with k1 to k3 taken from
			// calls.
			return (cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1600) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1604) + EqualityComparer<TId>.Default.GetHashCode(idValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1608) + EqualityComparer<TName>.Default.GetHashCode(nameValue);
		}
		[DebuggerHidden]
		public string Describe()
		{
			object[] values = new object[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1612)];
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1616)] = idValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1620)] = nameValue?.ToString();
			return string.Format(null, cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3832), values);
		}
	}
	/// <summary>
	/// Holds an id, a name and a detail; ValueEquals and ValueHashCode extend the two-field pattern
	/// by one more step.
	/// </summary>
	sealed class IdNameDetail<TId, TName, TDetail>
	{
		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TId idValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TName nameValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TDetail detailValue;
		[DebuggerHidden]
		public IdNameDetail(TId id, TName name, TDetail detail)
		{
			idValue = id;
			nameValue = name;
			detailValue = detail;
		}
		public TId id => idValue;
		public TName name => nameValue;
		public TDetail detail => detailValue;
		[DebuggerHidden]
		public bool ValueEquals(
		object other)
		{
			A.IdNameDetail<TId, TName, TDetail> anon;
			if (this != (anon = other as A.IdNameDetail<TId, TName, TDetail>))
			{
				if (anon != null)
				{
					// Fields are compared in the order id, name, detail, and the first mismatch
					// skips the rest.
					if (EqualityComparer<TId>.Default.Equals(idValue, anon.idValue))
					{
						if (EqualityComparer<TName>.Default.Equals(nameValue, anon.nameValue))
						{
							return EqualityComparer<TDetail>.Default.Equals(detailValue, anon.detailValue);
						}
					}
				}
				return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1624) != 0;
			}
			return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1628) != 0;
		}
		[DebuggerHidden]
		public int ValueHashCode()
		{
			// Each extra field adds one multiply-and-add: ((k1*k2 + h(id))*k3 + h(name))*k4 +
			// h(detail), with k1 to k4 taken from calls.
			return ((cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1632) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1636) + EqualityComparer<TId>.Default.GetHashCode(idValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1640) + EqualityComparer<TName>.Default.GetHashCode(nameValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1644) + EqualityComparer<TDetail>.Default.GetHashCode(detailValue);
		}
		[DebuggerHidden]
		public string Describe()
		{
			// Three slots are filled in the order id, name, detail; their positions come from the
			// calls used as indexes.
			object[] values = new object[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1648)];
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1652)] = idValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1656)] = nameValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1660)] = detailValue?.ToString();
			return string.Format(null, cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3885), values);
		}
	}
	/// <summary>
	/// Holds four values, an id, a status, a message and an error; it is the largest of the five
	/// and follows the same pattern.
	/// </summary>
	sealed class OperationResult<TId, TStatus, TMessage, TError>
	{
		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TId idValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TStatus statusValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TMessage messageValue;

		 [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly TError errorValue;
		[DebuggerHidden]
		public OperationResult(TId id, TStatus status, TMessage message, TError error)
		{
			idValue = id;
			statusValue = status;
			messageValue = message;
			errorValue = error;
		}
		public TId id => idValue;
		public TStatus status => statusValue;
		public TMessage message => messageValue;
		public TError error => errorValue;
		[DebuggerHidden]
		public bool ValueEquals(
		object other)
		{
			A.OperationResult<TId, TStatus, TMessage, TError> anon;
			// All four fields must match for the inner return to run; any mismatch or incompatible
			// argument takes the return after the nested blocks.
			if (this != (anon = other as A.OperationResult<TId, TStatus, TMessage, TError>))
			{
				if (anon != null)
				{
					if (EqualityComparer<TId>.Default.Equals(idValue, anon.idValue))
					{
						if (EqualityComparer<TStatus>.Default.Equals(statusValue, anon.statusValue))
						{
							if (EqualityComparer<TMessage>.Default.Equals(messageValue, anon.messageValue))
							{
								return EqualityComparer<TError>.Default.Equals(errorValue, anon.errorValue);
							}
						}
					}
				}
				return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1664) != 0;
			}
			return cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1668) != 0;
		}
		[DebuggerHidden]
		public int ValueHashCode()
		{
			// The four-field hash nests three multiply-and-add steps over the start value k1*k2,
			// adding the id, status, message and error hashes in that order.
			return (((cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1672) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1676) + EqualityComparer<TId>.Default.GetHashCode(idValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1680) + EqualityComparer<TStatus>.Default.GetHashCode(statusValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1684) + EqualityComparer<TMessage>.Default.GetHashCode(messageValue)) * cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1688) + EqualityComparer<TError>.Default.GetHashCode(errorValue);
		}
		[DebuggerHidden]
		public string Describe()
		{
			// Four slots are filled from the four fields, and a null field again leaves its slot
			// null for string.Format to write as empty text.
			object[] values = new object[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1692)];
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1696)] = idValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1700)] = statusValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1704)] = messageValue?.ToString();
			values[cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(1708)] = errorValue?.ToString();
			return string.Format(null, cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3966), values);
		}
	}
}
