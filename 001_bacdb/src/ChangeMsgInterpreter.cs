/*
 * Turns a CChanges record into user-facing text built from resource strings. The outer switch
 * chooses by change type. MESSAGE_ONLY changes switch again on the message id and mostly combine
 * the affected property with its index list. Any type or id that is not listed falls back to the
 * change's own ToString.
 */
using System;
using BACnetModel;
using BACnetModel.ObjLogicFramework;

public class ChangeMsgInterpreter
{
    public ChangeMsgInterpreter()
    {
    }

    public static string DecodeMessage(BACnetModel.ObjLogicFramework.CChanges change)
    {
        string message = string.Empty;
        switch (change.ChangeType)
        {
            case CChanges.E_CHANGE_TYPES.VALUE_CHANGE:
                // The destination value's parent is taken as the property. If it is not a
                // CBacProp, p is null and string concatenation renders it as empty.
                CBacProp p = change.DestinationValue.Parent as CBacProp;
                // The text runs change_val1, then the property, then "to", then SourceValue, then
                // a full stop.
                message = bacdb.Properties.ChangeTexts.change_val1 + p + bacdb.Properties.ChangeTexts.to + change.SourceValue + ".";
                break;
            case CChanges.E_CHANGE_TYPES.ADD_ELEMENT:
                // The element count fills the placeholder of the resource format string.
                message = String.Format(bacdb.Properties.ChangeTexts.AddElementsToValue, change.NumberOfElements);
                break;
            case CChanges.E_CHANGE_TYPES.REMOVE_ELEMENT:
                message = String.Format(bacdb.Properties.ChangeTexts.RemoveElementsFromValue, change.NumberOfElements);
                break;
            case CChanges.E_CHANGE_TYPES.MESSAGE_ONLY:
                // p0 is shared by all message ids. The ids that call p0.ToString need MessageProp
                // to be non-null, while plain concatenation tolerates null.
                CBacProp p0 = change.MessageProp;
                switch (change.MessageID)
                {
                    case CChanges.E_MESSAGE.INVALID_REFERENCE_LIST:
                        // For indices [3, 7, 9] the loop writes "3, 7, " and the last line closes
                        // with "9 >;", giving "< 3, 7, 9 >;". A single index [5] skips the loop
                        // and gives "< 5 >;".
                        message = bacdb.Properties.ChangeTexts.inval_ref + p0 + bacdb.Properties.ChangeTexts.indices + " < ";
                        for (int i = 0; i < change.MessageIndex.Count - 1; i++)
                        {
                            ushort idx = change.MessageIndex[i];
                            message += idx + ", ";
                        }
                        message += change.MessageIndex[change.MessageIndex.Count - 1].ToString() + " >;";
                        break;
                    case CChanges.E_MESSAGE.INVALID_REFERENCE:
                        // Only the first index is reported here. Unlike the INVALID_REFERENCE_LIST case,
                        // this case tolerates a null index list.
                        if (change.MessageIndex != null)
                        {
                            // Only MessageIndex[0] is shown, so a non-null list needs at least one
                            // entry.
                            message = bacdb.Properties.ChangeTexts.inval_ref + p0.ToString () + ", " + change.MessageIndex[0].ToString ();
                        }
                        else
                        {
                            message = bacdb.Properties.ChangeTexts.inval_ref + p0.ToString();
                        }
                        break;
                    case CChanges.E_MESSAGE.INVALID_TYPE:
                        message = bacdb.Properties.ChangeTexts.inval_type + p0.ToString() + bacdb.Properties.ChangeTexts.indices + " < ";
                        // Uses the same index formatting as INVALID_REFERENCE_LIST, and it also throws on
                        // an empty index list.
                        for (int i = 0; i < change.MessageIndex.Count - 1; i++)
                        {
                            ushort idx = change.MessageIndex[i];
                            message += idx + ", ";
                        }
                        message += change.MessageIndex[change.MessageIndex.Count - 1].ToString() + " >;";
                        break;
                    case CChanges.E_MESSAGE.INVALID_INST_NR:
                        // Fixed text; neither the property nor any indices are included.
                        message = bacdb.Properties.ChangeTexts.instNr;
                        break;
                    case CChanges.E_MESSAGE.MESSAGE:
                        // The change's own free text is returned unchanged.
                        message = change.Message;
                        break;
                    case CChanges.E_MESSAGE.INVALID_LIFE_SAFETY_MEMBER_LIST:
                        // Uses the same index formatting as the reference-list case, with the
                        // life-safety prefix.
                        message = bacdb.Properties.ChangeTexts.inval_lsafety_member + p0 + bacdb.Properties.ChangeTexts.indices + " < ";
                        for (int i = 0; i < change.MessageIndex.Count - 1; i++)
                        {
                            ushort idx = change.MessageIndex[i];
                            message += idx + ", ";
                        }
                        message += change.MessageIndex[change.MessageIndex.Count - 1].ToString() + " >;";
                        break;
                    case CChanges.E_MESSAGE.COV_INCREMENT:
                        // Fixed text with no property or index details.
                        message = bacdb.Properties.ChangeTexts.cov_incement;
                        break;
                    default:
                        // Fallback for any message id not listed above.
                        message = change.ToString ();
                        break;
                }
                break;
            default:
                // Fallback for any change type not listed above.
                message = change.ToString ();
                break;
        }
        return message;
    }
}
