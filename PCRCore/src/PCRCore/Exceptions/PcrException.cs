/*
 * Adds no members to Exception; only its type sets it apart for catch blocks.
 */
using System;

namespace PCRCore.Exceptions
{
	public class PcrException : Exception
	{
		public PcrException()
		{
		}

		public PcrException(string message) : base(message)
		{
		}

		public PcrException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
