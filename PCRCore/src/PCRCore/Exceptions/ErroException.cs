/*
 * Declares an internal, serializable exception type, usable only within this assembly, whose
 * constructors all forward to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PCRCore.Exceptions
{
 
		[Serializable]
		internal class ErroException : Exception
		{
			public ErroException()
			{
			}

			public ErroException(string message) : base(message)
			{
			}

			public ErroException(string message, Exception innerException) : base(message, innerException)
			{
			}

			/// <summary>
			/// Restores message and inner exception through the base class during deserialization,
			/// since the type adds no fields to read.
			/// </summary>
			protected ErroException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}
		}
	}
