/*
 * Represents a functional-constraint node in the project tree, shown with the FC section image.
 * Both property overrides are empty, so it persists nothing of its own, and cloning relies on the
 * base Clone to copy the common fields.
 */
using System;
using System.Xml;
using static _61850ConfiguratorV3.Engine.CPropertyModel;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.IEC61850.Class
{
    internal class CFunctionConstraint : CBaseClass, ICloneable
	{
		#region Objekt publics

		#region Constructors

        public CFunctionConstraint()
		{
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_FC.gif");
		}
		/// <summary>
		/// The given name serves both as identifier and as displayed text.
		/// </summary>
		public CFunctionConstraint(string sName)
		{
			this.Name = sName;
			this.Text = sName;
            ImageIndex = CGlobal.ilMainImageList.Images.IndexOfKey("Section_FC.gif");
		}

		#endregion

		#region Methoden

		public object Clone()
		{
            CFunctionConstraint cClone = new CFunctionConstraint();
			Clone(cClone);
			return cClone;
		}
		public override void SaveMyProperties(XmlWriter xmlWriter)
		{

		}
		public override void ReadMyProperties(XmlNode tnNode, CGlobal.ENUM_61850_TARGET eTarget)
		{

		}

		#endregion
        #endregion
	}
}
