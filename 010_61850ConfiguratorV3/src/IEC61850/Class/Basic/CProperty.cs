/*
 * Describes one editable setting of a configuration element: its name, display text, value with
 * range and default, layout position, conditions that hide or disable other settings, and the form
 * control bound to it. Owners subscribe through PropertyChangedEvent, and Event_PropertyChanged
 * forwards a change to those handlers together with the property that raised it. Clone builds a
 * copy for reuse on another element, cloning the nested description, value, position and condition
 * objects while sharing the bound control. The nested CPropValue also clamps numeric input into
 * its Min..Max range through Set_UInt32.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using _61850ConfiguratorV3.Engine;
using _61850ConfiguratorV3.IEC61850.Class.Basic;



namespace _61850ConfiguratorV3.IEC61850.Class.Basic
{
    class CProperty
    {
        public delegate void SenderHandler(object sender, EventArgs e, CProperty cRaiseProperty);
        /// <summary>
        /// Backing delegate for PropertyChangedEvent; it is null while nothing is subscribed, which
        /// Event_PropertyChanged reports by returning false.
        /// </summary>
        private SenderHandler SenderEvent;
        public string Name { get; set; }
        public string Class { get; set; }
        public CPropDescription Description { get; set; }
        public Type ComponentType { get; set; }
        public List<CPropVisible> VisibleCondition { get; set; }
        public List<CPropDisable> DisableCondition { get; set; }
        public bool IsVisible { get; set; }
        public CPropValue Value { get; set; }
        public CPropPosition Position { get; set; }
        public List<CProperty> SubProperties { get; set; }
        public List<CProperty> RefInvisibleProperties { get; set; }

        public event SenderHandler PropertyChangedEvent
        {
            add { SenderEvent += value; }
            // Removal swaps the delegate with Interlocked.CompareExchange and retries whenever
            // another thread changed SenderEvent between the read and the swap, so a concurrent
            // unsubscribe is not lost.
            remove
            {
                SenderHandler handler = SenderEvent;
                SenderHandler handler2;
                do
                {
                    handler2 = handler;
                    SenderHandler value2 = (SenderHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref SenderEvent, value2, handler2);
                }
                while (handler != handler2);
            }
        }

        public bool Readonly { get; set; }
        public System.Drawing.ContentAlignment TextAlignment { get; set; }
        public Control Control { get; set; }

        public IBaseElement iOwner { get; set; }

        /// <summary>
        /// Every list and nested object except SubProperties starts non-null, so Clone can walk
        /// VisibleCondition and DisableCondition and clone Value, Position and Description without
        /// null checks; SubProperties stays null until a caller assigns it.
        /// </summary>
        public CProperty()
        {
            Description = new CPropDescription();
            VisibleCondition = new List<CPropVisible>();
            DisableCondition = new List<CPropDisable>();
            Value = new CPropValue();
            Position = new CPropPosition();      
            VisibleCondition = new List<CPropVisible>();
            RefInvisibleProperties = new List<CProperty>();
            IsVisible = true;
            TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Passes itself as the third argument so one shared handler can tell which property
        /// changed; the result says whether any handler was invoked.
        /// </summary>
        public bool Event_PropertyChanged(object sender, EventArgs e)
        {
            if (SenderEvent != null)
            {
                SenderEvent(sender, e, this);
                return true;
            }
            else
                return false;
        }
        public object Clone()
        {
            CProperty cClone;
            cClone = new CProperty();
            cClone.Name = this.Name;

            cClone.Class = this.Class;
            cClone.Description = (CPropDescription)Description.Clone();

            cClone.ComponentType = ComponentType;

            // Sub-properties are cloned recursively, each child through its own Clone, and a null
            // list stays null in the copy.
            if (SubProperties != null)
            {
                cClone.SubProperties = new List<CProperty>();
                foreach (CProperty sProperty in SubProperties)
                {
                    cClone.SubProperties.Add((CProperty)sProperty.Clone());
                }
            }
            // Only the presence of RefInvisibleProperties carries over: the copy gets a new empty
            // list, not the source's entries.
            if (RefInvisibleProperties != null)
            {
                cClone.RefInvisibleProperties = new List<CProperty>();
            }

            foreach (CPropVisible cPVisible in VisibleCondition)
            {
                cClone.VisibleCondition.Add((CPropVisible)cPVisible.Clone());
            }

            foreach (CPropDisable cPDisable in DisableCondition)
            {
                cClone.DisableCondition.Add((CPropDisable)cPDisable.Clone());
            }

            cClone.Value = (CPropValue)Value.Clone();
            cClone.Position = (CPropPosition)Position.Clone();

            cClone.Readonly = Readonly;
            cClone.TextAlignment = TextAlignment;
            // Control is copied by reference, so the clone and the original point at the same form
            // control until one of them is reassigned.
            cClone.Control = Control;
            
            return cClone;
        }

        public class CPropDescription
        {
            public string Tooltip { get; set; }
            public string Text { get; set; }

            public object Clone()
            {
                return new CPropDescription() { Tooltip = this.Tooltip, Text = this.Text };
            }
        }

        public class CPropVisible
        {
            public string InvisibleObjectName { get; set; }
            public List<string> InvisibleCondition { get; set; }

            public CPropVisible()
            {
                InvisibleCondition = new List<string>();
            }
            public object Clone()
            {
                CPropVisible cClone;
                cClone = new CPropVisible();
                cClone.InvisibleObjectName = this.InvisibleObjectName;

                foreach (string sVisible in InvisibleCondition)
                {
                    cClone.InvisibleCondition.Add(sVisible);
                }

                return cClone;
            }
        }
        public class CPropDisable
        {
            public string DisableObjectName { get; set; }
            public List<string> DisableCondition { get; set; }

            public CPropDisable()
            {
                DisableCondition = new List<string>();
            }
            public object Clone()
            {
                CPropDisable cClone;
                cClone = new CPropDisable();

                cClone.DisableObjectName = DisableObjectName;
                foreach (string sDisable in DisableCondition)
                {
                    cClone.DisableCondition.Add(sDisable);
                }

                return cClone;
            }
        }
        public class CPropValue
        {
            public CPropertyModel.CEnum ReferencedEnum { get; set; }

            public string Value { get; set; }
            public string Default { get; set; }

            public CProperty InitValueProp { get; set; }
            public bool IsInitValue { get; set; }

            public string Type { get; set; }
            public bool Varname { get; set; }
            public string Min { get; set; }
            public string Max { get; set; }
            public bool HashAccepted { get; set; }
            public bool AutoDeclare { get; set; }
            public bool AutoDeclareValue { get; set; }
            public bool SCLPrivate { get; set; }
            public bool Retain { get; set; }

            /// <summary>
            /// Shallow copy: strings and flags are values, but InitValueProp and ReferencedEnum
            /// point at the same objects as in the source.
            /// </summary>
            public object Clone()
            {
                return new CPropValue() { Value = this.Value, Default = this.Default, Type = this.Type, Min = this.Min, Max = this.Max, Varname = this.Varname, HashAccepted = this.HashAccepted, AutoDeclare = this.AutoDeclare, AutoDeclareValue = this.AutoDeclareValue, SCLPrivate = this.SCLPrivate, Retain = this.Retain, IsInitValue = IsInitValue, InitValueProp = InitValueProp, ReferencedEnum = ReferencedEnum };
            }
            /// <summary>
            /// Stores sValue clamped into [Min, Max]. With Min "1" and Max "99": "42" stores "42",
            /// "150" stores "99", "0" stores "1". Input that fails CGlobal.IsNumeric stores Default
            /// instead.
            /// </summary>
            public void Set_UInt32(string sValue)
            {
                UInt32 iValue = 0;
                UInt32 iMin = 0;
                UInt32 iMax = 0;

                if (CGlobal.IsNumeric(sValue))
                {
                    try
                    {
                        iValue = Convert.ToUInt32(sValue);
                        iMin = Convert.ToUInt32(this.Min);
                        iMax = Convert.ToUInt32(this.Max);

                        // In-range values are re-formatted from the parsed number, so "007" is
                        // stored as "7"; out-of-range values take the Min or Max string exactly as
                        // written.
                        if (iValue >= iMin && iValue <= iMax)
                        {
                            this.Value = iValue.ToString();
                        }
                        else if (iValue < iMin)
                        {
                            this.Value = this.Min;
                        }
                        else if (iValue > iMax)
                        {
                            this.Value = this.Max;
                        }
                    }
                    catch
                    {
                        // Any conversion failure, such as a number too large for UInt32 or a Min
                        // or Max that does not parse, falls back to Default.
                        this.Value = this.Default;
                    }
                }
                else
                {
                    this.Value = this.Default;
                }
            }
        }
        public class CPropPosition
        {
            public int Horizontal { get; set; }
            public int Vertical { get; set; }
            public int Length { get; set; }
            public int HorizontalPixel { get; set; }
            public int VerticalPixel { get; set; }

            public object Clone()
            {
                return new CPropPosition() { Horizontal = this.Horizontal, Vertical = this.Vertical, Length = this.Length, HorizontalPixel = HorizontalPixel, VerticalPixel = VerticalPixel };
            }
        }
    }
}
