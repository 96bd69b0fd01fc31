/*
 * Edits the server-side element tree in CGlobal.cServerProject. The tree is a flat list of
 * elements linked by IDParent, and this code adds, removes, reorders and renumbers its nodes while
 * keeping data-set entries, subscriber bindings and tree labels in step. NodeAdd picks an Add_*
 * helper from the parent and target types. Each helper clones a template, loads its server
 * properties, attaches the clone and calls NodeAdd again for every template child that passes
 * CGlobal.CheckCondition, so one call can build a whole subtree. NodeRemove unbinds external
 * references, deletes data-set entries that point at the node, deletes the node and renumbers its
 * siblings. Property changes on attributes, entries and external references come back through
 * PropertyChangedEvent, which resizes arrays, opens dialogs and relabels nodes, and
 * UpdateNode/UpdateTree tell the view what to redraw.
 */
namespace _61850ConfiguratorV3.Engine
{
    using _61850ConfiguratorV3;
    using _61850ConfiguratorV3.GUI;
    using _61850ConfiguratorV3.GUI.Help;
    using _61850ConfiguratorV3.IEC61850;
    using _61850ConfiguratorV3.IEC61850.Class;
    using _61850ConfiguratorV3.IEC61850.Class.Basic;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Holds no tree data of its own; everything it edits lives in CGlobal.cServerProject and
    /// CGlobal.cSubscriberProject. Several paths raise UpdateTree or UpdateNode without a null
    /// check, so the view should subscribe to both before calling NodeRemove, NodeAdd or any
    /// property edit.
    /// </summary>
    internal class CServer_ViewModel
    {
        /// <summary>
        /// Raised with one element whose text or properties changed, so the view can refresh just
        /// that node.
        /// </summary>
        public event UpdateTreeEventHandler UpdateNode;
        /// <summary>
        /// Raised with an element whose children were added or deleted, so the view can rebuild
        /// that subtree.
        /// </summary>
        public event UpdateTreeEventHandler UpdateTree;

        /// <summary>
        /// Siblings are the elements sharing iElement's IDParent, in project-list order. The
        /// element is removed and reinserted at the list index of its previous sibling, so it takes
        /// that sibling's place. Example: list [A, X, B, C] where X has another parent; moving C up
        /// finds B at index 2, removes C to give [A, X, B], and inserts at 2 to give [A, X, C, B].
        /// </summary>
        public void ObjectMove_Up(IBaseElement iElement)
        {
            List<IBaseElement> list = CGlobal.cServerProject.FindAll(x => x.IDParent == iElement.IDParent);
            // IndexOf is -1 when the element isn't among the siblings and 0 when it is already
            // first, and both cases leave the list unchanged.
            if ((list.Count > 0) && (list.IndexOf(iElement) > 0))
            {
                // The target index is read before the removal. Because iElement lies after its
                // previous sibling, removing it does not shift that index.
                int index = CGlobal.cServerProject.IndexOf(list[list.IndexOf(iElement) - 1]);
                CGlobal.cServerProject.Remove(iElement);
                CGlobal.cServerProject.Insert(index, iElement);
            }
        }

        /// <summary>
        /// Here the next sibling lies after iElement, so removing iElement shifts that sibling down
        /// one slot, and inserting at the old index puts iElement just behind it. Example: [A, B,
        /// X, C] moving B down reads C's index 3, removing B gives [A, X, C], and inserting at 3
        /// gives [A, X, C, B].
        /// </summary>
        public void ObjectMove_Down(IBaseElement iElement)
        {
            List<IBaseElement> list = CGlobal.cServerProject.FindAll(x => x.IDParent == iElement.IDParent);
            // A last sibling stays where it is.
            if ((list.Count > 0) && (list.IndexOf(iElement) != (list.Count - 1)))
            {
                int index = CGlobal.cServerProject.IndexOf(list[list.IndexOf(iElement) + 1]);
                CGlobal.cServerProject.Remove(iElement);
                CGlobal.cServerProject.Insert(index, iElement);
            }
        }

