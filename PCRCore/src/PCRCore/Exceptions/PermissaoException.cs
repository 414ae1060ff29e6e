/*
 * Adds nothing to Exception but its type, which catch blocks can tell apart.
 */
using System;

namespace PCRCore.Exceptions
{
	public class PermissaoException : Exception
	{
		public PermissaoException()
		{
		}

		public PermissaoException(string message) : base(message)
		{
		}

		public PermissaoException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
