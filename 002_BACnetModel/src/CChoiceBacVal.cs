using System;
using System.Xml;
using System.Runtime.InteropServices;
using log4net;
using System.Collections.Generic;

namespace BACnetModel
{
    [HumanTypeName("Choice")]	// the humankly readable name of the datatype
    public class CChoiceBacVal : CBacVal
    {
        protected static ILog log = LogManager.GetLogger(typeof(CChoiceBacVal));
        protected System.Type enumClass = null;         // refers to a class containing the allowed enumeration values

        private static System.Collections.Generic.Dictionary<System.Enum, System.Type> enumCache = null;
        private static System.Collections.Generic.Dictionary<System.Type, System.Object> objectEnumCache = null;

        /// <summary>
        /// The enum class must be set and non-empty; its first member picks the initial child type,
        /// and no change event fires during construction.
        /// </summary>
        protected CChoiceBacVal(BACSTAC_DATA_TYPE bdt, System.Type _enumClass) : base(bdt, true, true)
        {
            enumClass = _enumClass; //save enumeration class definition
            log.Warn("[CBacVal.cpp] CChoiceBacVal::CChoiceBacVal(BACSTAC_DATA_TYPE bdt,Type ");
            if (enumClass == null)
                throw new SetValueException("enumClass not defined.");

            // An empty enumeration is rejected here, so every instance has at least one selectable
            // alternative.
            System.Array vals = System.Enum.GetValues(enumClass);


            //enums use an int as an index
            if (0 >= vals.Length)
                throw new SetValueException("pos out of range!");

            //set type using first value of the enumeration class
            System.Object retVal = vals.GetValue(0);
            //then set the type, value will be set to default if matching
            if (retVal != null)
                SetChoiceValueType(retVal, false); //no events
            
        }

        public override bool IsChoice => true;

        /// <summary>
        /// Sets valuetype of a Choice. Handles different typeformats like int or System.Type directly as well as Enum objects
        /// </summary>        
        public virtual System.Object ChoiceValueType
        {
            get
            {
                //Value may be NULL
                if ((CountChilds > 0 ? this[0] : null) != null)
                {
                    // The getter maps the child's runtime type back to its enumeration member, so
                    // it returns an enum value, not a type.
                    return GetEnumfromDatatype((CountChilds > 0 ? this[0] : null).GetType());
                }
                else
                {
                    if (objectEnumCache == null)
                        objectEnumCache = new Dictionary<Type, System.Object>();
                    return null;
                }

            }

            set
            {
                log.Warn("[CBacVal.cpp] CChoiceBacVal::ChoiceValueType::set(Object ");
                SetChoiceValueType(value, true);  //with events
            }
        }

        /// <summary>
        /// Throws for a negative position or one at or past the member count, e.g. pos 3 with three
        /// members.
        /// </summary>
        public System.Object GetEnumEntry(int pos)
        {
            if (enumClass == null)
                throw new SetValueException("enumClass not defined.");

            System.Array vals = System.Enum.GetValues(enumClass);

            //enums use an int as an index
            if (pos < 0 || pos >= vals.Length)
                throw new SetValueException("pos out of range!");

            return vals.GetValue(pos);
        }


        public System.Type GetEnumClass => enumClass;

