/*
 * Rebuilds an IEC 61850 project model so that, under each logical node, data objects and their
 * attributes are grouped by functional constraint (FC), and resolves dataset entries against such
 * models. SortConfigurationByFC walks the source server's devices and nodes. GetDataObject and
 * GetSubDataAttribute gather attributes into a temporary list of CSortedList_FC groups, each
 * holding CSortedList_DA trees, and SetAttribute clones those trees into the target project. The
 * dataset lookups find the device by instance name and the node by prefix, class and instance
 * text, then walk child elements by dot-separated names through GetObject.
 */
using _61850ConfiguratorV3;
using _61850ConfiguratorV3.IEC61850.Class;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace _61850ConfiguratorV3.Engine
{
    /// <summary>
    /// Holds no state of its own; every method works only on the projects and lists passed in, and
    /// the grouping lists live for one call.
    /// </summary>
    class CModelSort
    {
        /// <summary>
        /// Sort the datatable to a functional constraint treeviewnode.
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="cSourceProject"></param>
        /// <returns></returns>
        public void SortConfigurationByFC(IEC61850.C61850Project cTargetProject, IEC61850.C61850Project cSourceProject)
        {
            // The target is emptied first and then rebuilt as device, node, FC element, cloned
            // data object and cloned attributes, so a data object whose attributes carry several
            // FCs appears once under each of those FC elements.
            cTargetProject.Clear();

            CServer cServer = cSourceProject.GetServer();
            Guid guidNewLD;
            List<CLogicalNode> ListOfLN;
            Guid guidNewLN;
            List<CSortedList_FC> lSortedLN;
            List<CDataObject> ListOfObjects;
            Predicate<IBaseElement> predicate;
            Guid NewDataObject;
            
            foreach (CLogicalDevice cLD in cSourceProject.GetChildNodes(cServer))
            {
                // Each logical device is cloned and added with an empty parent id, so devices sit
                // at the root of the target with no server element above them; GetChildNodes and
                // GetElement search the root level when the first root element is not a CServer.
                guidNewLD = cTargetProject.AddElement(Guid.Empty, (IBaseElement)cLD.Clone());

                predicate = (x =>
                {
                    return x.IDParent == cLD.ID;
                });

                // The Cast assumes every element whose parent is this device is a CLogicalNode;
                // any other type makes Cast throw InvalidCastException while the list is built.
                ListOfLN = cSourceProject.FindAll(predicate).Cast<CLogicalNode>().ToList<CLogicalNode>();
                foreach (CLogicalNode cLogicalNode in ListOfLN)
                {
                    guidNewLN = cTargetProject.AddElement(guidNewLD, (IBaseElement)cLogicalNode.Clone());

                    // A fresh group list per logical node keeps the FC groups of different nodes
                    // apart; groups are appended in the order in which their FC is first met.
                    lSortedLN = new List<CSortedList_FC>();
                    // GetType() == typeof(CDataObject) is an exact-type test, so subclasses of
                    // CDataObject are not collected here.
                    ListOfObjects = cSourceProject.Cast<IBaseElement>().Where(x =>
                    {
                        if (x.IDParent == cLogicalNode.ID && x.GetType() == typeof(CDataObject))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }).Cast<CDataObject>().ToList<CDataObject>();

                    foreach (CDataObject cDataObject in ListOfObjects)
                    {
                        // Example: a data object Pos with attributes stVal (FC ST), q (FC ST) and
                        // ctlModel (FC CF) leaves two groups: ST holding a Pos entry with stVal
                        // and q, and CF holding a Pos entry with ctlModel.
                        GetDataObject(cDataObject, lSortedLN, cSourceProject);
                    }

                    foreach (CSortedList_FC fc_list in lSortedLN)
                    {
                        // The group's CFunctionConstraint is cloned into the target and becomes
                        // the parent under which each data-object entry of the group is cloned.
                        NewDataObject = cTargetProject.AddElement(guidNewLN, (IBaseElement)fc_list.FC.Clone());
                        foreach (CSortedList_DA da_list in fc_list.ListOfObjects)
                        {
                            // Top-level entries of an FC group wrap the data object itself, so
                            // SetAttribute first clones the data object and then its sorted
                            // attributes beneath it.
                            SetAttribute(da_list, NewDataObject, cTargetProject);
                        }
                    }
                }
                //This step is searching for all dataset entries with the ld as an parent and replace the reference element by the ld item that is
                //        listet in the sorted model
                foreach (CDataSetEntry cDSEntry in cSourceProject.GetElementsByTypeOfObject(typeof(CDataSetEntry), cLD))
                {
                    // Runs after all nodes of this device are in the target; each dataset entry
                    // found for the device in the source gets its reference element recomputed
                    // through GetDSObject against the project held in
                    // CGlobal.cServerProjectFCSort.
                    cDSEntry.ReferenceElement = cDSEntry.GetDSObject(CGlobal.cServerProjectFCSort);
                }
                // Every data object below the new device in the target, including each per-FC
                // clone, gets SetText_Server called with the target project.
                foreach (CDataObject iDataObject in cTargetProject.GetElementsByTypeOfObject(typeof(CDataObject), cTargetProject.GetElementById(guidNewLD)))
                {
                    iDataObject.SetText_Server(cTargetProject);
                }
            }
        }

        /// <summary>
        /// go recursive through all elements and add including attributes to FC - Folders with source element reference.
        /// every Folder contains a sublist of all dataobjects which include this FC
        /// every dataobject level get a sublist of dataattributes that is already sorted by FC.
        /// </summary>
        /// <param name="iParent"></param>
        /// <param name="SortedList"></param>
        /// <param name="cSourceProject"></param>
        private void GetDataObject(IBaseElement iParent, List<CSortedList_FC> SortedList, IEC61850.C61850Project cSourceProject)
        {
            // Collects only direct children of exact type CDataAttribute, then routes each by its
            // FC. An attribute with an FC becomes a child of the data object's entry in that FC's
            // group, and its whole subtree is copied by GetDataAttribute whatever FCs the
            // descendants carry. An attribute without an FC goes to GetSubDataAttribute, which
            // groups its children by their own FCs instead.
            List<CDataAttribute> ListOfAttributes = cSourceProject.Cast<IBaseElement>().Where(x =>  { return x.IDParent == iParent.ID && x.GetType() == typeof(CDataAttribute); }).Cast<CDataAttribute>().ToList<CDataAttribute>();
            
            foreach (CDataAttribute cNode in ListOfAttributes)
            {
                CSortedList_FC fc_list;
                if (String.IsNullOrEmpty(cNode.FC))
                {
                    GetSubDataAttribute(cNode, iParent, SortedList, cSourceProject);
                }
                else
                {
                    List<CSortedList_FC> lNode = SortedList;
                    Predicate<CSortedList_FC> predicate = null;
                    if (predicate == null)
                    {
                        predicate = (CSortedList_FC x) =>
                        {
                            return x.FC.Name == cNode.FC;
                        };
                    }
                    // Groups are matched by the FC element's Name, so the list holds one group per
                    // distinct FC string.
                    fc_list = lNode.Find(predicate);

                    if (fc_list == null)
                    {
                        // First attribute seen with this FC: the group, the data-object entry for
                        // iParent and the attribute's entry are created together, so the last
                        // entry of ListOfAttributes is the one just added.
                        fc_list = new CSortedList_FC(new CFunctionConstraint(cNode.FC));

                        // create a new sortedlist with the new FC
                        CSortedList_DA sDA = new CSortedList_DA(iParent);

                        // add new DA to current FC and
                        fc_list.ListOfObjects.Add(sDA);

                        //add FC object to sortedlist
                        SortedList.Add(fc_list);

                        // now search all childs of da
                        sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));

                        GetDataAttribute(sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1], cNode, cSourceProject);
                    }
                    else
                    {
                        List<CSortedList_DA> lDA = fc_list.ListOfObjects;

                        Predicate<CSortedList_DA> predicate1 = null;
                        if (predicate1 == null)
                        {
                            // Data-object entries are matched by reference to iParent, not by
                            // name, so two distinct elements with equal names get separate
                            // entries.
                            predicate1 = (CSortedList_DA x) => (object)x.DataAttribute == (object)iParent;
                        }
                        CSortedList_DA sDA = lDA.Find(predicate1);
                        if (sDA == null)
                        {
                            sDA = new CSortedList_DA(iParent);

                            sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));
                            //add FC object to FC-List
                            fc_list.ListOfObjects.Add(sDA);
                        }
                        else
                        {
                            sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));
                        }

                        // Whichever branch ran, the last entry of sDA.ListOfAttributes is the one
                        // for cNode, and its subtree is filled in here.
                        GetDataAttribute(sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1], cNode, cSourceProject);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the full attribute subtree below iParent into cDA depth first, keeping source
        /// order; no FC check is made at this level. Recursion ends at attributes that have no
        /// CDataAttribute children.
        /// </summary>
        private void GetDataAttribute(CSortedList_DA cDA, IBaseElement iParent, IEC61850.C61850Project cSourceProject)
        {
            List<CDataAttribute> ListOfAttributes = cSourceProject.Cast<IBaseElement>().Where(x =>
                { return x.IDParent == iParent.ID && x.GetType() == typeof(CDataAttribute); }
            ).Cast<CDataAttribute>().ToList<CDataAttribute>();

            foreach (CDataAttribute cDataAttribute in ListOfAttributes)
            {
                cDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cDataAttribute));

                GetDataAttribute(cDA.ListOfAttributes[cDA.ListOfAttributes.Count - 1], cDataAttribute, cSourceProject);
            }
        }

        /// <summary>
        /// Handles an attribute cNode without an FC of its own: each child is grouped by the
        /// child's FC and placed under an entry for cNode, which sits under the data-object entry
        /// for iParent. Only this one level is split by FC; below each child the subtree is copied
        /// whole. Example: cNode with children a (FC ST) and b (FC CF) yields ST: iParent &gt;
        /// cNode &gt; a and CF: iParent &gt; cNode &gt; b.
        /// </summary>
        private void GetSubDataAttribute(IBaseElement cNode, IBaseElement iParent, List<CSortedList_FC> SortedList, IEC61850.C61850Project cSourceProject)
        {
            CSortedList_FC fc_list;
            CSortedList_DA sDA;
            CSortedList_DA sDA1;

            List<CDataAttribute> ListOfSubAttributes = cSourceProject.Cast<IBaseElement>().Where(x => 
            { return x.IDParent == cNode.ID && x.GetType() == typeof(CDataAttribute); }
            ).Cast<CDataAttribute>().ToList<CDataAttribute>();

            foreach (CDataAttribute cSubNode in ListOfSubAttributes)
            {
                List<CSortedList_FC> fClists = SortedList;
                Predicate<CSortedList_FC> predicate = null;
                if (predicate == null)
                {
                    predicate = (CSortedList_FC x) => x.FC.Name == cSubNode.FC;
                }
                fc_list = fClists.Find(predicate);

                if (fc_list == null)
                {
                    fc_list = new CSortedList_FC(new CFunctionConstraint(cSubNode.FC));

                    sDA = new CSortedList_DA(iParent);

                    sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));
                    //add FC object to FC-List
                    fc_list.ListOfObjects.Add(sDA);

                    //add FC object to FC-List
                    SortedList.Add(fc_list);

                    sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1].ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cSubNode));

                    // The group and both entries were created just above, so index 0 at both
                    // levels is the entry for cSubNode.
                    GetDataAttribute(sDA.ListOfAttributes[0].ListOfAttributes[0], cSubNode, cSourceProject);
                }
                else
                {
                    List<CSortedList_DA> lDA = fc_list.ListOfObjects;

                    Predicate<CSortedList_DA> predicate1 = null;
                    if (predicate1 == null)
                    {
                        predicate1 = (CSortedList_DA x) => (object)x.DataAttribute == (object)iParent;
                    }
                    sDA = lDA.Find(predicate1);
                    if (sDA == null)
                    {
                        sDA = new CSortedList_DA(iParent);

                        sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));
                        //add FC object to FC-List
                        fc_list.ListOfObjects.Add(sDA);

                        sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1].ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cSubNode));

                        // The data-object entry is new here as well, so index 0 at both levels
                        // again names the cSubNode entry.
                        GetDataAttribute(sDA.ListOfAttributes[0].ListOfAttributes[0], cSubNode, cSourceProject);
                    }
                    else
                    {
                        List<CSortedList_DA> fand = sDA.ListOfAttributes;
                        Predicate<CSortedList_DA> predicate4 = null;
                        if (predicate4 == null)
                        {
                            // When the data-object entry already exists, the cNode entry is looked
                            // up by reference so sibling children with the same FC share one cNode
                            // entry instead of repeating it.
                            predicate4 = (CSortedList_DA x) => (object)x.DataAttribute == (object)cNode;
                        }
                        sDA1 = fand.Find(predicate4);
                        if (sDA1 != null)
                        {
                            sDA1.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cSubNode));
                            GetDataAttribute(sDA1.ListOfAttributes[sDA1.ListOfAttributes.Count - 1], cSubNode, cSourceProject);
                        }
                        else
                        {
                            sDA.ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cNode));
                            sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1].ListOfAttributes.Add(new CSortedList_DA((IBaseElement)cSubNode));

                            // The cNode entry was just appended, so it is the last entry and its
                            // only child, at index 0, is cSubNode.
                            GetDataAttribute(sDA.ListOfAttributes[sDA.ListOfAttributes.Count - 1].ListOfAttributes[0], cSubNode, cSourceProject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clones each entry's element into the target under guidParent, then recurses with the new
        /// id, so the target mirrors the entry tree depth first in list order. The element must
        /// implement ICloneable, or the cast throws InvalidCastException.
        /// </summary>
        private void SetAttribute(CSortedList_DA cDA, Guid guidParent, IEC61850.C61850Project cTargetProject)
        {
            Guid guidNew = cTargetProject.AddElement(guidParent, (IBaseElement)((ICloneable)cDA.DataAttribute).Clone());
            foreach (CSortedList_DA cList_DA in cDA.ListOfAttributes)
            {
                SetAttribute(cList_DA, guidNew, cTargetProject);
            }
        }

        /// <summary>
        /// Builds a WinForms tree node for the element, with Tag pointing back to the element and
        /// ReferenceNode on the element pointing to the node, so each can be reached from the
        /// other. The same image index is set for both states, so the icon does not change on
        /// selection.
        /// </summary>
        private TreeNode SetTreeNode(IBaseElement iElem)
        {
            TreeNode t = new TreeNode();

            t.Text = iElem.Text;
            t.Tag = iElem;
            t.ImageIndex = iElem.ImageIndex;
            t.SelectedImageIndex = iElem.ImageIndex;

            iElem.ReferenceNode = t;
            return t;
        }

        public bool HaveSubElements(IEC61850.C61850Project cTargetProject, CDataSetEntry cDSEntry)
        {
            // Runs the full GetChildNodes resolution and reports whether it found anything; an
            // unresolved device, node, FC or name also gives false.
            return !(this.GetChildNodes(cTargetProject, cDSEntry).Count == 0);
        }
        /// <summary>
        /// Go through all child objects and look for a functional constraint that fit to the selected one.
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="iParent"></param>
        /// <param name="sFC"></param>
        /// <returns></returns>
        public bool HaveSubElements(IEC61850.C61850Project cTargetProject, IBaseElement iParent, string sFC)
        {
            // Only attribute parents are searched; any other element, such as a data object, gives
            // false. Children without an FC are searched recursively, and the first child whose FC
            // equals sFC ends the search with true. Example: A has child B without FC, B has child
            // C with FC CF; asking for CF recurses into B and returns true, asking for ST returns
            // false.
            if (iParent is CDataAttribute)
            {
                foreach (CDataAttribute cChild in cTargetProject.GetChildNodes(iParent))
                {
                    if (string.IsNullOrEmpty(cChild.FC))
                    {
                        if (!HaveSubElements(cTargetProject, (IBaseElement)cChild, sFC))
                        {
                            continue;
                        }
                        return true;
                    }
                    else if (cChild.FC == sFC)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Get All Child of this element by seraching for DO and DA name in the FC List.
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="cDSEntry"></param>
        /// <returns></returns>
        public List<IBaseElement> GetChildNodes(IEC61850.C61850Project cTargetProject, CDataSetEntry cDSEntry)
        {
            List<IBaseElement> listOfSubElements = new List<IBaseElement>();
            List<CDataObject> listOfObjects;
            List<CSortedList_FC> FClist;
            CSortedList_FC cFC;
            CSortedList_DA cDO;
            IBaseElement iReference;

            Guid guidParent = Guid.Empty;
            // The first element with an empty parent id is taken as root; when it is a CServer,
            // devices are looked for under it, otherwise guidParent stays empty and devices are
            // looked for at root level, as in a project built by SortConfigurationByFC.
            iReference = cTargetProject.Find(x => { return x.IDParent == Guid.Empty; });
            if (iReference.GetType() == typeof(CServer))
            {
                guidParent = iReference.ID;
            }
            IBaseElement iDevice = cTargetProject.Find(x => { return x.IDParent == guidParent && x.Name == cDSEntry.LogicalDeviceInstance; });
            if (iDevice == null)
            {
                return listOfSubElements;
            }

            Predicate<IBaseElement> predicate = null;
            if (predicate == null)
            {
                predicate = (x =>
                {
                    // Logical nodes are matched on Text against prefix, class and instance joined;
                    // for example an empty prefix, class XCBR and instance 1 give XCBR1.
                    return x.IDParent == iDevice.ID && x.Text == cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance;
                });
            }
            IBaseElement iLogicalNode = cTargetProject.Find(predicate);
            if (iLogicalNode == null)
            {
                return listOfSubElements;
            }

            Func<IBaseElement, bool> func = x =>
            {
                if (x.IDParent == iLogicalNode.ID && x.GetType() == typeof(CDataObject))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            };
            listOfObjects = cTargetProject.Cast<IBaseElement>().Where(func).Cast<CDataObject>().ToList<CDataObject>();

            FClist = new List<CSortedList_FC>();
            foreach (CDataObject cDataObject in listOfObjects)
            {
                // The FC grouping is rebuilt from the given project on each call and then used
                // only to pick the entry's FC group and data object.
                GetDataObject(cDataObject, FClist, cTargetProject);
            }

            //searching for functional constraint
            List<CSortedList_FC> fCLists = FClist;
            Predicate<CSortedList_FC> cSortedListFC = null;
            if (cSortedListFC == null)
            {
                cSortedListFC = (CSortedList_FC x) => {
                    return x.FC.Name == cDSEntry.FC;
                };
            }
            cFC = fCLists.Find(cSortedListFC);
            if (cFC != null)
            {
                //search for DO name
                cDO = this.GetDO(cFC.ListOfObjects, cDSEntry.DOName);
                if (cDO != null)
                {
                    // Without a DAName the result is the data object's first-level attributes that
                    // GetDataObject placed in the entry's FC group.
                    foreach (CSortedList_DA da in cDO.ListOfAttributes)
                    {
                        listOfSubElements.Add(da.DataAttribute);
                    }
                }
                if (!String.IsNullOrEmpty(cDSEntry.DAName))
                {
                    //search for DA name
                    Predicate<IBaseElement> predicate1 = null;

                    // Trace for DAName origin.orCat: origin must be among the listed attributes;
                    // it is taken, dropped from the path, the list is cleared, GetObject walks to
                    // orCat below origin, and the children of orCat become the result. For DAName
                    // origin alone the children of origin are returned. If the first segment is
                    // not listed or a later one is not found, the result is empty.
                    List<String> cAttrList = cDSEntry.DAName.Split('.').ToList<String>();

                    bool flag = listOfSubElements.Exists(delegate (IBaseElement x) {
                        return x.Name == cAttrList.FirstOrDefault<String>();
                    });
                    //go trough subelement list and search for attribute
                    if (flag)
                    {
                        predicate1 = x => { return x.Name == cAttrList.FirstOrDefault<String>(); };
                        
                        iReference = listOfSubElements.Find(predicate1);
                        cAttrList.Remove(cAttrList.FirstOrDefault<String>());
                        listOfSubElements.Clear();

                        if (cAttrList.Count > 0)
                        {
                            iReference = GetObject(cTargetProject, cAttrList, iReference);
                        }
                        if (iReference != null)
                        {
                            listOfSubElements.AddRange(cTargetProject.GetChildNodes(iReference.ID));
                        }
                    }
                    else
                    {
                        listOfSubElements.Clear();
                    }
                }
            }

            return listOfSubElements;
        }

        /// <summary>
        /// Go recursive through all element and get all related attribute elements regarding to functional constraint.
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="iParent"></param>
        /// <param name="sFC"></param>
        /// <returns></returns>
        public List<IBaseElement> GetChildNodes(IEC61850.C61850Project cTargetProject, IBaseElement iParent, string sFC)
        {
            // Returns only direct children of an attribute parent: those whose FC equals sFC, plus
            // FC-less children that HaveSubElements finds to hold sFC somewhere below.
            // Grandchildren are not added themselves, and non-attribute parents give an empty
            // list.
            List<IBaseElement> listOfSubElements = new List<IBaseElement>();
            if (iParent is CDataAttribute)
            {
                foreach (CDataAttribute cChild in cTargetProject.GetChildNodes(iParent))
                {
                    if (string.IsNullOrEmpty(cChild.FC))
                    {
                        if (this.HaveSubElements(cTargetProject, (IBaseElement)cChild, sFC))
                        {
                            listOfSubElements.Add((IBaseElement)cChild);
                        }
                    }
                    else if (cChild.FC == sFC)
                    {
                        listOfSubElements.Add((IBaseElement)cChild);
                    }
                }
            }
            return listOfSubElements;
        }

        /// <summary>
        /// Get the IBaseelement focused by the given dataset entry element.
        /// The DataAttribute selected via DataObject and DataAttribute name, the functional constraint is ignored here.
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="cDSEntry"></param>
        /// <returns></returns>
        public IBaseElement GetElement(IEC61850.C61850Project cTargetProject, CDataSetEntry cDSEntry)
        {
            Guid guidParent = Guid.Empty;
            IBaseElement iObject;
            IBaseElement iReturn;

            iObject = cTargetProject.Find(x => {
                return x.IDParent == Guid.Empty;
                });
            if (iObject.GetType() == typeof(CServer))
            {
                guidParent = iObject.ID;
            }
            IBaseElement iDevice = cTargetProject.Find(x => {
                return x.IDParent == guidParent && x.Name == cDSEntry.LogicalDeviceInstance;
            });
            if (iDevice == null)
            {
                return null;
            }

            Predicate<IBaseElement> predicate = null;
            if (predicate == null)
            {
                predicate = (x => { return x.IDParent == iDevice.ID && x.Text == cDSEntry.LogicalNodePrefix + cDSEntry.LogicalNodeClass + cDSEntry.LogicalNodeInstance; });
            }
            IBaseElement iLogicalNode = cTargetProject.Find(predicate);
            if (iLogicalNode == null)
            {
                return null;
            }

            // DOName is split at dots and walked from the logical node, so nested names resolve
            // level by level; a missing data object returns null, and an empty DAName returns the
            // data object itself.
            iObject = this.GetObject(cTargetProject, cDSEntry.DOName.Split('.').ToList<String>(), iLogicalNode);
            if (iObject == null || string.IsNullOrEmpty(cDSEntry.DAName))
            {
                return iObject;
            }

            // If the DAName path cannot be resolved, the data object found above is returned
            // instead; for example DOName Pos with DAName stVal returns stVal, while an unknown
            // attribute name returns Pos.
            iReturn = this.GetObject(cTargetProject, cDSEntry.DAName.Split('.').ToList<String>(), iObject);
            if (iReturn != null)
            {
                iObject = iReturn;
            }

            return iObject;
        }
        /// <summary>
        /// returns an element regarding the dataset configuration (recursive function).
        /// </summary>
        /// <param name="cTargetProject"></param>
        /// <param name="ListOfAttr"></param>
        /// <param name="iParent"></param>
        /// <returns></returns>
        private IBaseElement GetObject(IEC61850.C61850Project cTargetProject, List<String> ListOfAttr, IBaseElement iParent)
        {
            string sObjectName = string.Empty;
            IBaseElement iReturn = null;
            // Matches the head of ListOfAttr against the names of iParent's children, using
            // GetName() for data objects and Name otherwise; the first match wins. The head is
            // removed whether or not it matched, so the caller's list is consumed. The rest of the
            // path is followed only after a match, so any unmatched segment yields null. Example:
            // path [Pos, stVal] from a node finds Pos, drops it, then finds stVal below Pos.
            List<IBaseElement> childNodes = cTargetProject.GetChildNodes(iParent.ID);
            foreach (IBaseElement iElements in childNodes)
            {
                sObjectName = iElements.Name;
                if (iElements is CDataObject)
                {
                    sObjectName = ((CDataObject)iElements).GetName();
                }
                if (sObjectName == ListOfAttr.FirstOrDefault<String>())
                {
                    iReturn = iElements;
                    break;
                }
            }
            ListOfAttr.Remove(ListOfAttr.FirstOrDefault<String>());
            if (ListOfAttr.Count > 0 && iReturn != null)
            {
                iReturn = this.GetObject(cTargetProject, ListOfAttr, iReturn);
            }
            return iReturn;
        }

        /// <summary>
        /// Returns the first group entry whose element is a CDataObject with GetName() equal to
        /// sDOName, or null; entries wrapping other element types are skipped.
        /// </summary>
        private CSortedList_DA GetDO(List<CSortedList_DA> ListOfObjects, String sDOName)
        {
            foreach (CSortedList_DA cList in ListOfObjects)
            {
                if (cList.DataAttribute as CDataObject != null && ((CDataObject)cList.DataAttribute).GetName() == sDOName)
                {
                    return cList;
                }
            }
            return null;
        }
    }
}
