/*
 * An exception type that adds nothing to Exception beyond the three standard constructor forms.
 */
using System;

namespace BACnetModel
{
	public class CBacInfoException : Exception
	{
		public CBacInfoException(string message, Exception inner)
            : base(message, inner)
		{
		}

		public CBacInfoException(string message)
            : base(message)
		{
		}

		public CBacInfoException()
		{
		}
	}
}
