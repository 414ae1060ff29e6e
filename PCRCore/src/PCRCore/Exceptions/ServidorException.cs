/*
 * Adds nothing to Exception; only its type separates it from the other exceptions.
 */
using System;

namespace PCRCore.Exceptions
{
	public class ServidorException : Exception
	{
		public ServidorException()
		{
		}

		public ServidorException(string message) : base(message)
		{
		}

		public ServidorException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
