/*
 * Holds a BACnet enumerated value as a plain int (enumState), optionally checked against an enum
 * type (enumClass) that supplies the allowed names. Every setter funnels through Set(object),
 * which picks a path by the runtime type of its input: another enumerated value, an enum member,
 * an int or string, or an XML element. Each path updates enumState, validity and the change event.
 * The stored int is what ToString, ExportToCSV, XMLValue and WriteToLocation read, so the CSV and
 * XML round trips depend on enumClass being the same on both sides.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using log4net;

namespace BACnetModel
{
    [Editable(true)]	// the value can be modified
    [HumanTypeName("Generic Enum")]	// the humankly readable name of the datatype    
    public class CEnumeratedBacVal : CBacVal
    {
        static ILog log = LogManager.GetLogger(typeof(CEnumeratedBacVal));
        /// <summary>
        /// Raw numeric state; without enumClass it may be any int, with enumClass it may also hold
        /// values outside the enum's named members.
        /// </summary>
        protected int enumState;
        /// <summary>
        /// When null, values are treated as bare integers and names cannot be resolved.
        /// </summary>
        protected System.Type enumClass = null;         // refers to a class containing the allowed enumeration values

        public CEnumeratedBacVal(CEnumeratedBacVal bval) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, true, true)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::CEnumeratedBacVal(BACnetModel::CEnumeratedBacVal ");
            // Copies both fields but not validity, so the copy keeps the validity set up by the
            // base constructor.
            this.enumClass = bval.enumClass;
            this.enumState = bval.enumState;
        }
        public CEnumeratedBacVal() : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, true, true)
        {
        }
        /// <summary>
        /// The bdt argument is ignored; the base type is always ENUMERATED.
        /// </summary>
        public CEnumeratedBacVal(BACSTAC_DATA_TYPE bdt) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, true, true)
        {
        }
        protected CEnumeratedBacVal(BACSTAC_DATA_TYPE bdt, System.Type _enumClass) : base(BACSTAC_DATA_TYPE.BACSTAC_DATA_TYPE_ENUMERATED, true, true)
        {
            this.enumClass = _enumClass;
        }
        public override bool IsEnumeration => true;

        public virtual int Get()
        {
            return enumState;
        }
        /// <summary>
        /// Reads the "v" attribute and throws OblerioAppException if it is absent.
        /// </summary>
        public virtual void Set(System.Xml.XmlElement xml)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::Set(XmlElement ");
            System.Xml.XmlAttribute xa;
            IsValid = false;
            xa = (XmlAttribute)xml.Attributes.GetNamedItem("v");
            if (xa == null)
                throw new OblerioAppException("Missing attribute 'v'");
            if (enumClass == null)
            {
                int oldEnumState = enumState;
                // Without enumClass, "v" must be numeric; int.Parse throws on anything else and
                // leaves the value invalid.
                this.enumState = int.Parse(xa.Value);
                isValid = true;
                if (IsMofdifyEventAllowed())
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldEnumState));
            }
            else
            {
                int oldEnumState = enumState;
                // Enum.Parse is case-insensitive and accepts either a member name or a numeric
                // string.
                this.enumState = (int)(System.Enum.Parse(enumClass, xa.Value, true));
                isValid = true;
                if (IsMofdifyEventAllowed())
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldEnumState));

            }
            IsValid = true;
        }
        public virtual void Set(System.Int32 i)
        {
            Set((System.Object)i);
        }
        public virtual void Set(System.String str)
        {
            Set((System.Object)str);
        }
        /// <summary>
        /// Takes over the other value's enumClass as well as its state and validity.
        /// </summary>
        public virtual void Set(CEnumeratedBacVal eval)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::Set(CEnumeratedBacVal ");
            IsValid = false;
            enumClass = eval.enumClass;
            int oldEnumState = enumState;
            enumState = eval.Get();
            IsValid = eval.IsValid;
            if (IsMofdifyEventAllowed())
                FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldEnumState));
        }
        internal override void Set(System.Object val)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::Set(Object ");
            IsValid = false;

            if (val == null)
                throw new OblerioInvalidValueException("val is null");


            Type tp = val.GetType();
            // The order of checks matters: enumerated values come first, then enum members, then
            // int/string, then XML; anything else throws.
            if (BMTools.IsType(val, typeof(CEnumeratedBacVal)))
            {
                Set((CEnumeratedBacVal)val);
            }
            //inherits from Enum, used for direct assignment
            else if (tp.BaseType == typeof(Enum))
            {
                // An enum member is set through its name, so it is resolved against this object's
                // enumClass by name, not by its numeric value.
                System.String str = val.ToString();
                Set(str);
            }
            else if (tp == typeof(int) || tp == typeof(string))
            {
                if (enumClass != null)
                {
                    try                                     // try to set known enums
                    {
                        // Succeeds for a member name in any letter case or a numeric string;
                        // SetModified is given the old state for the change notification.
                        System.Object parsed = System.Enum.Parse(enumClass, val.ToString(), true);
                        int oldEnumState = enumState;
                        enumState = (int)parsed;
                        IsValid = true;
                        SetModified(oldEnumState);
                        return;
                    }
                    catch (System.ArgumentException aex)     // not found in enum -- unknown value
                    {

                        if (val.GetType() == typeof(int))
                        {
                            int intval = (int)val;
                            try                 // try to set unknown enums
                            {
                                // Undefined integers are accepted only between the enum's
                                // FIRST_PROPRIETARY and MAX_ID members, inclusive; outside that
                                // range the state and validity stay unchanged.
                                int firstproprietary = (int)System.Enum.Parse(enumClass, "FIRST_PROPRIETARY");
                                int maxid = (int)System.Enum.Parse(enumClass, "MAX_ID");
                                if (intval >= firstproprietary && intval <= maxid)
                                {
                                    int oldEnumState = enumState;
                                    (enumState) = intval;
                                    IsValid = true;
                                    SetModified(oldEnumState);
                                }
                            }
                            catch (System.ArgumentException aex2)
                            {
                                // Reached when the enum has no FIRST_PROPRIETARY or MAX_ID member;
                                // the message is reported and the value stays invalid.
                                aex = aex2;
                                CComm.Msg(this, "CEnumeratedBacVal::Set : " + aex.Message);
                            }
                        }
                        else
                        {
                            //try resolve the labels...decode index from label text
                            System.Type eval = enumClass;
                            if (eval != null)
                            {
                                // Matches display labels of the form "NAME (3)": the member name,
                                // a space and the value in parentheses, compared
                                // case-insensitively; negative members are skipped.
                                System.Array vals = System.Enum.GetValues(eval);
                                for (int num = 0; num < vals.Length; ++num)
                                {
                                    int v = (int)vals.GetValue(num);
                                    if (v >= 0)
                                    {
                                        string name = System.Enum.GetName(enumClass, v);
                                        if (name != null && name.Length > 0)
                                        {
                                            name += " (";
                                            name += v.ToString();
                                            name += ")";
                                            string n = (string)val;
                                            if (string.Compare(name, n, true) == 0)
                                            {
                                                // Recurses with the int, which goes back through
                                                // Set(object) and the parse path above.
                                                Set(v); break;
                                            }
                                        }
                                    }
                                }
                            }

                            //number or name mismatch
                            if (!isValid)
                            {
                                // No label matched: enumState keeps its previous number, yet the
                                // value is marked valid and a modification is reported.
                                int oldEnumState = enumState;
                                IsValid = true;
                                SetModified(oldEnumState);
                            }
                        }
                    }
                }
                else
                {
                    isValid = false;
                    int oldEnumState = enumState;
                    int i = 0;

                    // Without enumClass, strings must be numeric; int.Parse throws on text such as
                    // a name.
                    if (val.GetType() == typeof(int))
                    {
                        i = (int)val;
                    }
                    else if (val.GetType() == typeof(string))
                    {
                        i = int.Parse((string)val);
                    }
                    enumState = i;
                    isValid = true;
                    SetModified(oldEnumState);
                }

            }
            else if (tp == typeof(XmlElement))
            {
                Set((XmlElement)val);
                return;
            }
            else
            {
                throw new OblerioInvalidValueException("cannot set with type: " + tp);
            }
        }
        public System.Type GetEnumClass => enumClass;
        /// <summary>
        /// The base class reports its plain name; subclasses get an "Enum: " prefix.
        /// </summary>
        public override string TypeName
        {
            get
            {
                if (GetType() == typeof(CEnumeratedBacVal))
                    return GetTypeNameStatic(GetType());
                else
                    return "Enum: " + GetTypeNameStatic(GetType());
            }
        }
        public override unsafe tagBACSTAC_PROPERTY_CONTENTS* PropContents
        {
            get
            {
                log.Warn("[CBacVal.cpp] CEnumeratedBacVal::PropContents::get(void ");
                // Each get allocates a new contents block and a separate 4-byte content buffer
                // through Module1.@new.
                tagBACSTAC_PROPERTY_CONTENTS* tmpRes = (tagBACSTAC_PROPERTY_CONTENTS*)Module1.@new(((uint)sizeof(tagBACSTAC_PROPERTY_CONTENTS)));
                uint* tmpVal = (uint*)(Module1.@new(sizeof(uint)));

                // If either allocation failed, null is returned and the value is marked invalid.
                if (tmpRes != null && tmpVal != null)
                {
                    WriteToLocation(tmpVal);
                    tmpRes->datatype = bacType;
                    tmpRes->length = sizeof(uint);
                    // A single element of sizeof(uint) bytes, filled with the value written by
                    // WriteToLocation.
                    tmpRes->elements = 1;
                    tmpRes->content = tmpVal;
                    isValid = true;
                    return tmpRes;
                }
                isValid = false;
                return null; //something wrong
            }

        }

        /// <summary>
        /// Writes enumState as a 4-byte int; returns false without writing when location is null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal override unsafe bool WriteToLocation(void* location)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::WriteToLocation(void * location");
            if (location != null)
            {
                *((int*)location) = enumState;
                return true;
            }
            return false;
        }
        public override string ToString()
        {
            System.Type eval = enumClass;
            if (eval != null)
            {
                // Falls back to the number when there is no enumClass or enumState has no named
                // member.
                string str = System.Enum.GetName(eval, enumState);
                if (str != null && str.Length > 0)
                {
                    return str;
                }
            }
            return enumState.ToString();
        }
        public override string ExportToCSV()
        {
            string tmps = "";
            System.Type eval = enumClass;
            if (eval != null)
            {
                // GetName returns null for an unnamed state, so the export becomes "{}" in that
                // case as well as when enumClass is null.
                tmps = System.Enum.GetName(eval, enumState);
            }
            string s = "{";
            s += tmps;
            s += "}";

            return s;
        }
        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::ImportFromCSV(String ");
            // "{NAME}" becomes "{NAME" after removing braces and splits into "" and "NAME"; any
            // other shape is ignored.
            string trimmed = str.Replace("}", "");
            System.String[] strings = trimmed.Split('{');

            //string paresed, replaced and splitted ? only tag left
            if (strings.Length == 2 && strings[1].Length != 0)
            {
                int i = 0; //default value

                System.Type eval = enumClass;
                if (eval != null)
                {
                    // Throws if the name is not a member; without enumClass the tag text is
                    // ignored and 0 is set.
                    i = (int)(System.Enum.Parse(eval, strings[1], true));
                }

                Set(i);
            }
            return;
        }
        public override string XMLValue
        {
            get
            {
                // Always numeric, unlike ToString, which prefers the member name.
                return enumState.ToString();
            }
        }

        protected override void Init()
        {
            log.Warn("[CBacVal.cpp] CEnumeratedBacVal::Init( ");
            // Resets the state to 0 after the base reset; 0 need not be a defined enum member.
            base.Init();
            enumState = 0;
        }
    }
}
