using System.Resources;

using System.Reflection;


namespace BACnetModel.Terminal
{
	/// <summary>
	/// Placeholder for utility classes/methods used by this assembly
	/// </summary>

	/// <remarks>none</remarks>
	
	public class CTermUtil
	{
		
		/// <summary>
		/// Loads an error message from the BACnetModel.Terminal resources and throws
		/// a OblerioTermException
		/// </summary>
		/// <param name="errorId">Identifier of error message to load
		/// </param>
		/// <param name="args">List of optional format arguments</param>
		/// <returns>none</returns>
		/// <exception cref="OblerioTermException">with id of error</exception>

		/// <remarks>none</remarks>
		
		public static void ThrowError(string errorId, params object[] args)
		{
			
			ResourceManager rsm = new ResourceManager("BACnetModel.Terminal", Assembly.GetExecutingAssembly());
			string str = rsm.GetString(errorId);
			// A missing resource text throws with the raw id as message instead of a formatted
			// message; either way this method always throws.
			if (str != null)
				throw new OblerioTermException(string.Format(str, args), errorId);
			throw new OblerioTermException(errorId, errorId);
		}
	}
}
