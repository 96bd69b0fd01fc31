using System;
using LCADRF32Lib;

namespace JalriRia
{
	/// <summary>
	/// Provides access to the general properties and methods of the *.drf interface.
	/// </summary>
	public static class General
	{
		/// <summary>
		/// Gets the ILdrfGeneral2 instance.
		/// </summary>
		public static ILdrfGeneral2 Instance { get; private set; }

		/// <summary>
		/// Initialised the static data.
		/// </summary>
		static General()
		{
			Instance = new LdrfGeneral2Class();
			Misc = new LdrfMiscFns1Class();
			Types = new LdrfTypesClass();
			Language = new LdrfLangResourceClass();
			TypeTree = new LdrfTypeTreeClass();
			FuncProf = new LdrfFuncProfClass();
		}

		/// <summary>
		/// Gets the ILdrfMiscFns1 instance.
		/// </summary>
		public static ILdrfMiscFns1 Misc { get; private set; }

		/// <summary>
		/// Gets the ILdrfTypes instance.
		/// </summary>
		public static ILdrfTypes Types { get; private set; }

		/// <summary>
		/// Gets the ILdrfLangResource instance.
		/// </summary>
		public static ILdrfLangResource Language { get; private set; }

		/// <summary>
		/// Gets the ILdrfTypeTree instance.
		/// </summary>
		public static ILdrfTypeTree TypeTree { get; private set; }

		/// <summary>
		/// Gets the <see cref="ILdrfFuncProf"/> instance.
		/// </summary>
		public static ILdrfFuncProf FuncProf { get; private set; }

		/// <summary>
		/// Gets the version of the *.drf interface.
		/// </summary>
		public static Version Version
		{
			// Queries the interface on each read; a nonzero result throws.
			get
			{
				int major, minor, rev;
				int error = Misc.GetDRFAPIVersion(out major, out minor, out rev);
				if (error != 0)
				{
					throw new JalriRiaException(error, "Error getting API version");
				}

				return new Version(major, minor, rev);
			}
		}
	}
}