        /// <summary>
        /// Returns false for null, for the server root and for the data-set, GOOSE and report
        /// folders. For a logical node, data object or data attribute, the answer comes from
        /// CGlobal.CanDeleteObject applied to the element's Option, and it is false when that
        /// Option is null. NodeRemove applies the same test but also excludes CFolderInput, which
        /// this list does not.
        /// </summary>
        public bool CanRemove(IBaseElement iEle)
        {
            if (
                    (iEle != null) &&
                    (iEle.GetType() != typeof(CServer)) &&
                    (iEle.GetType() != typeof(CFolderDataSet)) &&
                    (iEle.GetType() != typeof(CFolderGoose)) &&
                    (iEle.GetType() != typeof(CFolderReport))
                )
            {
                // Types other than the three below keep string.Empty and pass it to
                // CanDeleteObject unchanged.
                string strRemoveOption = string.Empty;
                if (iEle.GetType() == typeof(CLogicalNode))
                {
                    strRemoveOption = (iEle as CLogicalNode).Option;
                }
                else if (iEle.GetType() == typeof(CDataObject))
                {
                    strRemoveOption = (iEle as CDataObject).Option;
                }
                else if (iEle.GetType() == typeof(CDataAttribute))
                {
                    strRemoveOption = (iEle as CDataAttribute).Option;
                }

                if (strRemoveOption != null)
                {
                    return CGlobal.CanDeleteObject(strRemoveOption);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the element was actually deleted. The steps run in this order:
        /// type-specific cleanup, the deletion check, unbinding of external references below the
        /// element, deletion of data-set entries that reference it, deletion of the element itself,
        /// and renumbering through SetInstanceID.
        /// </summary>
        public bool NodeRemove(IBaseElement iEle)
        {
            if (iEle != null)
            {
                if (
                        (iEle.GetType() != typeof(CServer)) &&
                        (iEle.GetType() != typeof(CFolderDataSet)) &&
                        (iEle.GetType() != typeof(CFolderInput)) &&
                        (iEle.GetType() != typeof(CFolderGoose)) &&
                        (iEle.GetType() != typeof(CFolderReport))
                    )
                {
                    string strRemoveOption = string.Empty;
                    if (iEle.GetType() == typeof(CLogicalNode))
                    {
                        strRemoveOption = (iEle as CLogicalNode).Option;
                    }
                    else if (iEle.GetType() == typeof(CDataObject))
                    {
                        strRemoveOption = (iEle as CDataObject).Option;
                    }
                    else if (iEle.GetType() == typeof(CDataAttribute))
                    {
                        strRemoveOption = (iEle as CDataAttribute).Option;
                        // Both array and GC_2 cleanups run before the CanDeleteObject test below,
                        // so they take effect even if the attribute itself then turns out not to
                        // be deletable.
                        this.CheckArrayAttributeToDelete(iEle as CDataAttribute);
                        this.CheckAttributeToDelete_GC_2(iEle as CDataAttribute);
                    }
                    else if (iEle.GetType() == typeof(CExtRef))
                    {
                        // An external reference is unbound from the subscriber entries here. Its
                        // option stays string.Empty, which then goes to CanDeleteObject in the
                        // next test.
                        this.NodeRemove_ExtRef(iEle);
                    }
                    if ((strRemoveOption != null) && CGlobal.CanDeleteObject(strRemoveOption))
                    {
                        // Every external reference below iEle is unbound from the subscriber
                        // entries first.
                        foreach (CExtRef extRef in CGlobal.cServerProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef), iEle))
                        {
                            this.NodeRemove_ExtRef(extRef);
                        }
                        // The referencing entries are gathered while iEle is still in the project,
                        // because GetReferenced_DSEntries walks up from iEle to find its logical
                        // device, logical node and data object.
                        if ((iEle is CDataAttribute) || (iEle is CDataObject) || (iEle is CLogicalNode))
                        {
                            foreach (CDataSetEntry entry in this.GetReferenced_DSEntries(iEle))
                            {
                                // The element is looked up from the entry's IDParent before the
                                // entry is deleted, so UpdateTree can redraw the data set that
                                // held it.
                                IBaseElement parent = CGlobal.cServerProject.GetParent(entry.IDParent);
                                CGlobal.cServerProject.DeleteConfElement(entry.ID, true);
                                this.UpdateTree(parent);
                            }
                        }
                        CGlobal.cServerProject.DeleteConfElement(iEle.ID, true);
                        // This runs after the deletion, so iEle's IDParent and Name now select
                        // only the siblings that remain. For a data object, those remaining
                        // same-named siblings are renumbered and their data-set references
                        // renamed.
                        this.SetInstanceID(iEle);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tells a caller, before NodeRemove, whether removing a logical node, data object or
        /// attribute would also delete data-set entries. Returns false for every other type.
        /// </summary>
        public bool NodeRemove_Checked(IBaseElement iEle)
        {
            bool flag = false;
            if ((iEle is CDataAttribute) || (iEle is CDataObject) || (iEle is CLogicalNode))
            {
                flag = this.GetReferenced_DSEntries(iEle).Count > 0;
            }
            return flag;
        }

        /// <summary>
        /// Each subscriber entry's BoundReferenceName holds names separated by '|'. Every item
        /// exactly equal to this element's intAddr is dropped from each entry, and entries without
        /// a match or with an empty value are left as they are.
        /// </summary>
        public void NodeRemove_ExtRef(IBaseElement iEle)
        {
            string intAddr = iEle.GetPropertyValueByName("intAddr");
            List<CSubscriberEntry> list = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>(typeof(CSubscriberEntry));
            foreach (CSubscriberEntry entry in list)
            {
                if (!string.IsNullOrEmpty(entry.BoundReferenceName))
                {
                    List<string> boundNames = entry.BoundReferenceName.Split(new char[] { '|' }).ToList<string>();
                    // If intAddr is null, no split item equals it and nothing changes.
                    if (boundNames.Exists(x => string.Equals(x, intAddr)))
                    {
                        // Only the exactly matching items are taken out, and the rest are joined
                        // again with '|'. A separator left at either end is trimmed next.
                        boundNames.RemoveAll(x => string.Equals(x, intAddr));
                        entry.BoundReferenceName = string.Join("|", boundNames);
                        // Example: "|x|b" with intAddr "x" splits to ["", "x", "b"]. Dropping "x"
                        // leaves ["", "b"], the join gives "|b", and this line trims it to "b".
                        // Only one separator is trimmed at each end.
                        entry.BoundReferenceName = entry.BoundReferenceName.StartsWith("|") ? entry.BoundReferenceName.Remove(0, 1) : entry.BoundReferenceName;
                        entry.BoundReferenceName = entry.BoundReferenceName.EndsWith("|") ? entry.BoundReferenceName.Remove(entry.BoundReferenceName.Length - 1) : entry.BoundReferenceName;
                    }
                }
            }
        }

        /// <summary>
        /// Data-set entries name their target by text rather than by object, so matching compares
        /// names and only entries inside the enclosing logical device are searched. A logical node
        /// matches on prefix, class and instance. A data object also needs DOName equal to its
        /// GetName(). An attribute also needs DAName and FC to match, using its nearest
        /// logical-node and data-object ancestors. A null prefix counts as "" on both sides, so a
        /// node with Prefix null matches an entry with LogicalNodePrefix "".
        /// </summary>
        private List<CDataSetEntry> GetReferenced_DSEntries(IBaseElement iEle)
        {
            List<CDataSetEntry> list = new List<CDataSetEntry>();
            IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(iEle.ID, typeof(CLogicalDevice));
            List<CDataSetEntry> entries = CGlobal.cServerProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry), parentByType);
            if (iEle is CLogicalNode)
            {
                CLogicalNode cLN = iEle as CLogicalNode;
                foreach (CDataSetEntry entry in entries)
                {
                    // For a logical node the class is compared with the node's own Name, whereas
                    // the other two cases use the ancestor node's Name.
                    if (((entry.LogicalNodePrefix ?? "") == (cLN.Prefix ?? "")) && (entry.LogicalNodeClass == iEle.Name) && (entry.LogicalNodeInstance == cLN.Instance))
                    {
                        list.Add(entry);
                    }
                }
            }
            else if (iEle is CDataObject)
            {
                CDataObject cDO = iEle as CDataObject;
                CLogicalNode cLN = CGlobal.cServerProject.GetParentByType(iEle.ID, typeof(CLogicalNode)) as CLogicalNode;
                foreach (CDataSetEntry entry in entries)
                {
                    if (((entry.LogicalNodePrefix ?? "") == (cLN.Prefix ?? "")) && (entry.LogicalNodeClass == cLN.Name) && (entry.LogicalNodeInstance == cLN.Instance) && (entry.DOName == cDO.GetName()))
                    {
                        list.Add(entry);
                    }
                }
            }
            else if (iEle is CDataAttribute)
            {
                CDataAttribute cDA = iEle as CDataAttribute;
                CLogicalNode cLN = CGlobal.cServerProject.GetParentByType(iEle.ID, typeof(CLogicalNode)) as CLogicalNode;
                CDataObject cDO = CGlobal.cServerProject.GetParentByType(iEle.ID, typeof(CDataObject)) as CDataObject;
                foreach (CDataSetEntry entry in entries)
                {
                    if (((entry.LogicalNodePrefix ?? "") == (cLN.Prefix ?? "")) && (entry.LogicalNodeClass == cLN.Name) && (entry.LogicalNodeInstance == cLN.Instance) && (entry.DOName == cDO.GetName()) && (entry.DAName == cDA.Name) && (entry.FC == cDA.FC))
                    {
                        list.Add(entry);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The parent type is checked first. Under a data set, or a data-set entry (which is
        /// redirected to that entry's data set), any target becomes a new entry. Otherwise the
        /// target's exact runtime type selects the helper, so a subclass matches none of the
        /// branches. The result is null for unknown types and whenever a helper refuses the add,
        /// for example at a limit or on a duplicate name.
        /// </summary>
        public IBaseElement NodeAdd(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            if (iParent.GetType() == typeof(CDataSet))
            {
                element = this.Add_DSEntry(oTarget, iParent);
            }
            else if (iParent.GetType() == typeof(CDataSetEntry))
            {
                // Dropping onto an entry adds a sibling entry in the same data set rather than a
                // child of the entry.
                IBaseElement parent = CGlobal.cServerProject.GetParent(iParent.IDParent);
                element = this.Add_DSEntry(oTarget, parent);
            }
            else if (oTarget.GetType() == typeof(CDataSet))
            {
                element = this.Add_DS(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CReport))
            {
                element = this.Add_Report(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CClientLN))
            {
                element = this.Add_ClientLN(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CIEDNameGoose))
            {
                element = this.Add_IEDNameGoose(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CGoose))
            {
                element = this.Add_GOOSE(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CLogicalDevice))
            {
                element = this.Add_LogicalDevice(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CLogicalNode))
            {
                element = this.Add_LogicalNode(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CDataObject))
            {
                element = this.Add_DataObject(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CDataAttribute))
            {
                element = this.Add_DataAttribute(oTarget, iParent);
            }
            else if (oTarget.GetType() == typeof(CExtRef))
            {
                element = this.Add_Input(oTarget, iParent);
            }
            return element;
        }

        /// <summary>
        /// After a project is loaded, every element that has a Server_Attribute_ArrayCount property
        /// gets PropertyChangedEvent on that property, so editing the count resizes the arrays it
        /// names. Each call adds another subscription, so registering the same project twice makes
        /// every change run twice.
        /// </summary>
        public void RegisterArrayEvent(C61850Project cProject)
        {
            List<IBaseElement> list = cProject.FindAll(x => x.Properties.Exists(y => y.Name == "Server_Attribute_ArrayCount"));
            foreach (IBaseElement element in list)
            {
                element.GetPropertyByName("Server_Attribute_ArrayCount").PropertyChangedEvent += new CProperty.SenderHandler(this.PropertyChangedEvent);
            }
        }

        /// <summary>
        /// Covers attributes, data-set entries and external references that already exist in
        /// cProject. Elements created by this class subscribe when they are created. As with
        /// RegisterArrayEvent, a repeated call subscribes the handler again.
        /// </summary>
        public void RegisterAttributePropChangeEvent(C61850Project cProject)
        {
            List<CDataAttribute> attributes = cProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute));
            foreach (CDataAttribute attribute in attributes)
            {
                attribute.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
            }
            List<CDataSetEntry> entries = cProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry));
            foreach (CDataSetEntry entry in entries)
            {
                entry.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
            }
            List<CExtRef> extRefs = cProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef));
            foreach (CExtRef extRef in extRefs)
            {
                extRef.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
            }
        }

        /// <summary>
        /// The device limit counts every child of iParent, not only logical devices. When the
        /// parent is empty the template name is used as is; otherwise the first free two-digit
        /// suffix from 01 is appended. Example: with children "LD" and "LD01", suffix 01 is taken,
        /// so the new device becomes "LD02". At the limit a message is shown and null is returned.
        /// </summary>
        private IBaseElement Add_LogicalDevice(object oTarget, IBaseElement iParent)
        {
            List<IBaseElement> list = CGlobal.cServerProject.FindAll(x => x.IDParent == iParent.ID);
            CLogicalDevice cNewLD = null;
            if (list.Count < CGlobal.C_SERVER_MAX_DEVICES)
            {
                cNewLD = (oTarget as CLogicalDevice).Clone() as CLogicalDevice;
                if (list.Count > 0)
                {
                    int iIx = 1;
                    while (list.Exists(x => x.Name == cNewLD.Name + iIx.ToString("D2")))
                    {
                        iIx++;
                    }
                    // "D2" pads to two digits, so 1 becomes "01"; values of 100 and more simply
                    // use three digits.
                    cNewLD.Name += iIx.ToString("D2");
                    cNewLD.Text = cNewLD.Name;
                }
                // The server property set is loaded first so that SetProperty then writes the
                // device name into it.
                cNewLD.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cNewLD.SetProperty("LogicalDeviceName", cNewLD.Name);
                // The device is attached before its logical nodes so that NodeAdd can place them
                // under cNewLD.ID.
                CGlobal.cServerProject.AddElement(iParent.ID, cNewLD);
                List<CLogicalNode> logicalNodes = C61850Model.GetLogicalNodes();
                foreach (CLogicalNode node in logicalNodes)
                {
                    // The condition for each model logical node is evaluated against iParent and
                    // the project, not against the new device.
                    if (CGlobal.CheckCondition(node.Option, iParent, CGlobal.cServerProject))
                    {
                        this.NodeAdd(node, cNewLD);
                    }
                }
            }
            else
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_MaxDevices").Replace("###1", CGlobal.C_SERVER_MAX_DEVICES.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return cNewLD;
        }

        /// <summary>
        /// Adds a logical node, gives it an instance number and builds its label. An LLN0 node also
        /// gets the "Prop_LLN0" property set and the DataSets, Reports and GOOSE folders. Next, the
        /// data objects whose Option passes CheckCondition are added, and finally an Inputs folder
        /// is added under the node.
        /// </summary>
        private IBaseElement Add_LogicalNode(object oTarget, IBaseElement iParent)
        {
            CLogicalNode cNewLN = (oTarget as CLogicalNode).Clone() as CLogicalNode;
            cNewLN.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            CGlobal.cServerProject.AddElementLast(iParent.ID, cNewLN);
            // SetInstanceID runs after AddElementLast has attached the node under iParent, so its
            // IDParent selects the right siblings. It also runs before the label is built, because
            // the label reads LogicalNodeInstance.
            this.SetInstanceID(cNewLN);
            if (cNewLN.IsLLN0)
            {
                cNewLN.Text = cNewLN.Name;
            }
            else
            {
                // Example: prefix "P", name "ABCD" and instance "3" give the label "PABCD3".
                cNewLN.Text = cNewLN.GetPropertyValueByName("LogicalNodePrefix") + cNewLN.Name + cNewLN.GetPropertyValueByName("LogicalNodeInstance");
            }
            if (cNewLN.IsLLN0)
            {
                cNewLN.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server, "Prop_LLN0");
                CFolderDataSet cFolderDataSet = new CFolderDataSet();
                cFolderDataSet.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cFolderDataSet.Name = "DataSets";
                cFolderDataSet.Text = cFolderDataSet.Name;
                CGlobal.cServerProject.AddElement(cNewLN.ID, cFolderDataSet);
                CFolderReport cFolderReport = new CFolderReport();
                cFolderReport.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cFolderReport.Name = "Reports";
                cFolderReport.Text = cFolderReport.Name;
                CGlobal.cServerProject.AddElement(cNewLN.ID, cFolderReport);
                CFolderGoose cFolderGoose = new CFolderGoose();
                cFolderGoose.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cFolderGoose.Name = "GOOSE";
                cFolderGoose.Text = cFolderGoose.Name;
                CGlobal.cServerProject.AddElement(cNewLN.ID, cFolderGoose);
            }
            foreach (CDataObject dataObject in cNewLN.DataObjects)
            {
                // Data objects use the one-argument CheckCondition, unlike logical nodes and
                // attributes, which also pass a context element and the project.
                if (CGlobal.CheckCondition(dataObject.Option))
                {
                    this.NodeAdd(dataObject, cNewLN);
                }
            }
            CFolderInput cFolderInput = new CFolderInput();
            cFolderInput.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            cFolderInput.Name = "Inputs";
            cFolderInput.Text = cFolderInput.Name;
            // The parent link is set by hand because the list Insert below takes no parent ID.
            cFolderInput.IDParent = cNewLN.ID;
            // Sibling order follows list order, as ObjectMove_Up/Down rely on, so placing the
            // folder at index 1 puts Inputs ahead of the node's other children, which were
            // appended later in the list.
            CGlobal.cServerProject.Insert(1, cFolderInput);
            return cNewLN;
        }

        /// <summary>
        /// In edition E2, a template whose Instance is 0 is refused with null when the parent
        /// already has a child of the same name. Otherwise the clone is attached, renumbered
        /// through SetInstanceID, and filled with the attributes of its CDC template that pass
        /// CheckCondition evaluated against the new object.
        /// </summary>
        private IBaseElement Add_DataObject(object oTarget, IBaseElement iParent)
        {
            CDataObject cNewDO = (oTarget as CDataObject).Clone() as CDataObject;
            if ((CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2) && (cNewDO.Instance == 0))
            {
                if (CGlobal.cServerProject.Exists(x => x.IDParent == iParent.ID && x.Name == cNewDO.Name))
                {
                    return null;
                }
            }
            // The clone would otherwise still point at the template's tree node.
            cNewDO.ReferenceNode = null;
            cNewDO.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            CGlobal.cServerProject.AddElementLast(iParent.ID, cNewDO);
            this.SetInstanceID(cNewDO);
            foreach (CDataAttribute attribute in cNewDO.CDCRef.DataAttributes)
            {
                if (CGlobal.CheckCondition(attribute.Option, cNewDO, CGlobal.cServerProject))
                {
                    this.NodeAdd(attribute, cNewDO);
                }
            }
            return cNewDO;
        }

        private IBaseElement Add_DataAttribute(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            bool flag = true;
            // Attributes taken from a tree whose parent node is itself an attribute are refused:
            // flag becomes false and the method returns null.
            if (((CDataAttribute) oTarget).ReferenceNode != null && ((CDataAttribute) oTarget).ReferenceNode.Parent != null)
            {
                flag = ((CDataAttribute) oTarget).ReferenceNode.Parent.Tag.GetType() != typeof(CDataAttribute);
            }
            CDataAttribute cNewDA = (oTarget as CDataAttribute).Clone() as CDataAttribute;
            // The handler is attached before the checks, so even a refused clone carries it.
            cNewDA.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
            // An attribute is refused when iParent already has a child with the same name. The
            // GC_2 branch below relies on this check to end its mutual recursion.
            if (!CGlobal.cServerProject.Exists(x => x.IDParent == iParent.ID && x.Name == cNewDA.Name) && flag)
            {
                element = cNewDA;
                // The nearest data-object ancestor is used without a null check, so attributes
                // must sit somewhere below a data object.
                CDataObject parentByType = CGlobal.cServerProject.GetParentByType(iParent.ID, typeof(CDataObject)) as CDataObject;
                if (!string.IsNullOrEmpty(parentByType.EnumName) && cNewDA.ConditionalType)
                {
                    cNewDA.BasicType = parentByType.EnumName;
                }
                // Attributes nested in another attribute take over its ArrayIx. Inside an array
                // (ArrayIx other than -1) they also take its AttributeType. Below a non-CDC parent
                // they also take its trigger option, its access, and, when they have none, the
                // nearest inherited property template name.
                if (iParent is CDataAttribute)
                {
                    cNewDA.ArrayIx = (iParent as CDataAttribute).ArrayIx;
                    if (cNewDA.ArrayIx != -1)
                    {
                        cNewDA.AttributeType = (iParent as CDataAttribute).AttributeType;
                    }
                    if (!(iParent as CDataAttribute).IsCDC)
                    {
                        cNewDA.TriggerOption = (iParent as CDataAttribute).TriggerOption;
                        cNewDA.Access = (iParent as CDataAttribute).Access;
                        if (string.IsNullOrEmpty(cNewDA.PropertyTemplateName))
                        {
                            cNewDA.PropertyTemplateName = this.GetPropertyTemplateName(iParent);
                        }
                    }
                }
                cNewDA.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cNewDA.SetText_Server(CGlobal.cServerProject);
                // The attribute is attached before SetFBName and before any child is added,
                // because both look up its position in the project.
                CGlobal.cServerProject.AddElementLast(iParent.ID, cNewDA);
                cNewDA.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                // Only plain attributes and array elements get sub-attributes here; an Array
                // attribute gets its elements in the next branch instead.
                if ((cNewDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Standard) || (cNewDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx))
                {
                    foreach (CDataAttribute attribute3 in cNewDA.SubAttributesRef)
                    {
                        if (CGlobal.CheckCondition(attribute3.Option, cNewDA, CGlobal.cServerProject))
                        {
                            CDataAttribute iDAParent = (CDataAttribute) attribute3.Clone();
                            // A sub-attribute template without an FC inherits the new attribute's
                            // FC.
                            if (string.IsNullOrEmpty(attribute3.FC))
                            {
                                iDAParent.FC = cNewDA.FC;
                            }
                            this.NodeAdd(iDAParent, cNewDA);
                        }
                    }
                    // An attribute whose Option contains "GC_2" pulls in the other attributes of
                    // the data object's CDC that have the same Option and FC, adding them under
                    // the same parent.
                    if (cNewDA.Option != null && cNewDA.Option.Contains("GC_2") && C61850Model.GetDataAttributes(parentByType) != null)
                    {
                        foreach (CDataAttribute x in parentByType.CDCRef.DataAttributes)
                        {
                            if (x.Option == cNewDA.Option
                                && x.FC == cNewDA.FC
                                && x.Name != cNewDA.Name)
                            {
                                var newx = (CDataAttribute)x.Clone();
                                if (string.IsNullOrEmpty(x.FC))
                                {
                                    newx.FC = cNewDA.FC;
                                }
                                // Each partner goes through NodeAdd and so runs this same branch
                                // again. That call tries to add the partners already present,
                                // which the same-name check refuses with null, so the recursion
                                // ends. Example: adding A brings in B, and B's attempt to add A
                                // back is refused.
                                this.NodeAdd(newx, iParent);
                            }
                        }

                        // UpdateTree is raised directly here, so a handler must be subscribed.
                        this.UpdateTree(iParent);

                        /* return null to not update the tree
                         * for the node cNewDA */
                        element = null;
                    }
                    // Called for both branch types, but it only acts when the new attribute is an
                    // array element (AttributeType ArrayIx).
                    this.CheckArrayAttribute(cNewDA, iParent);

                }
                else if (
                    (cNewDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array) &&
                    !string.IsNullOrEmpty(cNewDA.InitValue))
                {
                    // InitValue gives the default element count. Convert.ToInt32 throws for text
                    // that isn't an integer.
                    int nCount = Convert.ToInt32(cNewDA.InitValue);
                    IBaseElement iDOParent = CGlobal.cServerProject.GetParentByType(cNewDA.ID, typeof(CDataObject));
                    List<CDataAttribute> AttrCount = CGlobal.cServerProject
                        .FindAll(x => x.IDParent == iDOParent.ID && x.GetType() == typeof(CDataAttribute))
                        .Cast<CDataAttribute>()
                        .ToList<CDataAttribute>();
                    // A count attribute lists, in its ArrayName, the arrays it sizes, separated by
                    // '|'. Example: a sibling with ArrayName "A|B" and Server_Attribute_ArrayCount
                    // "4" makes a new array named B get 4 elements whatever its InitValue says.
                    CDataAttribute countAttribute = AttrCount.Find(x => x.ArrayName.Split(new char[] { '|' }).Contains<string>(cNewDA.Name));
                    if (countAttribute != null)
                    {
                        nCount = Convert.ToInt32(countAttribute.GetPropertyValueByName("Server_Attribute_ArrayCount"));
                    }
                    // The tree isn't updated per element, because the caller shows the new
                    // attribute once it is returned.
                    this.AddArrayAttribute(cNewDA, nCount, false);
                }
                // An attribute that ended up with children keeps its real template in
                // PropertyTemplateNameSubnodes and shows "Prop_None" itself.
                // GetPropertyTemplateName and AddArrayAttribute read the template back from
                // PropertyTemplateNameSubnodes.
                if (CGlobal.cServerProject.HaveSubElements(cNewDA.ID))
                {
                    cNewDA.PropertyTemplateNameSubnodes = cNewDA.PropertyTemplateName;
                    cNewDA.PropertyTemplateName = "Prop_None";
                    cNewDA.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    cNewDA.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                }
            }
            return element;
        }

        /// <summary>
        /// The data-set limit counts all children of iParent. Unlike logical devices, data sets
        /// always get a suffix. Example: template "DS" with existing "DS01" and "DS03" gives
        /// "DS02". At the limit a message is shown and null is returned.
        /// </summary>
        private IBaseElement Add_DS(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            CDataSet cNewDS = (oTarget as CDataSet).Clone() as CDataSet;
            List<IBaseElement> testlist = CGlobal.cServerProject.FindAll(x => x.IDParent == iParent.ID);
            if (testlist.Count < CGlobal.C_SERVER_MAX_DATASETS)
            {
                int iIx = 1;
                while (testlist.Exists(x => x.Name == cNewDS.Name + iIx.ToString("D2")))
                {
                    iIx++;
                }
                cNewDS.Name += iIx.ToString("D2");
                cNewDS.Text = cNewDS.Name;
                cNewDS.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cNewDS.SetProperty("DataSetName", cNewDS.Name);
                CGlobal.cServerProject.AddElement(iParent.ID, cNewDS);
                element = cNewDS;
            }
            else
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_MaxDatasets").Replace("###1", CGlobal.C_SERVER_MAX_DATASETS.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return element;
        }

        /// <summary>
        /// Only data objects and attributes can become entries. Arrays are refused with a message
        /// from DSEntry_ArrayCheck, and a full data set is refused with a message. A target already
        /// referenced by an entry of this data set returns null silently.
        /// </summary>
        private IBaseElement Add_DSEntry(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            if (oTarget.GetType() == typeof(CDataObject) || oTarget.GetType() == typeof(CDataAttribute))
            {
                if (!this.DSEntry_ArrayCheck(oTarget))
                {
                    List<CDataSetEntry> list = CGlobal.cServerProject.FindAll(x => x.IDParent == iParent.ID && x.GetType() == typeof(CDataSetEntry)).Cast<CDataSetEntry>().ToList<CDataSetEntry>();
                    if (list.Count < CGlobal.C_SERVER_MAX_DS_ENTRIES)
                    {
                        // Duplicates are found by object identity of ReferenceElement, so only an
                        // entry pointing at the very same element object blocks the add.
                        if (!list.Exists(x => object.ReferenceEquals(x.ReferenceElement, oTarget as IBaseElement)))
                        {
                            CDataSetEntry cDSE = new CDataSetEntry();
                            // The entry takes its names from the target, with the FC-sorted
                            // project passed alongside.
                            cDSE.SetNew((IBaseElement) oTarget, CGlobal.cServerProjectFCSort);
                            cDSE.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
                            CGlobal.cServerProject.AddElement(iParent.ID, cDSE);
                            element = cDSE;
                        }
                    }
                    else
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_MaxDSEntries").Replace("###1", CGlobal.C_SERVER_MAX_DS_ENTRIES.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Returns true if the target or any descendant is an array or an array element, that is,
        /// an AttributeType other than Standard or an ArrayIx other than -1. Children are taken
        /// from cServerProjectFCSort. Once flag is true, the || short-circuits further recursion,
        /// so the message appears at most once per call.
        /// </summary>
        private bool DSEntry_ArrayCheck(object oTarget)
        {
            bool flag = false;
            if (oTarget.GetType() == typeof(CDataAttribute))
            {
                CDataAttribute attribute = oTarget as CDataAttribute;
                if (attribute.AttributeType != CGlobal.ENUM_ATTRIBUTE_TYPE.Standard || attribute.ArrayIx != -1)
                {
                    MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_ArrayToDataSet"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    flag = true;
                }
            }
            List<IBaseElement> childNodes = CGlobal.cServerProjectFCSort.GetChildNodes(((IBaseElement) oTarget).ID);
            if (!flag)
            {
                foreach (IBaseElement element in childNodes)
                {
                    flag = flag || this.DSEntry_ArrayCheck(element);
                }
            }
            return flag;
        }

        /// <summary>
        /// Refused with a message when the current target system is ENUM_TARGET_872. The GCB limit
        /// counts all children of iParent. Names get the first free two-digit suffix from 01, and
        /// GooseID is built from the logical device and logical node names. Example: device "LD0"
        /// and node "LLN0" give "LD0/LLN0.GCB".
        /// </summary>
        private IBaseElement Add_GOOSE(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            if (CGlobal.eCurrentTarget != CGlobal.ENUM_TARGET_SYSTEM.ENUM_TARGET_872)
            {
                IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(iParent.ID, typeof(CLogicalDevice));
                IBaseElement iLNParent = CGlobal.cServerProject.GetParentByType(iParent.ID, typeof(CLogicalNode));
                CGoose cNewGCB = (oTarget as CGoose).Clone() as CGoose;
                List<IBaseElement> list = CGlobal.cServerProject.FindAll(x => x.IDParent == iParent.ID);
                if (list.Count < CGlobal.C_SERVER_MAX_GCB)
                {
                    int iIx = 1;
                    while (list.Exists(x => x.Name == cNewGCB.Name + iIx.ToString("D2")))
                    {
                        iIx++;
                    }
                    cNewGCB.Name += iIx.ToString("D2");
                    cNewGCB.Text = cNewGCB.Name;
                    cNewGCB.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    cNewGCB.SetProperty("GooseName", cNewGCB.Name);
                    cNewGCB.SetProperty("GooseID", parentByType.Name + "/" + iLNParent.Name + ".GCB");
                    CGlobal.cServerProject.AddElement(iParent.ID, cNewGCB);
                    element = cNewGCB;
                }
                else
                {
                    MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_MaxGCB").Replace("###1", CGlobal.C_SERVER_MAX_GCB.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_872GOOSE"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return element;
        }

        /// <summary>
        /// Unlike the other limits, the RCB limit counts every CReport anywhere below iParent. Name
        /// and ReportID are numbered independently, each taking the first free suffix. Example:
        /// template "RP" with reports RP01 (ReportID RCB01) and RP02 (ReportID RCB03) gives name
        /// RP03 and ReportID RCB02.
        /// </summary>
        private IBaseElement Add_Report(object oTarget, IBaseElement iParent)
        {
            IBaseElement element = null;
            CReport cNewRCB = (oTarget as CReport).Clone() as CReport;
            List<CReport> list = CGlobal.cServerProject.GetElementsByTypeT<CReport>(typeof(CReport), iParent);
            if (list.Count < CGlobal.C_SERVER_MAX_RCB)
            {
                int iIx = 1;
                while (list.Exists(x => x.Name == cNewRCB.Name + iIx.ToString("D2")))
                {
                    iIx++;
                }
                cNewRCB.Name += iIx.ToString("D2");
                cNewRCB.Text = cNewRCB.Name;
                cNewRCB.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                cNewRCB.SetProperty("ReportName", cNewRCB.Name);
                iIx = 1;
                while (list.Exists(x => x.GetPropertyValueByName("ReportID") == "RCB" + iIx.ToString("D2")))
                {
                    iIx++;
                }
                cNewRCB.SetProperty("ReportID", "RCB" + iIx.ToString("D2"));
                CGlobal.cServerProject.AddElement(iParent.ID, cNewRCB);
                // Called only once the report is in the project, which it receives as an argument.
                cNewRCB.SetClientConnection(CGlobal.cServerProject);
                element = cNewRCB;
            }
            else
            {
                MessageBox.Show(CLanguageModel.GetText("sMsg_Check_Server_MaxRCB").Replace("###1", CGlobal.C_SERVER_MAX_RCB.ToString()), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return element;
        }

        /// <summary>
        /// Capacity is one more than the root element's ServerClientConnCount, where the root is
        /// the element with IDParent Guid.Empty. Example: "4" allows 5 children of iParent.
        /// Convert.ToInt32 turns a null string into 0, giving capacity 1. A project without a root
        /// element throws on the FirstOrDefault result. When the parent is full, null is returned
        /// without a message.
        /// </summary>
        private IBaseElement Add_ClientLN(object oTarget, IBaseElement iParent)
        {
            CClientLN newElement = null;

            var ServerClientConnCount =
                CGlobal.cServerProject
                    .FirstOrDefault(x => x.IDParent == Guid.Empty)
                    .GetPropertyValueByName("ServerClientConnCount");
            int Count = 1 + Convert.ToInt32(ServerClientConnCount);

            if (CGlobal.cServerProject.GetChildNodes(iParent.ID).Count < Count)
            {
                newElement = (oTarget as CClientLN).Clone() as CClientLN;
                newElement.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                CGlobal.cServerProject.AddElement(iParent.ID, newElement);
            }
            return newElement;
        }

        /// <summary>
        /// Has no limit and no renaming; the clone is attached as it is.
        /// </summary>
        private IBaseElement Add_IEDNameGoose(object oTarget, IBaseElement iParent)
        {
            CIEDNameGoose newElement = (oTarget as CIEDNameGoose).Clone() as CIEDNameGoose;
            newElement.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            CGlobal.cServerProject.AddElement(iParent.ID, newElement);
            return newElement;
        }

        private IBaseElement Add_Input(object oTarget, IBaseElement iParent)
        {
            CExtRef newElement = (oTarget as CExtRef).Clone() as CExtRef;
            // The clone is detached from the template's tree node and gets the change handler, so
            // its AddRef property works like the ones on loaded external references.
            newElement.ReferenceNode = null;
            newElement.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
            newElement.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
            CGlobal.cServerProject.AddElement(iParent.ID, newElement);
            return newElement;
        }

        /// <summary>
        /// For a non-LLN0 logical node, others is the set of same-named nodes under the same
        /// parent, excluding the node itself. The number starts at max(1, number of others) and
        /// counts up past any taken instance. Examples: with no others it gets 1; with others "1"
        /// and "2" it starts at 2 and gets 3; with others "2" and "3" it gets 4, so a gap below the
        /// count is not reused.
        /// </summary>
        private void SetInstanceID(IBaseElement iElement)
        {
            if (iElement.GetType() == typeof(CLogicalNode))
            {
                if (!(iElement as CLogicalNode).IsLLN0)
                {
                    List<CLogicalNode> list = CGlobal.cServerProject.GetElementsByType(iElement.GetType()).Cast<CLogicalNode>().ToList<CLogicalNode>();
                    list.RemoveAll(x => x.Name != iElement.Name || object.ReferenceEquals(x, iElement) || x.IDParent != iElement.IDParent);
                    int iId = Math.Max(1, list.Count);
                    while (list.Exists(x => x.Name == iElement.Name && x.GetPropertyValueByName("LogicalNodeInstance") == iId.ToString()))
                    {
                        iId++;
                    }
                    (iElement as CLogicalNode).SetProperty("LogicalNodeInstance", iId.ToString());
                    (iElement as CLogicalNode).Instance = iId.ToString();
                    // Function-block names of attributes below the node are refreshed after its
                    // instance changes.
                    if (this.UpdateNode != null)
                    {
                        this.UpdateNode(iElement);
                    }
                    this.UpdateDAFBName(iElement);
                }
            }
            else if (iElement.GetType() == typeof(CDataObject))
            {
                // sLastName holds each object's GetName() from before renumbering, so
                // DSReference_Update can find entries still using the old name.
                string sLastName = string.Empty;
                // In edition E1, a lone data object of its name gets Instance 0 and a label equal
                // to its bare Name. Two or more are numbered 1, 2, … in list order. Example: after
                // removing one of two same-named objects, the remaining one drops back to Instance
                // 0.
                if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E1)
                {
                    int index = 1;
                    List<CDataObject> list = CGlobal.cServerProject.FindAll(w => w.GetType() == typeof(CDataObject) && w.IDParent == iElement.IDParent && w.Name == iElement.Name).Cast<CDataObject>().ToList<CDataObject>();
                    if (list.Count == 1)
                    {
                        sLastName = list[0].GetName();
                        list[0].Instance = 0;
                        list[0].Text = list[0].Name;
                        list[0].SetText_Server(CGlobal.cServerProject);
                        if (this.UpdateNode != null)
                        {
                            this.UpdateNode(list[0]);
                        }
                        this.UpdateDAFBName(list[0]);
                        this.DSReference_Update(list[0], sLastName);
                    }
                    else
                    {
                        foreach (CDataObject _item in list)
                        {
                            sLastName = _item.GetName();
                            _item.Instance = index++;
                            _item.SetText_Server(CGlobal.cServerProject);
                            if (this.UpdateNode != null)
                            {
                                this.UpdateNode(_item);
                            }
                            this.UpdateDAFBName(_item);
                            this.DSReference_Update(_item, sLastName);
                        }
                    }
                }
                else if (CGlobal.eServerEdition == CGlobal.ENUM_61850_STANDARD.E2)
                {
                    CDataObject cDO = iElement as CDataObject;
                    if (cDO.Instance != 0)
                    {
                        int num3 = 1;
                        List<CDataObject> list3 = CGlobal.cServerProject.FindAll(w => w.GetType() == typeof(CDataObject) && w.IDParent == iElement.IDParent && w.Name == iElement.Name).Cast<CDataObject>().ToList<CDataObject>();
                        foreach (CDataObject _item in list3)
                        {
                            sLastName = _item.GetName();
                            _item.Instance = num3++;
                            _item.SetText_Server(CGlobal.cServerProject);
                            if (this.UpdateNode != null)
                            {
                                this.UpdateNode(_item);
                            }
                            this.UpdateDAFBName(_item);
                            this.DSReference_Update(_item, sLastName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the function-block name of every attribute below iElement, which
        /// SetInstanceID calls after a node or object was renumbered.
        /// </summary>
        private void UpdateDAFBName(IBaseElement iElement)
        {
            List<CDataAttribute> elementsByTypeT = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>(typeof(CDataAttribute), iElement);
            foreach (CDataAttribute attribute in elementsByTypeT)
            {
                attribute.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
            }
        }

        /// <summary>
        /// Walks up through attribute ancestors. At each level PropertyTemplateNameSubnodes is
        /// tried before PropertyTemplateName, because an attribute with children shows "Prop_None"
        /// and keeps its real template in PropertyTemplateNameSubnodes. The walk returns "" at the
        /// first ancestor that isn't an attribute.
        /// </summary>
        private string GetPropertyTemplateName(IBaseElement iParent)
        {
            if (iParent is CDataAttribute)
            {
                if (!string.IsNullOrEmpty((iParent as CDataAttribute).PropertyTemplateNameSubnodes))
                {
                    return (iParent as CDataAttribute).PropertyTemplateNameSubnodes;
                }
                if (!string.IsNullOrEmpty((iParent as CDataAttribute).PropertyTemplateName))
                {
                    return (iParent as CDataAttribute).PropertyTemplateName;
                }
                IBaseElement parent = CGlobal.cServerProject.GetParent(iParent.IDParent);
                return this.GetPropertyTemplateName(parent);
            }
            return "";
        }

        /// <summary>
        /// Dispatches on the property name and ignores properties without an owner. The two help
        /// properties open modal dialogs. Server_Attribute_ArrayCount resizes arrays,
        /// Server_ObjectVariable relabels an attribute, and AddRef links an attribute or an
        /// external reference to a subscriber entry.
        /// </summary>
        private void PropertyChangedEvent(object sender, EventArgs e, CProperty cRaiseProperty)
        {
            if (cRaiseProperty.iOwner != null)
            {
                if (cRaiseProperty.Name == "Server_SignalPreprocessBool_Help")
                {
                    FormHelp_DISignal signal = new FormHelp_DISignal();
                    signal.ShowDialog();
                }
                else if (cRaiseProperty.Name == "Server_SignalPreprocessHysteresis_Help")
                {
                    FormHelp_Hysterese hysterese = new FormHelp_Hysterese();
                    hysterese.ShowDialog();
                }
                else if (cRaiseProperty.Name == "Server_Attribute_ArrayCount")
                {
                    // The owner's ArrayName lists the sibling arrays it sizes. Example: ArrayName
                    // "A|B" with the new value 3 resizes the siblings named A and B to 3 elements
                    // each, updating the tree after each element added.
                    string[] strArray = (cRaiseProperty.iOwner as CDataAttribute).ArrayName.Split(new char[] { '|' });
                    List<CDataAttribute> list = new List<CDataAttribute>();
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string sItem = strArray[i];
                        list.AddRange(CGlobal.cServerProject.FindAll(x => x.IDParent == cRaiseProperty.iOwner.IDParent && x.Name == sItem).Cast<CDataAttribute>().ToList<CDataAttribute>());
                    }
                    foreach (CDataAttribute attribute in list)
                    {
                        this.AddArrayAttribute(attribute, Convert.ToInt32(cRaiseProperty.Value.Value), true);
                    }
                }
                else if (cRaiseProperty.Name == "Server_ObjectVariable")
                {
                    if (cRaiseProperty.iOwner is CDataAttribute)
                    {
                        this.Attribute_VariableChaned(cRaiseProperty.iOwner as CDataAttribute);
                    }
                }
                else if (cRaiseProperty.Name == "AddRef")
                {
                    // Nothing can be linked while the subscriber project is empty; that case falls
                    // through to the message at the end.
                    if (CGlobal.cSubscriberProject.Count > 0 && (cRaiseProperty.iOwner is CDataAttribute))
                    {
                        CLogicalNode cLNParent = CGlobal.cServerProject.GetParentByType(cRaiseProperty.iOwner.ID, typeof(CLogicalNode)) as CLogicalNode;
                        // Each logical node's Inputs folder receives the external references of
                        // the attributes below that node.
                        CFolderInput cFolderInput = CGlobal.cServerProject.Find(x => x is CFolderInput && x.IDParent == cLNParent.ID) as CFolderInput;
                        // The attribute's path, joined with ".", is compared with the intAddr of
                        // the existing external references, so each attribute gets at most one
                        // external reference in that folder.
                        string sRefName = CGlobal.cServerProject.Get61850Path(cRaiseProperty.iOwner.ID, ".");
                        if (!CGlobal.cServerProject.GetElementsByTypeT<CExtRef>(typeof(CExtRef), cFolderInput).Exists(x => x.GetPropertyValueByName("intAddr") == sRefName))
                        {
                            FormAddExtRef ref2 = new FormAddExtRef((cRaiseProperty.iOwner as CDataAttribute).BasicType);
                            if (ref2.ShowDialog() == DialogResult.OK)
                            {
                                // The reference is created from the chosen subscriber entry, but
                                // it is only attached, and the tree only refreshed, when the
                                // logical node has an Inputs folder.
                                CExtRef DE = new CExtRef(CGlobal.ENUM_61850_TARGET.Server, ref2.SubscriberEntry, cRaiseProperty.iOwner, CGlobal.cServerProject);
                                DE.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
                                if (cFolderInput != null)
                                {
                                    // Variable names are reconciled before the reference is added,
                                    // so it is created with matching names.
                                    this.ExtRef_GenerateVarnames(cRaiseProperty.iOwner, ref2.SubscriberEntry);
                                    CGlobal.cServerProject.AddElement(cFolderInput.ID, DE);
                                    this.UpdateTree(cFolderInput);
                                    this.UpdateNode(cRaiseProperty.iOwner);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(CLanguageModel.GetText("sMsg_AddExtRefSubscriber_ObjectAlreadyExits"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    else if (CGlobal.cSubscriberProject.Count > 0 && (cRaiseProperty.iOwner is CExtRef))
                    {
                        // An existing external reference is rebound to another subscriber entry in
                        // place. This dialog is opened without a basic type.
                        FormAddExtRef AETR = new FormAddExtRef();
                        if (AETR.ShowDialog() == DialogResult.OK)
                        {
                            CExtRef cExtRef = cRaiseProperty.iOwner as CExtRef;
                            cExtRef.FromSubscriber(AETR.SubscriberEntry);
                            this.UpdateNode(cExtRef);
                        }
                    }
                    else
                    {
                        MessageBox.Show(CLanguageModel.GetText("sMsg_AddExtRefSubscriber"), CLanguageModel.GetText("sMsg_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Makes cParent have iArrayCount elements, where each child of cParent counts as one
        /// element. Growing creates the elements with indexes from the current count up to
        /// iArrayCount - 1. Example: 2 elements and a count of 4 add ArrayIx 2 and 3. Otherwise the
        /// children whose ArrayIx is at or above the count are deleted; for example, 4 elements and
        /// a count of 2 remove 2 and 3.
        /// </summary>
        private void AddArrayAttribute(CDataAttribute cParent, int iArrayCount, bool xTreeUpdate)
        {
            int iChildCount = CGlobal.cServerProject.Count(x => x.IDParent == cParent.ID);
            if ((iChildCount == 0) || (iArrayCount > iChildCount))
            {
                for (int i = Math.Max(0, iChildCount); i < iArrayCount; i++)
                {
                    CDataAttribute attribute = cParent.Clone() as CDataAttribute;
                    // Elements take the template name the array parent keeps in
                    // PropertyTemplateNameSubnodes, because the parent itself shows "Prop_None"
                    // once it has children.
                    attribute.PropertyTemplateName = attribute.PropertyTemplateNameSubnodes;
                    attribute.PropertyChangedEvent += new CBaseClass.SenderHandler(this.PropertyChangedEvent);
                    attribute.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                    attribute.ArrayIx = i;
                    attribute.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                    attribute.SetText_Server(CGlobal.cServerProject);
                    CGlobal.cServerProject.AddElement(cParent.ID, attribute);
                    attribute.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                    // The whole subtree of the outermost array is searched, so a new element also
                    // receives any sub-attribute that an earlier element already has, even if
                    // CheckCondition would now fail for it.
                    IBaseElement iParent = this.GetParentArray(attribute);
                    List<IBaseElement> allChildNodes = CGlobal.cServerProject.GetAllChildNodes(iParent.ID);
                    foreach (CDataAttribute current in attribute.SubAttributesRef)
                    {
                        if (!CGlobal.CheckCondition(current.Option, attribute, CGlobal.cServerProject) && !allChildNodes.Exists(x => x.Name == current.Name))
                        {
                            continue;
                        }
                        CDataAttribute attribute2 = (CDataAttribute) current.Clone();
                        attribute2.ArrayIx = i;
                        attribute2.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                        if (string.IsNullOrEmpty(current.FC))
                        {
                            attribute2.FC = attribute.FC;
                        }
                        this.NodeAdd(attribute2, attribute);
                    }
                    // An element that received sub-attributes gets the same template swap as in
                    // Add_DataAttribute.
                    if (CGlobal.cServerProject.HaveSubElements(attribute.ID))
                    {
                        attribute.PropertyTemplateNameSubnodes = attribute.PropertyTemplateName;
                        attribute.PropertyTemplateName = "Prop_None";
                        attribute.GetMyProperties(CGlobal.ENUM_61850_TARGET.Server);
                        attribute.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                    }
                    // Add_DataAttribute passes false here, because it shows the finished attribute
                    // itself.
                    if (this.UpdateTree != null)
                    {
                        if (xTreeUpdate)
                        {
                            this.UpdateTree(cParent);
                        }
                    }
                }
            }
            else
            {
                // A count equal to the current number of elements deletes nothing but still
                // redraws. A count of 0 deletes every element.
                List<CDataAttribute> list = CGlobal.cServerProject
                    .FindAll(x => x.IDParent == cParent.ID)
                    .Cast<CDataAttribute>()
                    .ToList<CDataAttribute>();
                foreach (CDataAttribute attribute4 in list)
                {
                    if (attribute4.ArrayIx >= iArrayCount)
                    {
                        CGlobal.cServerProject.DeleteConfElement(attribute4.ID, true);
                    }
                }
                if (this.UpdateTree != null)
                {
                    this.UpdateTree(cParent);
                }
            }
        }

        /// <summary>
        /// When an attribute is added inside one array element, the same attribute is copied into
        /// every other element. Example: elements [0], [1] and [2] each hold a structure S, and
        /// adding X under S in [0] also adds X under S in [1] and [2]. Nodes that already have a
        /// child with that name, including the one just extended, are skipped.
        /// </summary>
        private void CheckArrayAttribute(CDataAttribute cDA, IBaseElement iParent)
        {
            if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
            {
                IBaseElement iEle = this.GetParentArray(cDA);
                List<IBaseElement> list = CGlobal.cServerProject.GetAllChildNodes(iEle.ID);
                list.RemoveAll(x => x.Name != iParent.Name);
                foreach (IBaseElement element2 in list)
                {
                    List<IBaseElement> list2 = CGlobal.cServerProject.GetChildNodes(element2.ID);
                    if (!list2.Exists(x => x.Name == cDA.Name))
                    {
                        CDataAttribute attribute = (CDataAttribute) cDA.Clone();
                        attribute.ArrayIx = (element2 as CDataAttribute).ArrayIx;
                        attribute.SetText_Server(CGlobal.cServerProject);
                        // Copies are attached directly rather than through NodeAdd. They get one
                        // level of sub-attributes and no change handler.
                        CGlobal.cServerProject.AddElementLast(element2.ID, attribute);
                        attribute.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                        foreach (CDataAttribute attribute2 in attribute.SubAttributesRef)
                        {
                            if (CGlobal.CheckCondition(attribute2.Option, attribute, CGlobal.cServerProject))
                            {
                                CDataAttribute attribute3 = (CDataAttribute) attribute2.Clone();
                                attribute3.ArrayIx = attribute.ArrayIx;
                                attribute3.SetText_Server(CGlobal.cServerProject);
                                attribute3.AttributeType = CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx;
                                if (string.IsNullOrEmpty(attribute2.FC))
                                {
                                    attribute3.FC = attribute.FC;
                                }
                                CGlobal.cServerProject.AddElementLast(attribute.ID, attribute3);
                                attribute3.SetFBName(CGlobal.cServerProject, CGlobal.ENUM_61850_TARGET.Server);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the attribute is deleted. It collects every node below the outermost array
        /// whose Name equals that of the element GetParent returns for cDA.ID. Each collected node
        /// that has no child named like cDA is deleted and then passed to SetInstanceID, provided
        /// cDA's Option passes CanDeleteObject.
        /// </summary>
        private void CheckArrayAttributeToDelete(CDataAttribute cDA)
        {
            IBaseElement parent = CGlobal.cServerProject.GetParent(cDA.ID);
            if (cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
            {
                IBaseElement iEle = this.GetParentArray(cDA);
                List<IBaseElement> list = CGlobal.cServerProject.GetAllChildNodes(iEle.ID);
                list.RemoveAll(x => x.Name != parent.Name);
                foreach (IBaseElement element2 in list)
                {
                    List<IBaseElement> list2 = CGlobal.cServerProject.GetChildNodes(element2.ID);
                    if (!list2.Exists(x => x.Name == cDA.Name))
                    {
                        if (CGlobal.CanDeleteObject(cDA.Option))
                        {
                            CGlobal.cServerProject.DeleteConfElement(element2.ID, true);
                            this.SetInstanceID(element2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the GC_2 branch of Add_DataAttribute. Children of the element looked up from
        /// cDA's IDParent that share cDA's Option and FC, have another name and pass
        /// CanDeleteObject are deleted. That element must have a tree node, whose Nodes collection
        /// is edited directly.
        /// </summary>
        private void CheckAttributeToDelete_GC_2(CDataAttribute cDA)
        {
            if (cDA.Option != null && cDA.Option.Contains("GC_2"))
            {
                var do_parent = CGlobal.cServerProject.GetParent(cDA.IDParent);

                foreach (CDataAttribute child_da in CGlobal.cServerProject.GetChildNodes(do_parent.ID))
                {
                    if (child_da.Option == cDA.Option &&
                        child_da.FC == cDA.FC &&
                        child_da.Name != cDA.Name &&
                        CGlobal.CanDeleteObject(child_da.Option))
                    {
                        /* workbench model update. */
                        CGlobal.cServerProject.DeleteConfElement(child_da.ID, true);

                        /* gui model update. */
                        do_parent.ReferenceNode.Nodes.Remove(child_da.ReferenceNode);
                    }
                }
            }
        }

        /// <summary>
        /// Walks up through ancestors of type ArrayIx and returns the first one that isn't, which
        /// is the array attribute itself. Example: for X under S under A[0] under A, both S and
        /// A[0] are ArrayIx, so the result is A. The cast throws if that ancestor isn't a
        /// CDataAttribute, so callers pass only array elements.
        /// </summary>
        private CDataAttribute GetParentArray(CDataAttribute cDA)
        {
            IBaseElement parent = CGlobal.cServerProject.GetParent(cDA.IDParent);
            if (parent is CDataAttribute)
            {
                IBaseElement element2 = null;
                if ((parent as CDataAttribute).AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                {
                    element2 = this.GetParentArray(parent as CDataAttribute);
                }
                if (element2 != null)
                {
                    parent = element2;
                }
            }
            return (CDataAttribute) parent;
        }

        /// <summary>
        /// Renames the data-set entries in the enclosing logical device that still name this object
        /// by its old name. The match also requires the logical node's class, prefix and instance,
        /// with null counted as "". Each matching entry gets the object's current GetName(), its
        /// text is rebuilt, and its tree node is relabelled if one is shown.
        /// </summary>
        private void DSReference_Update(CDataObject cDO, string sLastName)
        {
            IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(cDO.ID, typeof(CLogicalDevice));
            CLogicalNode cLogicalNode = CGlobal.cServerProject.GetParentByType(cDO.ID, typeof(CLogicalNode)) as CLogicalNode;
            List<CDataSetEntry> list = CGlobal.cServerProject.GetElementsByTypeT<CDataSetEntry>(typeof(CDataSetEntry), parentByType);
            list.RemoveAll(x => !((x.DOName == sLastName) &&
                                  (x.LogicalNodeClass == cLogicalNode.Name) &&
                                  ((x.LogicalNodePrefix ?? "") == (cLogicalNode.Prefix ?? "")) &&
                                  ((x.LogicalNodeInstance ?? "") == (cLogicalNode.Instance ?? ""))));
            foreach (CDataSetEntry entry in list)
            {
                entry.DOName = cDO.GetName();
                entry.SetName();
                if (entry.ReferenceNode != null)
                {
                    entry.ReferenceNode.Text = entry.Text;
                }
            }
        }

        /// <summary>
        /// Makes the attribute's Server_ObjectVariable and the subscriber entry's Varname equal,
        /// then relabels the attribute. When both are set and differ, the user chooses which one
        /// wins. When only one is set, the other copies it. When both are empty, a name is derived
        /// from the entry's ReferenceName: for example "LD0/LLN0.Mod" becomes "LD0_LLN0_Mod".
        /// </summary>
        private void ExtRef_GenerateVarnames(IBaseElement iDA, CSubscriberEntry cSubsEntry)
        {
            CProperty propertyByName = iDA.GetPropertyByName("Server_ObjectVariable");
            if (propertyByName != null)
            {
                if (!string.IsNullOrEmpty(cSubsEntry.Varname) && !string.IsNullOrEmpty(propertyByName.Value.Value))
                {
                    // If the user answers No, the subscriber entry takes the attribute's name.
                    if ((cSubsEntry.Varname != propertyByName.Value.Value) && (MessageBox.Show(CLanguageModel.GetText("sMsg_AddExtRefSubscriber_VarNotEqual"), CLanguageModel.GetText("sMsg_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                    {
                        propertyByName.Value.Value = cSubsEntry.Varname;
                    }
                    else
                    {
                        cSubsEntry.Varname = propertyByName.Value.Value;
                    }
                }
                else if (string.IsNullOrEmpty(cSubsEntry.Varname) && !string.IsNullOrEmpty(propertyByName.Value.Value))
                {
                    cSubsEntry.Varname = propertyByName.Value.Value;
                }
                else if (!string.IsNullOrEmpty(cSubsEntry.Varname) && string.IsNullOrEmpty(propertyByName.Value.Value))
                {
                    propertyByName.Value.Value = cSubsEntry.Varname;
                }
                else
                {
                    cSubsEntry.Varname = cSubsEntry.ReferenceName.Replace(".", "_").Replace("/", "_");
                    propertyByName.Value.Value = cSubsEntry.Varname;
                }
                // After every branch the attribute's value is overwritten with the entry's
                // Varname, so both always end up equal.
                propertyByName.Value.Value = cSubsEntry.Varname;
                if (iDA is CDataAttribute)
                {
                    this.Attribute_VariableChaned(iDA as CDataAttribute);
                }
            }
        }

        /// <summary>
        /// Rebuilds the label of the attribute and of each node from it up to its data object
        /// through SetText_Server, and copies each label to the tree node where one is shown. A
        /// data-object ancestor is required.
        /// </summary>
        private void Attribute_VariableChaned(CDataAttribute cDA)
        {
            cDA.SetText_Server(CGlobal.cServerProject);
            if (cDA.ReferenceNode != null)
            {
                cDA.ReferenceNode.Text = cDA.Text;
            }
            IBaseElement parentByType = CGlobal.cServerProject.GetParentByType(cDA.ID, typeof(CDataObject));
            foreach (IBaseElement element2 in CGlobal.cServerProject.GetParentNodes(cDA.ID, parentByType.ID))
            {
                if (element2 is CDataAttribute)
                {
                    (element2 as CDataAttribute).SetText_Server(CGlobal.cServerProject);
                }
                else if (element2 is CDataObject)
                {
                    (element2 as CDataObject).SetText_Server(CGlobal.cServerProject);
                }
                if (element2.ReferenceNode != null)
                {
                    element2.ReferenceNode.Text = element2.Text;
                }
            }
        }

        /// <summary>
        /// Handlers receive the element whose node or subtree the view should refresh.
        /// </summary>
        public delegate void UpdateTreeEventHandler(IBaseElement iElement);
    }
}
