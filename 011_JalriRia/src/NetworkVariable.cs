using System;
using System.Text;

namespace JalriRia
{
	/// <summary>
	/// Represents a network variable in a functional profile.
	/// </summary>
	public class NetworkVariable
	{
		private int _dirPollServ;

		/// <summary>
		/// Creates a new instance of <see cref="NetworkVariable"/>.
		/// </summary>
		/// <param name="profile">Functional profile this NV is in.</param>
		/// <param name="index">Index of the NV in the functional profile.</param>
		public NetworkVariable(FunctionalProfile profile, int index)
		{
			FunctionalProfile = profile;

			string progName;
			string minimum, maximum;
			int membernumber;
			// The result of this call is not checked, so MemberNumber stays 0 if it fails.
			General.Instance.GetFPTNVMemberNumber(profile.File.Handle, profile.Index, index, out membernumber);
			MemberNumber = membernumber;
			int optionalMandatory, descokno, stringscope, commentokno, commentscope, typescope, snvtindex;
			int error = General.FuncProf.GetFPTNV(profile.File.Handle, profile.Index, index, out progName, 
				out optionalMandatory, out descokno, out stringscope, out commentokno, out commentscope, out typescope,
				out snvtindex, out _dirPollServ, out minimum, out maximum);

		    if (error != 0)
		    {
		        throw new JalriRiaException(error,
		            string.Format("Error getting NV with index {0} in FPT {1}", index,
		                profile.Index));
		    }

			IsMandatory = optionalMandatory != 0;
			ProgrammaticName = progName;
			Minimum = minimum;
			Maximum = maximum;
			Name = profile.File.GetString(stringscope, descokno, progName + " (not found)");
			Comment = profile.File.GetString(commentscope, commentokno, string.Empty);
			// Type may be null when the file has no such type.
			Type = profile.File.GetNetworkVariableType(snvtindex, typescope);
			TypeScope = typescope;
		}

		/// <summary>
		/// Gets the scope that contains the type.
		/// </summary>
		public int TypeScope { get; private set; }
		
		/// <summary>
		/// Gets the functional profile.
		/// </summary>
		public FunctionalProfile FunctionalProfile { get; private set; }

		/// <summary>
		/// Gets whether this NV is mandatory.
		/// </summary>
		public bool IsMandatory { get; private set; }

		/// <summary>
		/// Gets the programmatic name.
		/// </summary>
		public string ProgrammaticName { get; private set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the comment.
		/// </summary>
		public string Comment { get; private set; }

		/// <summary>
		/// Gets the minimum value as string.
		/// </summary>
		public string Minimum { get; private set; }

		/// <summary>
		/// Gets the maximum value as string.
		/// </summary>
		public string Maximum { get; private set; }

		/// <summary>
		/// Gets the type of this NV.
		/// </summary>
		public NetworkVariableType Type { get; private set; }

		/// <summary>
		/// Gets the member number within the functional profile.
		/// </summary>
		public int MemberNumber { get; private set; }
	}
}
