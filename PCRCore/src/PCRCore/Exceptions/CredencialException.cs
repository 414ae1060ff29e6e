/*
 * Declares a public exception type with the four usual constructors, each passing its arguments
 * unchanged to the base Exception and adding no state of its own.
 */
using System;

namespace PCRCore.Exceptions
{
	public class CredencialException : Exception
	{
		public CredencialException()
		{
		}

		public CredencialException(string message) : base(message)
		{
		}

		public CredencialException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Rebuilds an instance from serialized data, leaving all field restoration to the base
		/// Exception.
		/// </summary>
		protected CredencialException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
