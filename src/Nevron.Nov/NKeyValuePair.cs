using System;
using System.Text;

namespace Nevron.Nov
{
	/// <summary>
	/// A simple structure that holds a key and value pair.
	/// </summary>
	/// <typeparam name="K">The type of the key field.</typeparam>
	/// <typeparam name="V">The type of the value field.</typeparam>
	public struct NKeyValuePair<K, V>
	{
		#region Constructors

		/// <summary>
		/// Constructor the initializes the pair with the specified key and value.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public NKeyValuePair(K key, V value)
		{
			this.Key = key;
			this.Value = value;
		}

		#endregion

		#region Object Overrides

		public override int GetHashCode()
		{
			// XOR makes the hash order-insensitive, so a pair whose key and value are equal hashes
			// to 0 and swapped pairs collide; Equals still tells them apart.
			return NSystem.SafeGetHashCode(Key) ^ NSystem.SafeGetHashCode(Value);
		}

		public override bool Equals(object obj)
		{
			// Only a boxed pair of exactly the same K and V types can match; anything else,
			// including null, returns false.
			if (!(obj is NKeyValuePair<K, V>))
				return false;
			NKeyValuePair<K, V> other = (NKeyValuePair<K, V>)obj;
			return NSystem.SafeEquals(Key, other.Key) && NSystem.SafeEquals(Value, other.Value);
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append('[');
			// A null key or value prints as empty, for example "[, 5]".
			if (Key != null)
				builder.Append(Key.ToString());
			builder.Append(", ");
			if (Value != null)
				builder.Append(Value.ToString());
			builder.Append(']');
			return builder.ToString();
		}

		#endregion

		#region Fields

		/// <summary>
		/// The field that stores the key portion of the pair.
		/// </summary>
		public K Key;
		/// <summary>
		/// The field that stores the value portion of the pair.
		/// </summary>
		public V Value;

		#endregion
	}
}
