using System.Xml.Serialization;

namespace Galtarel.Gui.Configuration.Lca
{
	public class AdditionalInformation
	{
		/// <summary>
		/// Gets or sets the lon interface.
		/// </summary>
		/// <value>The lon interface.</value>
		public LonInterface LonInterface { get; set; }

		/// <summary>
		/// Gets as byte array.
		/// </summary>
		/// <value>As byte array.</value>
		public byte[] AsByteArray
		{
			// Throws if LonMarkObjects is empty, since only the first object's network variables
			// are searched.
			get
			{
				var lmo = LonInterface.LonMarkObjects[0];
					
				// The first byte is the object count minus one. A variable that is not found gives
				// index -1, which the byte cast turns into 255.
				return new[]
				{
					(byte) (LonInterface.LonMarkObjects.Count-1),

					(byte)lmo.NetworkVariables.FindIndex(x => x.OriginalName == "nviRequest"),
					(byte)lmo.NetworkVariables.FindIndex(x => x.OriginalName == "nvoStatus"),
					(byte)lmo.NetworkVariables.FindIndex(x => x.OriginalName == "nviFileReq"),
					(byte)lmo.NetworkVariables.FindIndex(x => x.OriginalName == "nvoFileStat"),
					(byte)lmo.NetworkVariables.FindIndex(x => x.OriginalName == "nviFilePos")
				};
			}
		}
	}
}
