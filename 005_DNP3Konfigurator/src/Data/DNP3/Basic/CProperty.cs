/*
 * Holds one configurable setting together with its description, value limits, layout position,
 * visibility and disable rules, and the WinForms control that shows it. The nested classes group
 * those parts and each has its own Clone, which CProperty.Clone calls to build a copy. That copy
 * does not share description, conditions, value or position with the source, but it does share the
 * control and component type. Changes are passed on through two events that owners subscribe to.
 * The Event_ methods raise them with the property itself as the third argument.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



using System.Drawing;
#endregion

namespace DNP3Konfigurator.Data.DNP3.Basic
{
    #region steuer block
    class CProperty
    {
        #region Klassen
        public class CPropDescription
		{
			public string Tooltip { get; set; }
            public string Text { get; set; }


            /// <summary>
            /// Returns object rather than CPropDescription, so callers such as CProperty.Clone must
            /// cast the result.
            /// </summary>
            public object Clone()
            {
                return new CPropDescription { Tooltip = this.Tooltip, Text = this.Text };
            }
        }
        
		/// <summary>
		/// Adds the property that raised the event as a third argument, so one handler can serve
		/// many properties and tell them apart by name or frame.
		/// </summary>
		public delegate void SenderHandler(object sender, System.EventArgs e, CProperty cRaiseProperty);
		
		public enum ENUM_Operator
		{
			AND = 0,
			OR = 1
		}
		
		/// <summary>
		/// Groups visibility conditions with an operator. Clone copies each entry one by one, so
		/// editing the copy's list or its entries does not change the source.
		/// </summary>
		public class CPropVisible : System.ICloneable
		{
            public ENUM_Operator Operator { get; set; }
		
			public List<CPropVisibleEntry> Conditions { get; set; }
			
			public CPropVisible()
			{
                Conditions = new List<CPropVisibleEntry>();
			}

            public object Clone()
            {
                CPropVisible cVisible = new CPropVisible();

                cVisible.Operator = this.Operator;

                foreach(CPropVisibleEntry cEntryAct in this.Conditions)
                {
                    cVisible.Conditions.Add((CPropVisibleEntry)cEntryAct.Clone());
                }

                return cVisible;
            }
		}

        /// <summary>
        /// Same layout as CPropVisible but for disable rules. Clone copies every entry in the same
        /// way.
        /// </summary>
        public class CPropDisable : System.ICloneable
        {
            public ENUM_Operator Operator { get; set; }

            public List<CPropDisableEntry> Conditions { get; set; }

            public CPropDisable()
            {
                Conditions = new List<CPropDisableEntry>();
            }

            public object Clone()
            {
                CPropDisable cDisable = new CPropDisable();

                cDisable.Operator = this.Operator;

                foreach (CPropDisableEntry cEntryAct in this.Conditions)
                {
                    cDisable.Conditions.Add((CPropDisableEntry)cEntryAct.Clone());
                }

                return cDisable;
            }
        } 
        
        /// <summary>
        /// Pairs an object name with a list of condition strings. Clone builds a new list, so
        /// adding to the copy's list leaves the source list unchanged.
        /// </summary>
        public class CPropVisibleEntry
		{
			public string InvisibleObjectName { get; set; }
			
			public List<string> InvisibleCondition {get ; set ;}
			
			public CPropVisibleEntry()
			{
				InvisibleCondition = new List<string>();
			}

            public object Clone()
            {
                CPropVisibleEntry cVisibleEntry = new CPropVisibleEntry();

                cVisibleEntry.InvisibleObjectName = this.InvisibleObjectName;

                foreach (string sAct in this.InvisibleCondition)
                {
                    cVisibleEntry.InvisibleCondition.Add(sAct);
                }

                return cVisibleEntry;
            }
		}

        public class CPropDisableEntry
        {
            public string DisableObjectName { get; set; }

            public List<string> DisableCondition { get; set; }

            public CPropDisableEntry()
            {
                DisableCondition = new List<string>();
            }

            public object Clone()
            {
                CPropDisableEntry cActEntry = new CPropDisableEntry();

                cActEntry.DisableObjectName = this.DisableObjectName;

                foreach (string sAct in this.DisableCondition)
                {
                    cActEntry.DisableCondition.Add(sAct);
                }

                return cActEntry;
            }
        } 
        
        /// <summary>
        /// Value, Default, Min and Max are all kept as strings. Code that uses them compares or
        /// converts the text itself, for example checking Value against "1".
        /// </summary>
        public class CPropValue
		{
            public string Value { get; set; }
			public string Default { get; set; }
			public string Type { get; set; }
			public bool Varname { get; set; }
			public string Min { get; set; }
			public string Max { get; set; }
			public bool HashAccepted { get; set; }
            public bool AutoDeclare { get; set; }

            public bool Retain { get; set; }

            public object Clone()
            {
                return new CPropValue { Value = this.Value, Default = this.Default, Type = this.Type, Min = this.Min, Max = this.Max, Varname = this.Varname, HashAccepted = this.HashAccepted, AutoDeclare = this.AutoDeclare,Retain = this.Retain };
            }
		}

        /// <summary>
        /// Both grid-style fields and pixel fields are kept. Frame holds the name of an enclosing
        /// frame, which CConfiguration matches against a button property's Name to pick the
        /// properties for a dialog.
        /// </summary>
        public class CPropPosition
        {
            public int Horizontal { get; set; }
            public int Vertical { get; set; }
            public int Length { get; set; }
            public int HorizontalPixel { get; set; }
            public int VerticalPixel { get; set; }
            public string Frame { get; set; }

            public int LengthPixel { get; set; }

            public object Clone()
            {
                return new CPropPosition { Horizontal = this.Horizontal, Vertical = this.Vertical, Length = this.Length, Frame = this.Frame, LengthPixel =this.LengthPixel,HorizontalPixel =this.HorizontalPixel, VerticalPixel = this.VerticalPixel };
            }
        }
		#endregion

        #region Ereignisse
        /// <summary>
        /// Raised by Event_PropertyChanged. Subscribers receive the raising property as the third
        /// argument.
        /// </summary>
        public event SenderHandler PropertyChangedEvent;
        public event SenderHandler PropertyTextChangedEvent;
        #endregion

        #region Eigenschaften
        public string Name {get; set;}
	
		public string Class {get; set;}
		
		public CPropDescription Description {get; set;}
		
		public Type ComponentType {get; set;}
		
		public CPropVisible VisibleCondition {get; set;}

        public CPropDisable DisableCondition { get; set; }
		
		public bool IsVisible {get; set ;}
		
		public CPropValue Value {get; set;}
		
		public CPropPosition Position {get; set;}
		
		public string AutoDecRefObject {get; set;}

        public bool Readonly {get; set; }

        /// <summary>
        /// Left null by the constructor. Clone only builds a list of sub-properties when the source
        /// has one.
        /// </summary>
        public List<CProperty> SubProperties { get; set; }
		
		public List<CProperty> RefInvisibleProperties {get; set;}

        public ContentAlignment TextAlignment { get; set; }
		
		/// <summary>
		/// Holds the control bound to this property. Owners cast it to a concrete type such as
		/// CheckBox or TextBox before reading or writing it.
		/// </summary>
		public Control Control {get; set;}
        #endregion

        #region Konstruktoren/Destruktoren
        /// <summary>
        /// Every part object starts out non-null, so Clone can call Clone on each part without a
        /// null check. SubProperties is the exception and stays null.
        /// </summary>
        public CProperty()
		{
			Description = new CPropDescription();
			VisibleCondition= new CPropVisible();
            DisableCondition = new CPropDisable();
			Value = new CPropValue();
			Position = new CPropPosition();
            RefInvisibleProperties = new List<CProperty>();
			
			IsVisible = true;
            TextAlignment = ContentAlignment.MiddleLeft;
		}
        #endregion

        #region Eventhandling
        /// <summary>
        /// Returns true only if at least one handler was subscribed and then called, so a caller
        /// can tell whether the change reached anyone.
        /// </summary>
        public bool Event_PropertyChanged(object sender, System.EventArgs e)
		{
			if( PropertyChangedEvent != null)
			{
				PropertyChangedEvent(sender,e,this);
                return true;
			}
            return false;
		}

        /// <summary>
        /// Works like Event_PropertyChanged but for text edits. It returns false when nothing is
        /// subscribed.
        /// </summary>
        public bool Event_PropertyTextChanged(object sender, System.EventArgs e)
        {
            if (PropertyTextChangedEvent != null)
            {
                PropertyTextChangedEvent(sender, e, this);
                return true;
            }
            return false;
        }
        #endregion
        #region Methoden
        /// <summary>
        /// A fresh object is built, so the event subscribers of the source are not carried over to
        /// the copy.
        /// </summary>
        public object Clone()
        {
            CProperty cNewProperty = new CProperty();

            cNewProperty.Name = this.Name;
            cNewProperty.Class = this.Class;
            cNewProperty.Description = (CPropDescription)this.Description.Clone();
            cNewProperty.ComponentType = this.ComponentType;

            // Each sub-property is copied by calling Clone on it, so copying goes through the
            // whole sub-property tree.
            if (this.SubProperties != null)
            {
                cNewProperty.SubProperties = new List<CProperty>();

                foreach (CProperty cAct in this.SubProperties)
                {
                    cNewProperty.SubProperties.Add((CProperty)cAct.Clone());
                }
            }

            // Only an empty list is created here. The source's referenced properties are not added
            // to the copy.
            if (this.RefInvisibleProperties != null)
            {
                cNewProperty.RefInvisibleProperties = new List<CProperty>();
            }

            cNewProperty.VisibleCondition = (CPropVisible)this.VisibleCondition.Clone();
            cNewProperty.DisableCondition = (CPropDisable)this.DisableCondition.Clone();
            cNewProperty.Value = (CPropValue)this.Value.Clone();
            cNewProperty.Position = (CPropPosition)this.Position.Clone();

            cNewProperty.AutoDecRefObject = this.AutoDecRefObject;
            cNewProperty.Readonly = this.Readonly;

            cNewProperty.TextAlignment = this.TextAlignment;
            // The copy and the source share the same control instance.
            cNewProperty.Control = this.Control;

            return cNewProperty;
        }
        #endregion
    }
    #endregion
}
