/*
 * Loads the configurator's property model from an XML resource embedded in the assembly into
 * static lists, and answers lookups over them. ReadPropertyModel clears all six lists and walks
 * the children of the DNP3 root in document order. The SupportedLanguages section fixes
 * Cglobal.sCurrentLanguage, which later sections use to pick labels. PropertyTemplates fills the
 * template list that properties in ObjectConfiguration are cloned from by name, so both sections
 * must come earlier in the XML than the parts that depend on them. Afterwards, GetMyProperties
 * hands out cloned object descriptions, while the other getters return the stored items
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using DNP3Konfigurator.Data.DNP3.Basic;
using System.Drawing;
using DNP3Konfigurator.Properties;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

namespace DNP3Konfigurator
{
  /// <summary>
  /// All state is static and empty until ReadPropertyModel runs; before that, lookups return empty
  /// lists, null, or an empty CobjectDescription.
  /// </summary>
  static class CpropertyModel
  {
    #region definition
    /// <summary>
    /// One configurable object class read from an Object node; Properties keeps XML order, with
    /// Frame children and direct Property children interleaved as they appear.
    /// </summary>
    public class CobjectDescription
    {
      public string Class { get; set; }
      public string Name { get; set; }
      public string Description { get; set; }
      public List<CProperty> Properties { get; set; }

      public CobjectDescription()
      {
        Properties = new List<CProperty>();
      }

      /// <summary>
      /// Copies the scalar fields and clones each property through CProperty.Clone, then rebuilds
      /// the dependency links among the copies. For every property P whose condition names a
      /// sibling Q, P is added to Q.RefInvisibleProperties. Example: if "B" has an Invisible entry
      /// with ObjectName "A", then the copy of A lists the copy of B.
      /// </summary>
      public object Clone()
      {
        CobjectDescription cNewObj = new CobjectDescription();

        cNewObj.Class = Class;
        cNewObj.Name = Name;
        cNewObj.Description = Description;

        cNewObj.Properties = new List<CProperty>();

        if (Properties != null)
        {
          foreach (CProperty cProp in Properties)
          {
            cNewObj.Properties.Add((CProperty)cProp.Clone());
          }
        }

        // Names are matched exactly and case-sensitively, and Find takes the first match;
        // conditions that name a property outside this object add nothing.
        foreach (CProperty cProp in cNewObj.Properties)
        {
          foreach (CProperty.CPropVisibleEntry cVisProp in cProp.VisibleCondition.Conditions)
          {
            CProperty CRefProperty = cNewObj.Properties.Find(x => x.Name == cVisProp.InvisibleObjectName);
            if (CRefProperty != null)
            {
              CRefProperty.RefInvisibleProperties.Add(cProp);
            }
          }
        }

        // Disable conditions are linked into the same RefInvisibleProperties list as visible
        // conditions, so a referenced property holds its dependents of both kinds together.
        foreach (CProperty cProp in cNewObj.Properties)
        {
          foreach (CProperty.CPropDisableEntry cVisProp in cProp.DisableCondition.Conditions)
          {
            CProperty CRefProperty = cNewObj.Properties.Find(x => x.Name == cVisProp.DisableObjectName);
            if (CRefProperty != null)
            {
              CRefProperty.RefInvisibleProperties.Add(cProp);
            }
          }
        }

        return cNewObj;
      }
    }

    /// <summary>
    /// A named value list filled by SortEnumList; all lookups go through the exact, case-sensitive
    /// Name.
    /// </summary>
    public class CEnum
    {
      public string Name { get; set; }
      public List<CEnumItem> Entries { get; set; }

      public CEnum()
      {
        Entries = new List<CEnumItem>();
      }
    }

    /// <summary>
    /// Description first takes the Name attribute and is then replaced by the Label of the
    /// current-language child node, when that node exists.
    /// </summary>
    public class CEnumItem
    {
      public string DevProfileName { get; set; }
      public int ID { get; set; }
      public string Description { get; set; }
      public string InvisibleObjectName { get; set; }
      public string InvisibleCondition { get; set; }

      public CEnumItem()
      {
      }
    }

    /// <summary>
    /// Condition is preset to an empty list during reading, while UsingDevice stays null unless the
    /// usingdevice attribute is present.
    /// </summary>
    public class CLibrary
    {
      public string Name { get; set; }
      public string Date { get; set; }
      public List<string> Condition { get; set; }
      public List<string> UsingDevice { get; set; }

      public CLibrary()
      {

      }
    }

    /// <summary>
    /// Name comes from the attribute named after the current language; if that attribute is
    /// missing, Name falls back to another unrecognised attribute.
    /// </summary>
    public class CGroup
    {
      public string Name { get; set; }
      public int ID { get; set; }
      public string DevDescGrp { get; set; } // an attribute of the node for grouping
      public string DevDescNodeName { get; set; } // an attribute of the node

      public CGroup()
      {
      }
    }
    #endregion

    #region Member
    /// <summary>
    /// Not cleared by ReadPropertyModel, so it keeps its last value when a later read has no
    /// Version node.
    /// </summary>
    public static string _sPropertyFileVersion = "";
    public static List<string> _lSupportedLanguages = new List<string>();
    /// <summary>
    /// Set by Guid.Parse, which throws on malformed text and so ends the whole read inside
    /// ReadPropertyModel's catch.
    /// </summary>
    static Guid _VendorGuid;
    static string _sVendor = "";
    static List<CLibrary> _lLibraries = new List<CLibrary>();
    static List<CEnum> _lEnums = new List<CEnum>();
    static List<CGroup> _lGroups = new List<CGroup>();
    /// <summary>
    /// Holds only Object nodes whose Enable attribute is "true", in any letter case.
    /// </summary>
    static List<CobjectDescription> _lObjectDescriptions = new List<CobjectDescription>();
    /// <summary>
    /// Searched by name, and by class as well, when object properties and sub-properties are built,
    /// so it must be filled before those sections are read.
    /// </summary>
    static List<CProperty> _lPropertyTemplates = new List<CProperty>();
    #endregion

    /// <summary>
    /// A Button subtype that lets GetProperty give "HelpButton" its own ComponentType while still
    /// being a Button.
    /// </summary>
    public class CHelpButton : Button
    {

    }

    /// <summary>
    /// Same idea as CHelpButton, for the "HelpButtonLabel" component text.
    /// </summary>
    public class CHelpButtonLabel : Button
    {

    }


    /// <summary>
    /// Resets the lists, then loads the embedded XML and sends each top-level section to its
    /// parser. It can be called again to reload the model.
    /// </summary>
    public static void ReadPropertyModel()
    {
      _lSupportedLanguages = new List<string>();
      _lLibraries = new List<CLibrary>();
      _lEnums = new List<CEnum>();
      _lGroups = new List<CGroup>();
      _lObjectDescriptions = new List<CobjectDescription>();
      _lPropertyTemplates = new List<CProperty>();

      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      // If the resource name does not match, the stream is null and Load fails below, so the catch
      // reports the error.
      Stream tsXmlDoc = executingAssembly.GetManifestResourceStream("DNP3Konfigurator.DNP3Properties.xml");

      try
      {
        System.Xml.XmlDocument tXmlModelDoc = new System.Xml.XmlDocument();
        tXmlModelDoc.Load(tsXmlDoc);

        // Only a root element named exactly "DNP3" is read, and section names in the switch are
        // case-sensitive.
        foreach (System.Xml.XmlNode tnMainNodes in tXmlModelDoc.ChildNodes)
        {
          if (tnMainNodes.Name == "DNP3")
          {
            foreach (System.Xml.XmlNode tnMainNode in tnMainNodes.ChildNodes)
            {
              // Sections are handled in the order they appear in the XML, and unknown section
              // names are ignored.
              switch (tnMainNode.Name)
              {
                case "Version":
                  _sPropertyFileVersion = tnMainNode.InnerText;
                  break;

                case "GUID":
                  _VendorGuid = Guid.Parse(tnMainNode.InnerText);
                  break;

                case "Vendor":
                  _sVendor = tnMainNode.InnerText;
                  break;

                case "SupportedLanguages":
                  // Splits the pipe-separated list, for example "de|en" becomes ["de","en"].
                  _lSupportedLanguages = tnMainNode.InnerText.Split('|').ToList();

                  // Get a supported language, if not then set to english
                  Cglobal.sCurrentLanguage = _lSupportedLanguages.Find(x => x.ToLower() == Cglobal.sCurrentLanguage.ToLower());

                  // Find gives null when the current language is not listed. Example: "fr" against
                  // "de|en" falls back to "en", even though "en" is not in the list.
                  if (string.IsNullOrEmpty(Cglobal.sCurrentLanguage))
                  {
                    Cglobal.sCurrentLanguage = "en";
                  }
                  // Keeps the list entry's spelling in lower case, for example a list entry "DE"
                  // makes the current language "de".
                  Cglobal.sCurrentLanguage = Cglobal.sCurrentLanguage.ToLower();
                  break;

                case "PropertyTemplates":
                  // This must come earlier in the XML than ObjectConfiguration. Otherwise the
                  // template lookups there find nothing, and properties start as a bare new
                  // CProperty.
                  SortPropertyTemplates(tnMainNode);
                  break;

                case "ObjectConfiguration":
                  SortObjectConfigurationList(tnMainNode);
                  break;

                case "Libraries":

                  // Every child becomes a library whatever its element name, and attribute names
                  // are compared case-insensitively.
                  foreach (System.Xml.XmlNode tnLibrary in tnMainNode.ChildNodes)
                  {
                    CLibrary cLibrary = new CLibrary();
                    // Preset so Condition is an empty list, never null, when the conditionclass
                    // attribute is absent.
                    cLibrary.Condition = new List<string>();
                    foreach (System.Xml.XmlAttribute Attribute in tnLibrary.Attributes)
                    {
                      if (Attribute.Name.ToLower() == "name")
                      {
                        cLibrary.Name = Attribute.InnerText;
                      }
                      else if (Attribute.Name.ToLower() == "date")
                      {
                        cLibrary.Date = Attribute.InnerText;
                      }
                      else if (Attribute.Name.ToLower() == "conditionclass")
                      {
                        cLibrary.Condition = Attribute.InnerText.Split('|').ToList();
                      }
                      else if (Attribute.Name.ToLower() == "usingdevice")
                      {
                        cLibrary.UsingDevice = Attribute.InnerText.Split('|').ToList();
                      }
                    }
                    _lLibraries.Add(cLibrary);
                  }
                  break;

                case "EnumList":

                  SortEnumList(tnMainNode);
                  break;

                case "LanguageList":

                  // The LanguageList node is passed on as it is to the language model's own
                  // reader.
                  ClanguageModel.ReadModel(tnMainNode);

                  break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error while reading 'DNP3Properties.xml' file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        MessageBox.Show("DEBUG:\n" + ex.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }


    /// <summary>
    /// Reads Group entries into _lGroups and Object entries into _lObjectDescriptions, comparing
    /// element and attribute names case-insensitively.
    /// </summary>
    private static void SortObjectConfigurationList(System.Xml.XmlNode tnMainNode)
    {
      foreach (System.Xml.XmlNode tnMainNode1 in tnMainNode.ChildNodes)
      {
        // Search the Group node
        // -----------------------------
        if (tnMainNode1.Name.ToLower() == "Groups".ToLower())
        {
          foreach (System.Xml.XmlNode tnMainNode2 in tnMainNode1.ChildNodes)
          {
            if (tnMainNode2.Name.ToLower() == "Group".ToLower())
            {
              CGroup cGroup = new CGroup();
              foreach (System.Xml.XmlAttribute Attribute in tnMainNode2.Attributes)
              {
                if (Attribute.Name.ToLower() == "ID".ToLower())
                {
                  // Convert.ToInt32 throws on non-numeric text, which ends the whole read through
                  // the caller's catch.
                  cGroup.ID = System.Convert.ToInt32(Attribute.InnerText);
                }
                else if (Attribute.Name.ToLower() == Cglobal.sCurrentLanguage.ToLower())
                {
                  cGroup.Name = Attribute.InnerText;
                }
                else if (Attribute.Name.ToLower() == "DevDescGroup".ToLower())
                {
                  cGroup.DevDescGrp = Attribute.InnerText;
                }
                else if (Attribute.Name.ToLower() == "DevDescNodeName".ToLower())
                {
                  cGroup.DevDescNodeName = Attribute.InnerText;
                }
                else if (string.IsNullOrEmpty(cGroup.Name))
                {
                  cGroup.Name = Attribute.InnerText;
                }
              }
              _lGroups.Add(cGroup);
            }
          }
        }
        // Search the Object Node
        if (tnMainNode1.Name.ToLower() == "Object".ToLower())
        {
          CobjectDescription cNewObj = new CobjectDescription();

          CProperty cNewProp;

          // Defaults to false, so an object without Enable="true" is parsed and checked but never
          // stored.
          bool bEnable = false;

          // New Object
          // ---------------------------
          if (tnMainNode1.Name.ToLower() == "Object".ToLower())
          {
            foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
            {
              if (Attribute.Name.ToLower() == "Class".ToLower())
              {
                cNewObj.Class = Attribute.InnerText;
              }
              else if (Attribute.Name.ToLower() == "Name".ToLower())
              {
                cNewObj.Name = Attribute.InnerText;
              }
              else if (Attribute.Name.ToLower() == "Enable".ToLower())
              {
                bEnable = (Attribute.InnerText.ToLower() == true.ToString().ToLower());
              }
            }

            foreach (System.Xml.XmlNode tnMainNode2 in tnMainNode1.ChildNodes)
            {
              // Object Description
              // -------------------------------
              if (tnMainNode2.Name.ToLower() == "Description".ToLower())
              {
                foreach (System.Xml.XmlNode tnNode in tnMainNode2.ChildNodes)
                {
                  if (tnNode.Name.ToLower() == Cglobal.sCurrentLanguage.ToLower())
                  {
                    cNewObj.Description = tnNode.InnerText;
                  }
                }
              }
              // Frames
              // -------------------------------
              else if (tnMainNode2.Name.ToLower() == "Frame".ToLower())
              {
                // Stays empty when the Frame has no Name attribute, and that empty value is still
                // assigned to every property inside it.
                string sFrame = string.Empty;
                foreach (System.Xml.XmlAttribute Attribute in tnMainNode2.Attributes)
                {
                  if (Attribute.Name.ToLower() == "Name".ToLower())
                  {
                    sFrame = Attribute.InnerText;
                  }
                }
                foreach (System.Xml.XmlNode tnMainNode3 in tnMainNode2.ChildNodes)
                {
                  if (tnMainNode3.Name.ToLower() == "Property".ToLower())
                  {
                    cNewProp = GetProperty(tnMainNode3, cNewObj);
                    // The enclosing Frame's name replaces any frame attribute that GetProperty
                    // read from the property node itself.
                    cNewProp.Position.Frame = sFrame;
                    cNewObj.Properties.Add(cNewProp);
                  }
                }
              }
              // Properties
              // -------------------------------
              else if (tnMainNode2.Name.ToLower() == "Property".ToLower())
              {
                cNewProp = GetProperty(tnMainNode2, cNewObj);
                cNewObj.Properties.Add(cNewProp);
              }
            }
          }

          // Check the model utility
          // ---------------------------------------
          foreach (CProperty cProp in cNewObj.Properties)
          {
            if (cProp.Value.Varname)
            {
              if (cNewObj.Properties.Exists(x => x.AutoDecRefObject == cProp.Name) == false)
              {
                MessageBox.Show("Can not find the 'AutoDecRefObject' of the property " + cProp.Name);
              }
            }
          }
          foreach (CProperty cProp in cNewObj.Properties)
          {
            // Warns about TextBox properties marked AutoDeclare; the property is still kept.
            if (cProp.ComponentType.Name == "TextBox" && cProp.Value.AutoDeclare == true)
            {
              MessageBox.Show("TextBox " + cProp.Name + " is AutoDeclare");
            }
          }

          // Add the objects
          if (bEnable)
          {
            _lObjectDescriptions.Add(cNewObj);
          }
        }
      }
    }

    /// <summary>
    /// Builds the shared templates. Each Property child is parsed, then given its Class and Name
    /// from its own attributes.
    /// </summary>
    private static void SortPropertyTemplates(System.Xml.XmlNode tnMainNode)
    {
      CProperty cNewProp;

      foreach (System.Xml.XmlNode tnChildNode in tnMainNode.ChildNodes)
      {
        // New Property Templet
        // ---------------------------
        if (tnChildNode.Name.ToLower() == "Property".ToLower())
        {
          cNewProp = GetProperty(tnChildNode);

          foreach (System.Xml.XmlAttribute Attribute in tnChildNode.Attributes)
          {
            if (Attribute.Name.ToLower() == "Class".ToLower())
            {
              cNewProp.Class = Attribute.InnerText;
            }
            else if (Attribute.Name.ToLower() == "Name".ToLower())
            {
              cNewProp.Name = Attribute.InnerText;
            }
          }
          _lPropertyTemplates.Add(cNewProp);
        }
      }
    }


    /// <summary>
    /// Builds a property from its child nodes; in this method, child element names are compared
    /// case-sensitively. The Value, Invisible/Disable/SubProperty checks form a second if chain,
    /// separate from the Description/Component one, and each child matches at most one branch.
    /// </summary>
    private static CProperty GetProperty(System.Xml.XmlNode tnMainNode)
    {
      CProperty cProp = new CProperty();

      foreach (System.Xml.XmlNode tnMainNode1 in tnMainNode.ChildNodes)
      {
        // Description
        // ----------------------------------
        if (tnMainNode1.Name == "Description")
        {
          // Only the child named after the current language is used; labels in other languages are
          // skipped.
          foreach (System.Xml.XmlNode tnNode in tnMainNode1.ChildNodes)
          {
            if (tnNode.Name.ToLower() == Cglobal.sCurrentLanguage.ToLower())
            {
              foreach (System.Xml.XmlAttribute Attribute in tnNode.Attributes)
              {
                if (Attribute.Name.ToLower() == "Label".ToLower())
                {
                  cProp.Description.Text = Attribute.InnerText;
                }
                else if (Attribute.Name.ToLower() == "Description".ToLower())
                {
                  // Turns the two literal characters backslash and n in the XML into a real line
                  // break in the tooltip.
                  cProp.Description.Tooltip = Attribute.InnerText.Replace("\\n", "\n");
                }
              }
            }
          }
        }
        // Componenttype
        // --------------------------------------
        else if (tnMainNode1.Name == "Component")
        {
          // Button
          if (tnMainNode1.InnerText.ToLower() == typeof(Button).Name.ToLower())
          {
            cProp.ComponentType = typeof(Button);
          }
          // Label
          else if (tnMainNode1.InnerText.ToLower() == typeof(Label).Name.ToLower())
          {
            cProp.ComponentType = typeof(Label);
          }
          // TexBox
          else if (tnMainNode1.InnerText.ToLower() == typeof(TextBox).Name.ToLower())
          {
            cProp.ComponentType = typeof(TextBox);
          }
          // ComboBox
          else if (tnMainNode1.InnerText.ToLower() == typeof(ComboBox).Name.ToLower())
          {
            cProp.ComponentType = typeof(ComboBox);
          }
          // CheckBox
          else if (tnMainNode1.InnerText.ToLower() == typeof(CheckBox).Name.ToLower())
          {
            cProp.ComponentType = typeof(CheckBox);
          }
          // RadioButton
          else if (tnMainNode1.InnerText.ToLower() == typeof(RadioButton).Name.ToLower())
          {
            cProp.ComponentType = typeof(RadioButton);
          }
          // list box
          else if (tnMainNode1.InnerText.ToLower() == typeof(ListBox).Name.ToLower())
          {
            cProp.ComponentType = typeof(ListBox);
          }
          // Uptdown
          else if (tnMainNode1.InnerText.ToLower() == typeof(NumericUpDown).Name.ToLower())
          {
            cProp.ComponentType = typeof(NumericUpDown);
          }
          // Separator
          else if (tnMainNode1.InnerText.ToLower() == "Separator".ToLower())
          {
            // A "Separator" is displayed as a PictureBox.
            cProp.ComponentType = typeof(PictureBox);
          }
          // HelpButton
          else if (tnMainNode1.InnerText.ToLower() == "HelpButton".ToLower())
          {
            cProp.ComponentType = typeof(CHelpButton);
          }
          // HelpButtonLabel
          else if (tnMainNode1.InnerText.ToLower() == "HelpButtonLabel".ToLower())
          {
            cProp.ComponentType = typeof(CHelpButtonLabel);
          }

          // Get the Attributes
          // --------------------------------------
          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name.ToLower() == "Readonly".ToLower())
            {
              // Convert.ToBoolean accepts only "true" or "false" in any case, and throws on
              // anything else.
              cProp.Readonly = Convert.ToBoolean(Attribute.InnerText);
            }
            else if (Attribute.Name.ToLower() == "Alignm".ToLower())
            {
              // Values other than left, right or center leave TextAlignment as it was.
              if (Attribute.InnerText.ToLower() == "left")
              {
                cProp.TextAlignment = ContentAlignment.MiddleLeft;
              }
              else if (Attribute.InnerText.ToLower() == "right")
              {
                cProp.TextAlignment = ContentAlignment.MiddleRight;
              }
              else if (Attribute.InnerText.ToLower() == "center")
              {
                cProp.TextAlignment = ContentAlignment.MiddleCenter;
              }
            }
          }
        }

        // Get the value different to default value
        // ---------------------------------------------------
        if (tnMainNode1.Name == "Value")
        {
          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name.ToLower() == "Default".ToLower())
            {
              cProp.Value.Default = Attribute.InnerText;
            }
            else if (Attribute.Name.ToLower() == "Varname".ToLower())
            {
              cProp.Value.Varname = Convert.ToBoolean(Attribute.InnerText);
            }
            else if (Attribute.Name.ToLower() == "Type".ToLower())
            {
              cProp.Value.Type = Attribute.InnerText;
            }
            else if (Attribute.Name.ToLower() == "Min".ToLower())
            {
              cProp.Value.Min = Attribute.InnerText;
            }
            else if (Attribute.Name.ToLower() == "Max".ToLower())
            {
              cProp.Value.Max = Attribute.InnerText;
            }
            else if (Attribute.Name.ToLower() == "HashAccepted".ToLower())
            {
              // Unlike Readonly, any text other than "true" in any case gives false here instead
              // of throwing.
              cProp.Value.HashAccepted = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;
            }
            else if (Attribute.Name.ToLower() == "AutoDeclare".ToLower())
            {
              cProp.Value.AutoDeclare = Attribute.InnerText.ToUpper() == true.ToString().ToUpper() ? true : false;
            }
          }
          // The current value starts as the default, so a freshly built property already holds its
          // default value.
          cProp.Value.Value = cProp.Value.Default;
        }

        // cProp visible condition
        // ---------------------------------
        if (tnMainNode1.Name == "Invisible")
        {
          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name == "Operator")
            {
              // "or" in any case selects OR; any other text, including an empty one, selects AND.
              cProp.VisibleCondition.Operator = Attribute.InnerText.ToLower() == "or" ? CProperty.ENUM_Operator.OR : CProperty.ENUM_Operator.AND;
            }
          }

          foreach (System.Xml.XmlNode tnMainNode2 in tnMainNode1.ChildNodes)
          {
            CProperty.CPropVisibleEntry cVisEntry = new CProperty.CPropVisibleEntry();

            foreach (System.Xml.XmlAttribute Attribute in tnMainNode2.Attributes)
            {
              if (Attribute.Name == "ObjectName")
              {
                cVisEntry.InvisibleObjectName = Attribute.InnerText;
              }
              else if (Attribute.Name == "Condition")
              {
                // A condition such as "1|2" becomes the list ["1","2"].
                string[] sConditionArray = Attribute.InnerText.Split('|');
                cVisEntry.InvisibleCondition = sConditionArray.ToList();
              }
            }
            // Entries without an ObjectName are dropped, so Clone only links conditions that name
            // a property.
            if (string.IsNullOrEmpty(cVisEntry.InvisibleObjectName) == false)
            {
              cProp.VisibleCondition.Conditions.Add(cVisEntry);
            }
          }
        }
        // cProp disable condition
        // ---------------------------------
        else if (tnMainNode1.Name == "Disable")
        {
          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name == "Operator")
            {
              cProp.DisableCondition.Operator = Attribute.InnerText.ToLower() == "or" ? CProperty.ENUM_Operator.OR : CProperty.ENUM_Operator.AND;
            }
          }

          foreach (System.Xml.XmlNode tnMainNode2 in tnMainNode1.ChildNodes)
          {
            CProperty.CPropDisableEntry cVisEntry = new CProperty.CPropDisableEntry();

            foreach (System.Xml.XmlAttribute Attribute in tnMainNode2.Attributes)
            {
              if (Attribute.Name == "ObjectName")
              {
                cVisEntry.DisableObjectName = Attribute.InnerText;
              }
              else if (Attribute.Name == "Condition")
              {
                string[] sConditionArray = Attribute.InnerText.Split('|');
                cVisEntry.DisableCondition = sConditionArray.ToList();
              }
            }
            if (string.IsNullOrEmpty(cVisEntry.DisableObjectName) == false)
            {
              cProp.DisableCondition.Conditions.Add(cVisEntry);
            }
          }
        }

        // Get sub property
        // --------------------------------------
        else if (tnMainNode1.Name == "SubProperty")
        {
          // The template found is added as the same shared instance, not a clone. It is found only
          // if it was read earlier, because the lookup runs while templates are still being
          // loaded.
          CProperty cSubProp = null;

          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name == "Name")
            {
              cSubProp = _lPropertyTemplates.Find(x=> x.Name == Attribute.InnerText);
            }
          }
          if (cSubProp != null)
          {
            if (cProp.SubProperties == null)
            {
              cProp.SubProperties = new List<CProperty>();
            }
            cProp.SubProperties.Add(cSubProp);
          }
        }
      }

      return cProp;
    }

    /// <summary>
    /// Starts from a clone of the template that matches both the object's class and the name,
    /// case-insensitively. Failing that, it uses the first template with that name, and otherwise a
    /// blank CProperty. Position attributes must come after Name in the XML, because values set
    /// before it land on the object that the clone then replaces.
    /// </summary>
    private static CProperty GetProperty(System.Xml.XmlNode tnMainNode, CobjectDescription cNewObject)
    {
      CProperty cNewdProp = new CProperty();
      CProperty tProp;

      foreach (System.Xml.XmlAttribute Attribute in tnMainNode.Attributes)
      {
        if (Attribute.Name.ToLower() == "Name".ToLower())
        {
          tProp = _lPropertyTemplates.Find(x => x.Class.ToLower() == cNewObject.Class.ToLower() &&
                                                x.Name.ToLower() == Attribute.InnerText.ToLower());
          if (tProp == null)
          {
            tProp = _lPropertyTemplates.Find(x => x.Name.ToLower() == Attribute.InnerText.ToLower());
          }
          if (tProp != null)
          {
            cNewdProp = (CProperty) tProp.Clone();
          }
          
        }
        else if (Attribute.Name.ToLower() == "Len".ToLower())
        {
          // An empty attribute gives 0; non-numeric text makes Convert.ToInt32 throw and ends the
          // read.
          cNewdProp.Position.Length = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "PosHor".ToLower())
        {
          cNewdProp.Position.Horizontal = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "PosVer".ToLower())
        {
          cNewdProp.Position.Vertical = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "PosHorPixel".ToLower())
        {
          cNewdProp.Position.HorizontalPixel = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "PosVelPixel".ToLower())
        {
          cNewdProp.Position.VerticalPixel = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "LenPixel".ToLower())
        {
          cNewdProp.Position.LengthPixel = string.IsNullOrEmpty(Attribute.InnerText) ? 0 : Convert.ToInt32(Attribute.InnerText);
        }
        else if (Attribute.Name.ToLower() == "frame".ToLower())
        {
          cNewdProp.Position.Frame = Attribute.InnerText;
        }
        else if (Attribute.Name.ToLower() == "AutoDecRefObject".ToLower())
        {
          cNewdProp.AutoDecRefObject = Attribute.InnerText;
        }
      }
      return cNewdProp;
    }
   
    /// <summary>
    /// Builds _lEnums from ENUM children; every child of an ENUM becomes an item, and enums without
    /// a Name are discarded.
    /// </summary>
    private static void SortEnumList(System.Xml.XmlNode tnMainNode)
    {
      foreach (System.Xml.XmlNode tnMainNode1 in tnMainNode.ChildNodes)
      {
        CEnum cEnum = new CEnum();

        // Search the enum nodes
        // --------------------------
        if (tnMainNode1.Name == "ENUM")
        {
          foreach (System.Xml.XmlAttribute Attribute in tnMainNode1.Attributes)
          {
            if (Attribute.Name == "Name")
            {
              cEnum.Name = Attribute.InnerText;
            }
          }

          // Search the entries for the actual enum node
          // ---------------------------------------------
          foreach (System.Xml.XmlNode tnList in tnMainNode1.ChildNodes)
          {
            CEnumItem tEnum = new CEnumItem();

            foreach (System.Xml.XmlAttribute Attribute in tnList.Attributes)
            {
              if (Attribute.Name == "Name")
              {
                // This value only lasts if no current-language child with a Label overrides it.
                tEnum.Description = Attribute.InnerText;
              }
              else if (Attribute.Name == "ID")
              {
                // IDs are not checked for uniqueness; the ID lookups below return the first match.
                tEnum.ID = Convert.ToInt32(Attribute.InnerText);
              }
              else if (Attribute.Name == "DevProfileName")
              {
                tEnum.DevProfileName = Attribute.InnerText;
              }
              else if (Attribute.Name == "InvisibleObjectName")
              {
                tEnum.InvisibleObjectName = Attribute.InnerText;
              }
              else if (Attribute.Name == "InvisibleCondition")
              {
                tEnum.InvisibleCondition = Attribute.InnerText;
              }
            }
            if (tnList.HasChildNodes)
            {
              foreach (System.Xml.XmlNode tnList1 in tnList.ChildNodes)
              {
                if (tnList1.Name.ToLower() == Cglobal.sCurrentLanguage.ToLower())
                {
                  foreach (System.Xml.XmlAttribute Attribute in tnList1.Attributes)
                  {
                    if (Attribute.Name == "Label")
                    {
                      tEnum.Description = Attribute.InnerText;
                    }
                  }
                }
              }
            }
            cEnum.Entries.Add(tEnum);
          }
          if (!string.IsNullOrEmpty(cEnum.Name))
          {
            _lEnums.Add(cEnum);
          }
        }
      }
    }

    #region Public functions
    /// <summary>
    /// Matches Class against the type's short name, case-insensitively. It returns a new list, but
    /// the descriptions in it are the stored instances, not clones.
    /// </summary>
    public static List<CobjectDescription> GetObjects(Type tType)
    {
      return _lObjectDescriptions.FindAll(x => x.Class.ToLower() == tType.Name.ToLower());
    }

    public static List<CGroup> GetGroupList()
    {
      // Returns the internal list itself, so changes made through it change the model until the
      // next ReadPropertyModel.
      return _lGroups;
    }

    public static CGroup GetGroup(string sGroup)
    {
      // Matches DevDescNodeName case-insensitively and returns the first match, or null when there
      // is none.
      return _lGroups.Find(x=> x.DevDescNodeName.ToLower() == sGroup.ToLower());
    }
    public static List<CGroup> GetGroups(string sXMLDescription)
    {
      // Unlike GetGroup, this comparison is exact and case-sensitive.
      return _lGroups.FindAll(x => x.DevDescGrp == sXMLDescription);
    }

    /// <summary>
    /// Returns a clone, so callers can change it freely. When no description matches, Find returns
    /// null, Clone throws, and the catch hands back an empty CobjectDescription, so this never
    /// returns null.
    /// </summary>
    public static CobjectDescription GetMyProperties(Type tType)
    {
      try
      {
        return (CobjectDescription)_lObjectDescriptions.Find(x => x.Class.ToLower() == tType.Name.ToLower()).Clone();
      }
      catch (Exception)
      {
        return new CobjectDescription();
      }
    }

    public static CEnum GetEnum(string sName)
    {
      return _lEnums.Find(x => x.Name == sName);
    }

    /// <summary>
    /// Maps an item's text to its ID within the named enum. A missing enum or item gives 0, which
    /// looks the same as an item whose real ID is 0.
    /// </summary>
    public static int GetEnumIndex(string sName, string sEnum)
    {
      CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
      if (cEnum != null)
      {
        CEnumItem cEnumItem = cEnum.Entries.Find(x => x.Description == sName);
        if (cEnumItem != null)
          return cEnumItem.ID;
        else
          return 0;
      }
      else
        return 0;
    }

    /// <summary>
    /// The reverse of GetEnumIndex: it returns the text of the first item with that ID, or "" when
    /// the enum or the ID is missing.
    /// </summary>
    public static string GetEnumNameByIx(string sEnum, int iIx)
    {
      CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
      if (cEnum != null)
      {
        CEnumItem cEnumItem = cEnum.Entries.Find(x => x.ID == iIx);
        if (cEnumItem != null)
          return cEnumItem.Description;
        else
          return "";
      }
      else
        return "";
    }

    /// <summary>
    /// Returns the stored item itself, or null when either the enum or the ID is missing.
    /// </summary>
    public static CEnumItem GetEnumByIx(string sEnum, int iIx)
    {
      CEnum cEnum = _lEnums.Find(x => x.Name == sEnum);
      if (cEnum != null)
      {
        return cEnum.Entries.Find(x => x.ID == iIx);

      }
      return null;
    }

   

    /// <summary>
    /// Returns the internal list, which ReadPropertyModel replaces with a new one on every call.
    /// </summary>
    public static List<CLibrary> GetLibraries()
    {
      return _lLibraries;
    }
    #endregion
  }
}
