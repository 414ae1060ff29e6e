/*
 * Adds no members to Exception; its type alone lets catch blocks handle it separately.
 */
using System;

namespace PCRCore.Exceptions
{
	public class ValidationException : Exception
	{
		public ValidationException()
		{
		}

		public ValidationException(string message) : base(message)
		{
		}

		public ValidationException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
