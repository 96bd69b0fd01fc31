using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JalriRia
{
	/// <summary>
	/// Represents a functional profile template.
	/// </summary>
	public class FunctionalProfile
	{
		/// <summary>
		/// Counts and the principal index come from the COM call in the constructor; the principal
		/// index is one-based and 0 means none.
		/// </summary>
		private int _manNvCount;
		private int _optNvCount;
		private int _manCpCount;
		private int _optCpCount;
		private int _principalNv;
		private ReadOnlyCollection<NetworkVariable> _networkVariables;
		private ReadOnlyCollection<ConfigurationProperty> _configurationProperties;

		/// <summary>
		/// Creates a new instance of <see cref="FunctionalProfile"/>.
		/// </summary>
		/// <param name="file">File this profile is in.</param>
		/// <param name="index">Index of the functional profile in the file.</param>
		public FunctionalProfile(File file, int index)
		{
			File = file;
			Index = index;

			int key;
			int descokno, stringscope, maknameokno, maknamescope;
			string progname;
			int inherits;

			// The result of this call is not checked, so a failure leaves Inherits false.
			General.Instance.GetFPTInherit(file.Handle, index, out inherits);
			Inherits = inherits != 0;

			int error = General.FuncProf.GetFPT(file.Handle, index, out key, out progname, out descokno, out stringscope, 
				out maknameokno, out maknamescope, out _manNvCount, out _optNvCount, out _manCpCount, out _optCpCount, out _principalNv);

		    if (error != 0)
		    {
		        throw new JalriRiaException(error,
		            string.Format("Error getting FPT with index {0}", index));
		    }

			Name = file.GetString(stringscope, descokno, progname + " (not found)");
			Comment = file.GetString(stringscope, descokno, string.Empty);
			ProgrammaticName = progname;
			Key = key;

		    // Reading NetworkVariables here builds the member list during construction, so every
		    // NV of this profile and its bases is read from the file at this point.
		    PrincipalNetworkVariable = PrincipalNetworkVariableIndex == 0
                ? null
                : NetworkVariables[PrincipalNetworkVariableIndex - 1];
		}

		/// <summary>
		/// Gets the file object for this functional profile.
		/// </summary>
		public File File { get; private set; }

		/// <summary>
		/// Gets the name of the functional profile template.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the comment of the functional profile template.
		/// </summary>
		public string Comment { get; private set; }

		/// <summary>
		/// Gets the programmatic name of the functional profile template.
		/// </summary>
		public string ProgrammaticName { get; private set; }

		/// <summary>
		/// Gets the key of the functional profile template.
		/// </summary>
		public int Key { get; private set; }

		/// <summary>
		/// Gets the index of the functional profile template in the file.
		/// </summary>
		public int Index { get; private set; }

		/// <summary>
		/// Dtermins whether FP inherits from another or not.
		/// </summary>
		public bool Inherits { get; private set; }

			/// <summary>
		/// Gets the principal network variable index.
		/// </summary>
		public int PrincipalNetworkVariableIndex
		{
			get { return _principalNv; }
		}

		/// <summary>
		/// Gets the principal network variable.
		/// </summary>
		public NetworkVariable PrincipalNetworkVariable { get; private set; }

		/// <summary>
		/// Gets the base functional profile object or null when this is a base fp.
		/// </summary>
		/// <returns>The base functional profile object or null when this is a base fp.</returns>
		public FunctionalProfile GetBaseProfile()
		{
			if (!Inherits)
			{
				return null;
			}

			// Searches the files in scope order and returns the first profile with the same key.
			foreach (var file in File.GetScopeUpFiles())
			{
				var baseProfile = file.GetFunctionalProfile(Key, file.Scope);
				if (baseProfile != null)
				{
					return baseProfile;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Gets all base functional profiles in the hierarchical chain of functional profiles.
		/// </summary>
		/// <returns>Base functional profiles in the hierarchical chain of functional profiles.</returns>
		public IEnumerable<FunctionalProfile> GetBaseProfiles()
		{
			// Walks from the nearest base upward; a profile chain that leads back to itself would
			// never end.
			for (var functionalProfile = GetBaseProfile();
			     functionalProfile != null;
			     functionalProfile = functionalProfile.GetBaseProfile())
			{
				yield return functionalProfile;
			}
		}

		/// <summary>
		/// Gets all mandatory and optional network variables including the ones from 
		/// the hierarchical FP chain.
		/// </summary>
		/// <returns>Mandatory and optional network variables including the ones from 
		/// the hierarchical FP chain.</returns>
		public IEnumerable<NetworkVariable> GetNetworkVariables()
		{
			// Network variables in FPs may change memberNumber when using inheritance.
			// To keep members in expected order first enumerate members in inherited FPs
			// and later in this FP.
			foreach (var functionalProfile in GetBaseProfiles())
			{
				foreach (var nv in functionalProfile.NetworkVariables)
				{
				    yield return nv;
				}
			}

			// Member numbers are one-based and cover mandatory and optional members together.
			for (var memberNumber = 1; memberNumber <= (_manNvCount + _optNvCount); memberNumber++)
			{
				yield return new NetworkVariable(this, memberNumber);
			}
		}

		/// <summary>
		/// Gets all mandatory and optional configuration properties including the ones from 
		/// the hierarchical FP chain.
		/// </summary>
		/// <returns>Mandatory and optional configuration properties including the ones from 
		/// the hierarchical FP chain.</returns>
		public IEnumerable<ConfigurationProperty> GetConfigurationProperties()
		{
			// Configuration properties may change memberNumber when using inheritance.
			// To keep members in expected order first enumerate members in inherited FPs
			// and later in this FP.
			foreach (var functionalProfile in GetBaseProfiles())
			{
				foreach (var cp in functionalProfile.ConfigurationProperties)
				{
				    yield return cp;
				}
			}

			for (var memberNumber = 1; memberNumber <= _manCpCount + _optCpCount; memberNumber++)
			{
				yield return new ConfigurationProperty(this, memberNumber);
			}
		}

		/// <summary>
		/// Get the network variables, sorted by member number.
		/// </summary>
		public ReadOnlyCollection<NetworkVariable> NetworkVariables
		{
			get
			{
			    // Built once and cached; sorting by MemberNumber mixes inherited and own members
			    // into one order.
			    if (_networkVariables == null)
			    {
			        var networkVariables = new List<NetworkVariable>(GetNetworkVariables());
			        networkVariables.Sort((left, right) => left.MemberNumber.CompareTo(right.MemberNumber));
			        _networkVariables = new ReadOnlyCollection<NetworkVariable>(networkVariables);
			    }

			    return _networkVariables;
			}
		}

		/// <summary>
		/// Get the configuration properties.
		/// </summary>
		public ReadOnlyCollection<ConfigurationProperty> ConfigurationProperties
		{
			get
			{
			    // Built once and cached in enumeration order, without sorting.
			    return _configurationProperties ??
			           (_configurationProperties =
			            new ReadOnlyCollection<ConfigurationProperty>(new List<ConfigurationProperty>(GetConfigurationProperties())));
			}
		}
	}
}
