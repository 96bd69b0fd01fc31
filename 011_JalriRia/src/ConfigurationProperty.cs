using System;
using System.Text;

namespace JalriRia
{
	/// <summary>
	/// Represents a configuration propertiy (SCPT) in a functional profile.
	/// </summary>
	public class ConfigurationProperty
	{
		private int _modifyArray;
		private string _defaultValue;

		/// <summary>
		/// Creates a new instance of <see cref="ConfigurationProperty"/>.
		/// </summary>
		/// <param name="profile">Functional profile this CP is in.</param>
		/// <param name="index">Index of the CP in the functional profile.</param>
		public ConfigurationProperty(FunctionalProfile profile, int index)
		{
			FunctionalProfile = profile;
			int snvtindex;
			int manOpt, descokno, stringscope, commentokno, commentscope, typescope, typeindex;
			string progName, minimum, maximum;
			int error = General.FuncProf.GetFPTCP(profile.File.Handle, profile.Index, index, out snvtindex, out progName, 
				out manOpt, out descokno, out stringscope, out commentokno, out commentscope, out typescope, 
				out typeindex, out _modifyArray, out _defaultValue, out minimum, out maximum);

		    if (error != 0)
		    {
		        throw new JalriRiaException(error,
		            string.Format("Error getting CP with index {0} in FPT {1}", index,
		                profile.Index));
		    }

			IsMandatory = manOpt != 0;
			ProgrammaticName = progName;
			Minimum = minimum;
			Maximum = maximum;
			Name = profile.File.GetString(stringscope, descokno, progName + " (not found)");
			Comment = profile.File.GetString(commentscope, commentokno, string.Empty);
			// One-based position in the profile's sorted NV list; 0 means the CP applies to no NV.
			AppliesToIndex = snvtindex;
			// GetConfigurationPropertyType returns a NetworkVariableType, not a
			// ConfigurationPropertyType.
			Type = profile.File.GetConfigurationPropertyType(typeindex, typescope);
			TypeScope = typescope;

			// Indices of 0 or past the end give a null AppliesTo instead of failing; reading
			// NetworkVariables here builds the profile's NV cache.
			AppliesTo = AppliesToIndex == 0 || AppliesToIndex > FunctionalProfile.NetworkVariables.Count
				? null
				: FunctionalProfile.NetworkVariables[AppliesToIndex-1];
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
		/// Gets whether this CP is mandatory.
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
		/// Gets the index of the NV this CP appliesTo.
		/// </summary>
		public int AppliesToIndex { get; private set; }

		/// <summary>
		/// Gets the appliesTo network variable.
		/// </summary>
		public NetworkVariable AppliesTo { get; private set; }

		/// <summary>
		/// Gets the type of the CP.
		/// </summary>
		public NetworkVariableType Type { get; private set; }
	}
}