        /// <summary>
        /// return the value of a Choice 
        /// </summary>
        /// <returns></returns>
        [ShowValue("", true)]
        public virtual CBacVal Get()
        {
            // The choice holds at most one child; it is the selected value, or null when the
            // alternative has no data type.
            return CountChilds > 0 ? this[0] : null;
        }
        /// <summary>
        /// sets (and replaces) this Choice with a new value based on the options
        /// (e.g. the well known pod/strct/enum/int... )
        /// </summary>
        /// <param name="node">new value to set</param>
        public virtual void Set(System.Xml.XmlNode node)
        {
            // Expects attribute "t" to hold the integer data type code of the alternative; a
            // missing attribute fails inside the try and is rethrown as a deserialize exception.
            System.Xml.XmlAttribute xa;
            System.Exception ex = null;
            Type newtype = null;

            log.Warn("[CBacVal.cpp] CChoiceBacVal::Set(System::Xml::XmlNode ");
            xa = (XmlAttribute)node.Attributes.GetNamedItem("t");
            try
            {
                // Stays invalid when the chosen type yields no value, so a node whose type maps to
                // no alternative leaves the choice empty and invalid.
                isValid = false;
                newtype = CBacValFactory.TypeOfBacVal((BACSTAC_DATA_TYPE)int.Parse(xa.Value));

                // The type is set first so that the new child exists before the node's content is
                // loaded into it.
                this.ChoiceValueType = newtype;
                if (this.Value != null)
                {
                    this.Value.Set(node);
                    this.isValid = true;
                }
            }
            catch (System.Exception _ex0)
            {
                ex = _ex0;
                throw new OblerioXMLDeserializeException("Generic Set of CChoiceBacVal " + "failed.", ex);
            }
        }
        /// <summary>
        /// sets value ( do not set type )
        /// </summary>
        /// <param name="val"></param>
        internal override void Set(System.Object val)
        {
            log.Warn("[CBacVal.cpp] CChoiceBacVal::Set(Object ");

            if (val != null)
            {
                Type ty = val.GetType();
                //its an XML-node: Choice node{ typenode{Value}} 
                if (ty != null && ty == typeof(System.Xml.XmlElement))
                {
                    Set((System.Xml.XmlNode)val);
                }
                //its another choice ...set type and Value
                else if (ty == this.GetType())
                {
                    CChoiceBacVal c = (CChoiceBacVal)val;
                    this.Value = c.Value != null ? c.Value.Copy() : null;
                }
                else if (ty == typeof(string) && this.Value != null)
                {
                    this.Value.Set((string)val);
                }
                else
                {
                    //Value for ENUM/INT specification?
                    System.Object en = GetEnumfromDatatype(ty);
                    // This branch casts to CBacVal, so only such values reach it.
                    if (en != null)
                        this.Value = ((CBacVal)val).Copy();
                    //or base types
                    else if (this.Value != null)
                    {
                        if (val.GetType().IsSubclassOf(typeof(CBacVal)))
                        {
                            this.Value.Set(((CBacVal)val).Copy());
                        }
                        else
                            this.Value.Set(val);
                    }
                    else
                        throw new OblerioAppException("cannot set value of ChoiceBacVal with " + ty.ToString());
                }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsValid => (CountChilds > 0 ? this[0] : null) != null && (CountChilds > 0 ? this[0] : null).IsValid;
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CanSetValue(CBacVal val)   //redefinition for CChoice when val is another Choice
        {
            log.Warn("[CBacVal.cpp] CChoiceBacVal::CanSetValue(CBacVal ");
            if (val != null)
            {
                object ret = GetEnumfromDatatype(val.GetType());
                // Enumeration member zero is not accepted as a match here and falls back to the
                // base check.
                if (ret != null && (int)ret != 0)
                    return true;

            }
            return base.CanSetValue(val);
        }

        /// <summary>
        /// Expandable only when a child exists and is either itself a choice or expandable.
        /// </summary>
        public override bool IsExpandable => (CountChilds > 0 ? this[0] : null) != null && ((CountChilds > 0 ? this[0] : null).IsChoice || Value.IsExpandable);

        /// <summary>
        /// return the type we expect to be behind an enumeration value
        /// </summary>
        /// <returns></returns>
        public System.Type GetDatatypefromEnum(System.Enum enumObj)
        {
            System.Type retType;
            ValueDataTypeAttribute[] a;
            System.Type childtype = null;

            // Results, including null for members without a data type, are cached per enum value
            // and shared across all instances.
            if (enumCache == null)
                enumCache = new Dictionary<Enum, Type>();

            if (enumCache.TryGetValue(enumObj, out childtype))
                return childtype;

            a = (ValueDataTypeAttribute[])enumObj.GetType().GetField(enumObj.ToString()).GetCustomAttributes(typeof(ValueDataTypeAttribute), false);
            if (a.Length > 0)
                retType = ((ValueDataTypeAttribute)a.GetValue(0)).DataType;
            else
                retType = null;

            enumCache.Add(enumObj, retType);
            
            return retType;
        }
        public System.Type GetDatatypefromEnumInt(int index)
        {
            // Bounds the index by the field count, which includes the enum's value field, so the
            // index is not guaranteed to name a defined member; undefined ones give null below.
            if (enumClass.GetFields().Length >= index && index >= 0)
            {
                System.Object enumObj = System.Enum.ToObject(enumClass, index);
                if (!System.Enum.IsDefined(enumClass, enumObj))
                    return null;
                return GetDatatypefromEnum((Enum)enumObj);
            }

            return null;
        }
        /// <summary>
        /// get the accociated enumeration value to a data type
        /// returns NULL if nothing is found 
        /// </summary>        
        public System.Object GetEnumfromDatatype(System.Type dtype)
        {
            System.Object enumRetVal = null;
            if (objectEnumCache == null)
                objectEnumCache = new Dictionary<Type, Object>();

            // Results are cached per data type in a static dictionary shared by all choice
            // classes; a cached entry is used only when it belongs to this enum class.
            if (dtype != null)
            {                
                if (objectEnumCache.TryGetValue(dtype, out enumRetVal) && enumRetVal != null && enumRetVal.GetType() == enumClass)
                    return enumRetVal;
            

                //which enumeration-indes does the type have?
                System.Reflection.FieldInfo[] enumElements = this.enumClass.GetFields();

                //first find direct matches
                for (int num = 0; num < enumElements.Length; ++num)
                {
                    System.Reflection.FieldInfo fi = enumElements[num];
                    ValueDataTypeAttribute[] t = (ValueDataTypeAttribute[])fi.GetCustomAttributes(typeof(ValueDataTypeAttribute), false);

                    //if it contains a attribute specifying a data type
                    if (t.Length > 0)
                    {
                        if (t[0].DataType == dtype)
                        {
                            enumRetVal = fi.GetValue(0);
                            objectEnumCache[dtype] = enumRetVal;
                            return enumRetVal; //best match
                        }
                    }
                }
                //then can we assign base types?
                for (int num = 0; num < enumElements.Length; ++num)
                {
                    System.Reflection.FieldInfo fi = enumElements[num];
                    ValueDataTypeAttribute[] t = (ValueDataTypeAttribute[])fi.GetCustomAttributes(typeof(ValueDataTypeAttribute), false);
            
                    //if it contains a attribute specifying a data type                    
                    if (t.Length > 0 && dtype.IsSubclassOf(t[0].DataType) )                    
                    {
                        enumRetVal = fi.GetValue(0);
                        objectEnumCache[dtype] = enumRetVal;
                        return enumRetVal; //best match
                    }
                }                
            }
            return null;
        }


        public override string TypeName => "Choice: " + CBacVal.GetTypeNameStatic(GetType());

        public override int CompareTo(object obj)
        {
            // An empty choice compares equal to anything.
            if ((CountChilds > 0 ? this[0] : null) != null)
                return (CountChilds > 0 ? this[0] : null).CompareTo(obj);
            return 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(CChoiceBacVal bacVal) => CompareTo(bacVal) == 0;
        public override string ToString()
        {
            if ((CountChilds > 0 ? this[0] : null) != null)
                return (CountChilds > 0 ? this[0] : null).ToString();

            return "";
        }

        public override XmlNodeList XMLSerialize(XmlDocument doc)
        {
            XmlNode xmTmp1;
            XmlNodeList xmTmp2;
            XmlAttribute a;

            // The wrapper element is dropped by returning only its children: a single "n" node
            // with "t" set to this choice's own data type code.
            XmlNode xm = doc.CreateElement("list");
            xmTmp1 = doc.CreateElement("n");

            a = doc.CreateAttribute("t");
            a.Value = ((int)this.BacStacType).ToString();

            xmTmp1.Attributes.Append(a);

            if ((CountChilds > 0 ? this[0] : null) != null)
            {
                xmTmp2 = (CountChilds > 0 ? this[0] : null).XMLSerialize(doc);
                // Only the first node the child serializes is kept.
                if (xmTmp2.Count > 0)
                    xmTmp1.AppendChild(xmTmp2[0]);
            }
            xm.AppendChild(xmTmp1);
            return xm.ChildNodes;
        }

        public override string ExportToCSV()
        {
            return "";
        }

        public override void ImportFromCSV(string str)
        {
            log.Warn("[CBacVal.cpp] CChoiceBacVal::ImportFromCSV(String ");
        }

        /// <summary>
        /// set the value type from an enumeration value
        /// </summary>
        protected void SetChoiceValueType(System.Object enumObj, [MarshalAs(UnmanagedType.U1)] bool noEvents)
        {
            log.Warn("[CBacVal.cpp] CChoiceBacVal::SetChoiceValueType(Object ,bool fireEvent");

            Type valType = null;
            System.Exception ex = null;

            //if its a typename...1st test
            if (enumObj is System.Type)
            {
                var tmpval = (Type)enumObj;
                //skip this if it does not point to a valid datatype
                if (GetEnumfromDatatype(tmpval) != null)
                {
                    CBacVal newVal = (CBacVal)System.Activator.CreateInstance(tmpval);
                    // An existing child of the same type is kept, so its content survives.
                    if (Value == null || newVal.GetType() != Value.GetType())
                        this.Value = newVal;
                }
                else
                {
                    Value = null;
                }
            }
            else     //its an enum value...
            {
                //is an enum of the same index present?
                if (enumObj.GetType() == typeof(int))
                    valType = GetDatatypefromEnumInt((int)enumObj);
                else
                {
                    if (enumClass != enumObj.GetType())
                        throw new OblerioAppException("Cannot set type from different enum class!");

                    valType = GetDatatypefromEnum((System.Enum)enumObj);
                }
                if (valType != null)
                {
                    // Re-selecting the current alternative keeps the existing child and its
                    // content.
                    if (!(Get() != null && valType == Value.GetType()))
                    {
                        try
                        {
                            //try to find matching value for Datatype                        
                            Value = (CBacVal)System.Activator.CreateInstance(valType);
                        }
                        catch (System.Exception _ex0)
                        {
                            ex = _ex0;
                            // A type that cannot be instantiated is logged and leaves the choice
                            // empty instead of throwing.
                            log.Warn("Value could not be created: " + ex.ToString());
                            Value = null;
                        }
                    }
                }
                else
                {
                    this.isValid = false;
                    this.Value = null;
                }
            }
        }

        //
        //tools
        //
        protected CBacVal Value
        {
            get => CountChilds > 0 ? this[0] : null;
            set
            {
                // The old child is passed in the change event so listeners can see what was
                // replaced.
                CBacVal oldChild = CountChilds > 0 ? this[0] : null;

                // Clearing first keeps at most one child; assigning null leaves the choice empty.
                ClearChildVals();
                if (value != null)
                    AddChildVal(value);
            

                if (IsMofdifyEventAllowed())
                    FireChangeEvent(new ValueChgEventArgs(ValueChgEventArgs.E_REASON.VALUE, oldChild));
            }
        }
    }
}
