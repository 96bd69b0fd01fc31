/*
 * Fills in default variable names for a configuration element and all its child nodes, then
 * refreshes their displayed text. Generate handles six data object types, each named with a type
 * prefix and a three-digit index. Every name passes through SetNewName, which writes only
 * properties that are still empty. Group elements are refreshed after the data objects have been
 * renamed. When the selected element is itself a data object, its parent group is refreshed as
 * well.
 */
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DNP3Konfigurator.Data.Misc
{
    class CVariableAutoGenerator
    {
        public void Generate(IBaseConfElement itfSelectedElement)
        {
            // The selected element is appended after its children, so it is processed last in both
            // loops.
            List<IBaseConfElement> lElements = Cglobal.DNP3Project.GetAllChildNodes(itfSelectedElement.ID);
            lElements.Add(itfSelectedElement);
            foreach (IBaseConfElement itfElement in lElements)
            {
                if (itfElement is CAnalogInput)
                {
                    // The index is padded to at least three digits: index 7 yields AI_007 and
                    // names such as AI_007_Var, while index 1234 stays AI_1234.
                    string sVariableNameTemplate = "AI_" + (itfElement as IObject).Index.ToString("D3");
                    SetNewName(itfElement, "AnalogInput_Var", sVariableNameTemplate + "_Var");
                    SetNewName(itfElement, "inpQuInput_Online", sVariableNameTemplate + "_Online");
                    SetNewName(itfElement, "inpQuInput_Restart", sVariableNameTemplate + "_Restart");
                    SetNewName(itfElement, "inpQuInput_CommLost", sVariableNameTemplate + "_CommLost");
                    SetNewName(itfElement, "inpQuInput_RemForced", sVariableNameTemplate + "_RemForced");
                    SetNewName(itfElement, "inpQuInput_LocForced", sVariableNameTemplate + "_LocForced");
                    SetNewName(itfElement, "inpQuInput_OverRange", sVariableNameTemplate + "_OverRange");
                    SetNewName(itfElement, "inpQuInput_RefError", sVariableNameTemplate + "_RefError");
                    itfElement.SetText();
                }
                else if (itfElement is CAnalogOutput)
                {
                    string sVariableNameTemplate = "AO_" + (itfElement as IObject).Index.ToString("D3");
                    SetNewName(itfElement, "AnalogOutput_Var", sVariableNameTemplate + "_Var");
                    SetNewName(itfElement, "AnalogOutput_Retain", sVariableNameTemplate + "_Retain");
                    SetNewName(itfElement, "AnalogOutput_NewVal_Var", sVariableNameTemplate + "_NewVal");
                    itfElement.SetText();
                }
                else if (itfElement is CBinaryInput)
                {
                    // For binary inputs the bit-0 variable gets the suffix _Status rather than
                    // _Var.
                    string sVariableNameTemplate = "BI_" + (itfElement as IObject).Index.ToString("D3");
                    SetNewName(itfElement, "BinaryInput_Var_Bit0", sVariableNameTemplate + "_Status");
                    SetNewName(itfElement, "inpQuInput_Online", sVariableNameTemplate + "_Online");
                    SetNewName(itfElement, "inpQuInput_Restart", sVariableNameTemplate + "_Restart");
                    SetNewName(itfElement, "inpQuInput_CommLost", sVariableNameTemplate + "_CommLost");
                    SetNewName(itfElement, "inpQuInput_RemForced", sVariableNameTemplate + "_RemForced");
                    SetNewName(itfElement, "inpQuInput_LocForced", sVariableNameTemplate + "_LocForced");
                    SetNewName(itfElement, "inpQuInput_ChatFilter", sVariableNameTemplate + "_ChatFilter");
                    itfElement.SetText();
                }
                else if (itfElement is CBinaryOutput)
                {
                    string sVariableNameTemplate = "BO_" + (itfElement as IObject).Index.ToString("D3");
                    SetNewName(itfElement, "BinaryOutput_Var", sVariableNameTemplate + "_Var");
                    SetNewName(itfElement, "BinaryOutput_NewVal_Var", sVariableNameTemplate + "_NewVal");
                    itfElement.SetText();
                }
                else if (itfElement is CCounter)
                {
                    // A counter gets a single name, so index 12 gives CNT_012_Var.
                    string sVariableNameTemplate = "CNT_" + (itfElement as IObject).Index.ToString("D3");
                    SetNewName(itfElement, "Counter_Counter_Var", sVariableNameTemplate + "_Var");
                    itfElement.SetText();
                }
                else if (itfElement is CDoubleBinInput)
                {
                    string sVariableNameTemplate = "DBI_" + (itfElement as IObject).Index.ToString("D3");
                    // The two state bits are named with the suffixes _Bit6 and _Bit7, so index 2
                    // gives DBI_002_Bit6 and DBI_002_Bit7.
                    SetNewName(itfElement, "DoubleBinInput_Bit0", sVariableNameTemplate + "_Bit6");
                    SetNewName(itfElement, "DoubleBinInput_Bit1", sVariableNameTemplate + "_Bit7");
                    SetNewName(itfElement, "inpQuInput_Online", sVariableNameTemplate + "_Online");
                    SetNewName(itfElement, "inpQuInput_Restart", sVariableNameTemplate + "_Restart");
                    SetNewName(itfElement, "inpQuInput_CommLost", sVariableNameTemplate + "_CommLost");
                    SetNewName(itfElement, "inpQuInput_RemForced", sVariableNameTemplate + "_RemForced");
                    SetNewName(itfElement, "inpQuInput_LocForced", sVariableNameTemplate + "_LocForced");
                    SetNewName(itfElement, "inpQuInput_ChatFilter", sVariableNameTemplate + "_ChatFilter");
                    itfElement.SetText();
                }
            }
            // Element kinds are recognised by the namespace of their runtime type, found through
            // reflection over this assembly, rather than by listing classes.
            List<System.Type> GroupObjects = Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.Group").ToList();
            List<System.Type> DataObjects = Assembly.GetExecutingAssembly().GetTypes().ToList().Where(t => t.Namespace == "DNP3Konfigurator.Data.DNP3.DataObject").ToList();
            // Group texts are set in a second pass, so they are refreshed after every data object
            // in the list has received its names.
            foreach (IBaseConfElement element in lElements)
            {
                if (GroupObjects.Contains(element.GetType()))
                {
                    element.SetText();
                }
            }
            // The parent is not in the list, since only children of the selection were collected,
            // so without this step a selected data object would leave its parent's text unchanged.
            // The Guid.Empty check skips elements that have no parent.
            if (DataObjects.Contains(itfSelectedElement.GetType()) && itfSelectedElement.IDParent != System.Guid.Empty)
            {
                Cglobal.DNP3Project.GetParent(itfSelectedElement.IDParent).SetText();
            }
        }

        private void SetNewName(IBaseConfElement itfElement, string sPropName, string sName)
        {
            // Existing names are never overwritten: a property that already holds a value keeps
            // it, so running Generate again changes only properties that are still null or empty.
            if (string.IsNullOrEmpty(itfElement.GetPropertyValueByName(sPropName)))
            {
                itfElement.SetPropertyValueByName(sPropName, sName);
            }
        }

    }
}
