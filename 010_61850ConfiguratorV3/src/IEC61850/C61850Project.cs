using System;
using System.Collections.Generic;
using System.Linq;
using _61850ConfiguratorV3.IEC61850.Class.Basic;
using _61850ConfiguratorV3.IEC61850.Class;

namespace _61850ConfiguratorV3.IEC61850
{
    /// <summary>
    /// All types of nodes are stored in a list
    /// This nodes are represented in the <seealso cref=  cIEC61850Tree />
    /// </summary>
    class C61850Project : List<IBaseElement>
    {
        /// <summary>
        /// Returns the root node
        /// </summary>
        /// <returns></returns>
        public CServer GetServer()
        {
            // The root is the first CServer with an empty parent ID; other root-level nodes are
            // skipped, and null is returned if there is none.
            return this.FirstOrDefault(x => x.IDParent == Guid.Empty && x is CServer) as CServer;
        }

        /// <summary>
        /// Adds a <seealso cref= IBaseElement /> to the project node list
        /// </summary>
        /// <param name="IDParent"></param>
        /// <param name="iElement"></param>
        /// <returns></returns>
        public Guid AddElement(Guid IDParent, IBaseElement iElement)
        {
            // IDParent is set even when no parent with that ID exists; the element then goes into
            // the flat list with no Parent link and is not in any Subnodes.
            iElement.IDParent = IDParent;
            this.Add(iElement);

            IBaseElement iParentEle = this.Find(x => x.ID == IDParent);

            if (iParentEle != null)
            {
                // Subnodes order follows the order of the calls, not the position in the flat
                // list.
                iParentEle.Subnodes.Add(iElement);
                iElement.Parent = iParentEle;
            }

            return iElement.ID;
        }

        /// <summary>
        /// Adds a <seealso cref= IBaseElement /> to the project node list
        /// </summary>
        /// <param name="itfParent"></param>
        /// <param name="itfElement"></param>
        /// <returns></returns>
        public Guid AddElement(IBaseElement itfParent, IBaseElement itfElement)
        {
            // Unlike the Guid overload, itfParent must not be null and is not checked against the
            // list.
            itfElement.IDParent = itfParent.ID;
            this.Add(itfElement);
            itfParent.Subnodes.Add(itfElement);
            itfElement.Parent = itfParent;
            return itfElement.ID;
        }

        /// <summary>
        /// Adds a <seealso cref= IBaseElement /> to the project node list
        /// </summary>
        /// <param name="IDParent"></param>
        /// <param name="iElement"></param>
        /// <returns></returns>
        public Guid AddElementLast(Guid IDParent, IBaseElement iElement)
        {
            // Set parent id
            iElement.IDParent = IDParent;
            // Initialize index
            int iInsertPosititon = -1;

            // Exact type checks are used, so subclasses of these three types and all other types
            // take no branch and are never inserted into the flat list; they are still linked to
            // the parent below.
            if (iElement.GetType() == typeof(CLogicalNode))
            {
                // Insert new node after the last node with the same name
                iInsertPosititon = this.FindLastIndex(x => x.IDParent == IDParent && x.Name == iElement.Name);
                // Insert after the last node with the same name
                if (iInsertPosititon != -1)
                {
                    this.Insert(iInsertPosititon + 1, iElement);
                }
                else
                {
                    // Alternative search last node of IDParent and store position + 1
                    iInsertPosititon = this.FindLastIndex(x => x.IDParent == IDParent);
                    // Insert after the last node of the parent
                    if (iInsertPosititon != -1)
                    {
                        this.Insert(iInsertPosititon + 1, iElement);
                    }
                    else
                    {
                        this.Add(iElement);
                    }
                }
                
            }
            else if (iElement.GetType() == typeof(CDataObject))
            {
                // Find all CDataObject with same parent
                List<CDataObject> ListOfDO = this.FindAll(x => x.IDParent == IDParent && x.GetType() == typeof(CDataObject)).Cast<CDataObject>().ToList();
                // If no DO is in the list then insert node after parent node. Below LLN0 add it at the end
                if (ListOfDO.Count == 0)
                {
                    // GetElementById returns null for an unknown parent, so a data object under a
                    // missing parent throws here.
                    if (GetElementById(IDParent).Name == "LLN0")
                    {
                        this.Add(iElement);
                    }
                    else
                    {
                        // An unknown parent gives FindIndex -1, so the element is inserted at
                        // index 0.
                        this.Insert(this.FindIndex(x => x.ID == IDParent) + 1, iElement);
                    }
                }
                else // If there are some
                {
                    // Iterate over all DO
                    foreach (CDataObject cDO in ListOfDO)
                    {
                        // If the current element has a lower or equal position then insert the new one after it
                        if (cDO.Position <= ((CDataObject)iElement).Position)
                        {
                            iInsertPosititon = this.FindIndex(x => x == cDO);
                        }
                    }
                    // Insert if a suitable position was found
                    if (iInsertPosititon != -1)
                    {
                        this.Insert(iInsertPosititon + 1, iElement);
                    }
                    else // Otherwise add it at the end
                    {
                        this.Add(iElement);
                    }
                }
            }
            else if (iElement.GetType() == typeof(CDataAttribute))
            {
                // Find all CDataAttribute with same parent
                List<CDataAttribute> ListOfDA = this.FindAll(x => x.IDParent == IDParent && x.GetType() == typeof(CDataAttribute)).Cast<CDataAttribute>().ToList();
                // If no DA is in the list then insert node after parent node
                if (ListOfDA.Count == 0)
                {
                    this.Insert(this.FindIndex(x => x.ID == IDParent) + 1, iElement);
                }
                else
                {
                    // The start index is one before the first sibling, so a data attribute with
                    // the lowest Position goes in front of all its siblings; if that first sibling
                    // is at index 0, this gives -1 and the element goes to the end instead.
                    iInsertPosititon = this.FindIndex(x => x == ListOfDA[0]) - 1;
                    foreach (CDataAttribute cDO in ListOfDA)
                    {
                        // If the current element has a lower or equal position then insert the new one after it
                        if (cDO.Position <= ((CDataAttribute)iElement).Position)
                            iInsertPosititon = this.FindIndex(x => x == cDO);
                    }
                    // Insert if a suitable position was found
                    if (iInsertPosititon != -1)
                    {
                        this.Insert(iInsertPosititon + 1, iElement);
                    }
                    else // Otherwise add it at the end
                    {
                        this.Add(iElement);
                    }
                }
            }

            // Parent linking is done after insertion for all types, including ones that were not
            // inserted.
            IBaseElement iParentEle = this.Find(x => x.ID == IDParent);
            if (iParentEle != null)
            {
                iParentEle.Subnodes.Add(iElement);
                iElement.Parent = iParentEle;
            }

            return iElement.ID;
        }

        /// <summary>
        /// Inserts a <seealso cref= IBaseElement /> to the project node list
        /// </summary>
        /// <param name="IDParent"></param>
        /// <param name="iElement"></param>
        /// <returns></returns>
        public Guid InsertElement(Guid IDParent, IBaseElement iElement, int iIndex)
        {
            iElement.IDParent = IDParent;
            // iIndex must lie within 0 to Count, or Insert throws ArgumentOutOfRangeException.
            this.Insert(iIndex, iElement);

            IBaseElement iParentEle = this.Find(x => x.ID == IDParent);

            if (iParentEle != null)
            {
                iParentEle.Subnodes.Add(iElement);
                iElement.Parent = iParentEle;
            }

            return iElement.ID;
        }

        /// <summary>
        /// Deletes a <seealso cref= IBaseElement /> from the project node list
        /// </summary>
        /// <param name="guidElement"></param>
        public void DeleteConfElement(Guid guidElement)
        {
            // Search the parent and remove the child from the collection
            IBaseElement iParentEle = GetParent(GetElementById(guidElement).IDParent);
            if (iParentEle != null)
            {
                iParentEle.Subnodes.RemoveAll(x => x.ID == guidElement);
            }
            // Remove element
            this.RemoveAll(x => x.ID == guidElement);
        }

        /// <summary>
        /// Deletes a <seealso cref= IBaseElement /> from the project node list
        /// </summary>
        /// <param name="guidElement"></param>
        public void DeleteConfElement(Guid guidElement, bool xAllSubElements)
        {
            // Search the parent and remove the child from the collection
            IBaseElement iParentEle = GetParent(GetElementById(guidElement).IDParent);
            if (iParentEle != null)
            {
                iParentEle.Subnodes.RemoveAll(x => x.ID == guidElement);
            }

            if (!xAllSubElements)
            {
                // Remove element
                this.RemoveAll(x => x.ID == guidElement);
            }
            else
            {
                // Get all childnodes and then remove them all
                List<IBaseElement> listOfNodes = GetAllChildNodes(guidElement);
                foreach (IBaseElement itfDelete in listOfNodes)
                {
                    // Remove deletes one reference-equal instance per descendant; the descendants'
                    // own Subnodes links are left as they are.
                    this.Remove(itfDelete);
                }

                // Remove element
                this.RemoveAll(x => x.ID == guidElement);
            }
        }

        /// <summary>
        /// Removes all subnodes of a node
        /// </summary>
        /// <param name="guidElement"></param>
        public void DeleteSubnodes(Guid guidElement)
        {
            // The node itself and its Subnodes list are left unchanged; only the flat list loses
            // the descendants.
            List<IBaseElement> listOfNodes = GetAllChildNodes(guidElement);
            foreach (IBaseElement itfDelete in listOfNodes)
            {
                this.Remove(itfDelete);
            }
        }

        /// <summary>
        /// Returns all childnodes of an ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public List<IBaseElement> GetAllChildNodes(Guid ID)
        {
            // Get childnodes
            var ListOfChilds = this.FindAll(x => x.IDParent == ID);
            // Create list for subnodes
            List<IBaseElement> ListOfSubnodes = new List<IBaseElement>();

            // Iterate over child ndoes
            foreach (IBaseElement Child in ListOfChilds)
            {
                // Get subnodes and add it to the list
                if (HaveSubElements(Child.ID))
                {
                    ListOfSubnodes.AddRange(GetAllChildNodes(Child.ID));
                }
            }

            // Add all subnodes to the return list
            ListOfChilds.AddRange(ListOfSubnodes);
            return ListOfChilds;
        }

        /// <summary>
        /// Returns all child nodes of a node specified by its ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public List<IBaseElement> GetChildNodes(Guid ID)
        {
            return this.FindAll(x => x.IDParent == ID);
        }

        /// <summary>
        /// Returns all child nodes of a node specified by its ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public List<IBaseElement> GetChildNodes(IBaseElement iElement)
        {
            // This returns the live Subnodes list, not a copy, so changes made by the caller
            // affect the tree.
            return iElement.Subnodes;
        }

        /// <summary>
        /// Returns all childnodes of an interface
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public List<IBaseElement> GetAllChildNodes(IBaseElement iElement)
        {
            List<IBaseElement> ListOfNodes = new List<IBaseElement>();
            ListOfNodes.AddRange(iElement.Subnodes);

            foreach (IBaseElement iSubElem in iElement.Subnodes)
            {
                if(iSubElem.Subnodes.Count > 0)
                ListOfNodes.AddRange(GetAllChildNodes(iSubElem));

            }

            return ListOfNodes;
        }

        /// <summary>
        /// Returns true if the node has subnodes
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool HaveSubElements(Guid ID)
        {
            return this.Exists(x => x.IDParent == ID);
        }

        /// <summary>
        /// This looks at Subnodes; the Guid overload looks at the flat list, and the two can
        /// disagree after deletes.
        /// </summary>
        public bool HaveSubElements(IBaseElement itfElement)
        {
            return itfElement.Subnodes.Count == 0 ? false : true;
        }

        /// <summary>
        /// Returns true if there is a parent checked inside the tree branch
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool ParentChecked(Guid ID)
        {
            // ID is the parent ID to test, not the child's ID; the walk goes up through IDParent
            // until it reaches a checked node, the server or a missing node.
            IBaseElement iParentEle = this.GetParent(ID);

            // Server can't be in the list of nodes to be extracted
            if (iParentEle != null)
            {
                // The server stops the walk and never counts as checked, so checking the server
                // alone never blocks RemoveUnchecked.
                if (iParentEle.GetType() == typeof(CServer))
                {
                    return false;
                }
                else if (iParentEle.Checked)
                {
                    return true;
                }
                else
                {
                    return ParentChecked(iParentEle.IDParent);
                }
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the element specified by its path
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sSeperator"></param>
        /// <returns></returns>
        public IBaseElement GetElementByPath_New(string sPath, char sSeperator)
        {
            // Get array of nodenames
            string[] Nodes = sPath.Split(new char[] { sSeperator });
            // Initialize return value
            IBaseElement itfElement = null;

            foreach (string sItem in Nodes)
            {
                // First node has empty guid
                if (itfElement == null)
                {
                    List<IBaseElement> list = this.FindAll(x => x.IDParent == Guid.Empty);
                    itfElement = list.Find(x => x.GetPropertyValueByName("ServerELREVIAName") == sItem);
                }
                else // Get all child nodes and search for the next specific element
                {
                    // This follows Subnodes, while GetElementByPath follows IDParent in the flat
                    // list; a segment that is not found makes the next segment restart at the
                    // root.
                    itfElement = itfElement.Subnodes.Find(x => x.Name == sItem);
                }
            }

            return itfElement;
        }

        public IBaseElement GetElementByPath(string sPath, char sSeperator)
        {
            // Get array of nodenames
            string[] Nodes = sPath.Split(new char[] { sSeperator });
            // Initialize return value
            IBaseElement itfElement = null;

            foreach (string sItem in Nodes)
            {
                // First node has empty guid
                if (itfElement == null)
                {
                    List<IBaseElement> list = this.FindAll(x => x.IDParent == Guid.Empty);
                    itfElement = list.Find(x => x.GetPropertyValueByName("ServerELREVIAName") == sItem);
                }
                else // Get all child nodes and search for the next specific element
                {
                    itfElement = this.Find(x => x.Name == sItem && x.IDParent == itfElement.ID);
                }
            }

            return itfElement;
        }

        /// <summary>
        /// This function can be used to address one element by different pathes
        /// </summary>
        /// <param name="PathList"></param>
        /// <param name="iParent"></param>
        /// <param name="sSeperator"></param>
        /// <returns></returns>
        public IBaseElement GetElementByPathAndParent(List<string> PathList, IBaseElement iParent, char sSeperator)
        {
            // Each path is resolved from iParent; the first path that resolves fully wins. An
            // empty list returns iParent itself.
            IBaseElement iElement = iParent;

            foreach (String sPath in PathList)
            {
                iElement = iParent;
                // Get array of nodenames
                string[] Nodes = sPath.Split(new char[] { sSeperator });

                foreach (string sItem in Nodes)
                {
                    // A missed segment ends this path with null, and the next alternative path is
                    // tried.
                    iElement = this.Find(x => x.Name == sItem && x.IDParent == iElement.ID);
                    if (iElement == null)
                    {
                        break;
                    }
                }

                if (iElement != null)
                {
                    break;
                }
            }


            return iElement;
        }

        /// <summary>
        /// Returns the element specified by its path
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sSeperator"></param>
        /// <returns></returns>
        public IBaseElement GetElementByPath(List<string> ListOfEntry, IBaseElement iServer)
        {
            IBaseElement iElement = null;
            foreach (string sItem in ListOfEntry)
            {
                if (iElement == null)
                {
                    iElement = iServer;
                }
                else
                {
                    iElement = this.Find(x => x.Name == sItem && x.IDParent == iElement.ID);
                }

                if (iElement == null)
                {
                    break;
                }
            }

            return iElement;
        }

        /// <summary>
        /// Returns an element by its <paramref name="guidIDofElement">ID</paramref>
        /// </summary>
        /// <param name="guidIDofElement"></param>
        /// <returns></returns>
        public IBaseElement GetElementById(Guid guidIDofElement)
        {
            return this.FirstOrDefault(x => x.ID == guidIDofElement);
        }

        /// <summary>
        /// Returns all elements that have the given type
        /// </summary>
        /// <param name="tType"></param>
        /// <returns></returns>
        public List<IBaseElement> GetElementsByType(Type tType)
        {
            List<IBaseElement> tElements = new List<IBaseElement>();
            foreach (IBaseElement iElement in this)
            {
                // An exact type or an interface the class implements directly counts as a match;
                // base classes do not. An interface listed more than once still adds the element
                // once, since GetInterfaces returns each interface only once.
                if (iElement.GetType() == tType)
                {
                    tElements.Add(iElement);
                }
                else
                {
                    Type[] list = iElement.GetType().GetInterfaces();
                    foreach (Type items in list)
                    {
                        if (items == tType)
                        {
                            tElements.Add(iElement);

                        }
                    }
                }
            }

            return tElements;
        }


        /// <summary>
        /// Returns all elements that have the given type
        /// </summary>
        /// <param name="tType"></param>
        /// <returns></returns>
        public List<T> GetElementsByTypeT<T>(Type tType) where T : IBaseElement
        {
            List<T> tElements = new List<T>();
            foreach (IBaseElement iElement in this)
            {

                if (iElement.GetType() == tType)
                {
                    // If tType does not fit T, this cast throws at run time.
                    tElements.Add((T)iElement);
                }
                else
                {
                    Type[] list = iElement.GetType().GetInterfaces();
                    foreach (Type items in list)
                    {
                        if (items == tType)
                        {
                            tElements.Add((T)iElement);

                        }
                    }
                }
            }

            return tElements;
        }

        public List<T> GetElementsByTypeT<T>(Type tType, IBaseElement iParent) where T : IBaseElement
        {
            List<T> tElements = new List<T>();
            // Check for existing type
            if (Exists(x => x.GetType() == tType))
            {
                // Get all sub nodes
                List<IBaseElement> tNodes = GetAllChildNodes(iParent.ID);
                foreach (IBaseElement iElement in tNodes)
                {

                    if (iElement.GetType() == tType)
                    {
                        tElements.Add((T)iElement);
                    }
                    else
                    {
                        Type[] list = iElement.GetType().GetInterfaces();
                        foreach (Type items in list)
                        {
                            if (items == tType)
                            {
                                tElements.Add((T)iElement);

                            }
                        }
                    }
                }
            }

            return tElements;
        }

        /// <summary>
        /// Returns all elements that have the given type
        /// </summary>
        /// <param name="tType"></param>
        /// <returns></returns>
        public List<IBaseElement> GetElementsByTypeOfObject(Type tType, IBaseElement iParent)
        {
            List<IBaseElement> tElementsOfType = new List<IBaseElement>();
            List<IBaseElement> tElementsInParent = new List<IBaseElement>();

            // First search all elements with the given type
            foreach (IBaseElement iElement in this)
            {
                if (iElement.GetType() == tType)
                {
                    tElementsOfType.Add(iElement);
                }
                else
                {
                    Type[] list = iElement.GetType().GetInterfaces();
                    foreach (Type items in list)
                    {
                        if (items == tType)
                        {
                            tElementsOfType.Add(iElement);

                        }
                    }
                }
            }

            // Iterate over all elements with the given type
            foreach (IBaseElement iElement in tElementsOfType)
            {
                // Get parent element with the given type
                if (GetParentByType(iElement.ID, iParent.GetType()) == iParent)
                {
                    tElementsInParent.Add(iElement);
                }
            }

            return tElementsInParent;
        }

        /// <summary>
        /// Returns the parent in the root direction by a given <paramref name="iElement">element</paramref> and <paramref name="tType">type</paramref>
        /// </summary>
        /// <param name="iElement"></param>
        /// <param name="tType"></param>
        /// <returns></returns>
        public IBaseElement GetParentByType(IBaseElement iElement, Type tType)
        {
            // This follows Parent references and never looks at the element itself; the Guid
            // overload follows IDParent and does return the element when it already has the type.
            if (iElement.Parent != null)
            {
                if (iElement.Parent.GetType() == tType)
                {
                    return iElement.Parent;
                }
                else
                {
                    return GetParentByType(iElement.Parent, tType);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the parent in the root direction by a given <paramref name="ID">element ID</paramref> and <paramref name="tType">type</paramref>
        /// </summary>
        /// <param name="iElement"></param>
        /// <param name="tType"></param>
        /// <returns></returns>
        public IBaseElement GetParentByType(Guid ID, Type tType)
        {
            IBaseElement iElement = this.FirstOrDefault(x => x.ID == ID);

            if (iElement != null)
            {
                if (iElement.GetType() == tType)
                {
                    return iElement;
                }
                else
                {
                    return GetParentByType(iElement.IDParent, tType);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the parent of an element
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        public IBaseElement GetParent(Guid ParentID)
        {
            return this.Find(x => x.ID == ParentID);
        }

        /// <summary>
        /// Returns the complete path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetPath(Guid ID, string sSeperator, bool xVarname, Type tParentType)
        {
            // The default replaces blanks with underscores.
            return GetPath(ID, sSeperator, xVarname, tParentType, true);
        }

        /// <summary>
        /// Returns the complete path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetPath(Guid ID, string sSeperator, bool xVarname, Type tParentType, bool xReplaceBlank)
        {
            string sPath = "";
            // Find element with the given id
            IBaseElement iElem = this.Find(x => x.ID == ID);
            // Path storing terminates at the type doscribed in tParentType
            if (iElem != null && iElem.GetType() != tParentType)
            {
                sPath = iElem.Name;
                if (xReplaceBlank)
                {
                    sPath = sPath.Replace(" ", "_");
                }
                // Replace numeric start character with an underscore
                if (CGlobal.IsNumeric(sPath[0]))
                {
                    sPath = "_" + sPath;
                }

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute) && xVarname == false)
                {
                    CDataAttribute tDA = iElem as CDataAttribute;
                    // Is the name the first varname or the first element for the variables
                    if (tDA.ArrayIx != -1)
                    {
                        // Without xVarname, array entries of data attributes add no segment of
                        // their own; with it, the index is appended, e.g. "Val" with index 2 gives
                        // "Val_2".
                        sPath = string.Empty;
                    }
                }
                else if(iElem.GetType() == typeof(CDataAttribute) && xVarname != false)
                {
                    CDataAttribute tDA = iElem as CDataAttribute;
                    // Is the name the first varname or the first element for the variables
                    if (tDA.ArrayIx != -1)
                    {
                        sPath = sPath + "_" + tDA.ArrayIx.ToString();
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    // Folder nodes add no segment, and the empty-segment check below also drops
                    // the separator, so "LD.Folder.DS" becomes "LD.DS".
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CServer))
                {
                    // The server segment is its ServerELREVIAName, which replaces the blank and
                    // digit handling above.
                    sPath = iElem.GetPropertyValueByName("ServerELREVIAName");
                }


                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sParent = GetPath(iParent.ID, sSeperator, xVarname, tParentType, xReplaceBlank);
                    if (!string.IsNullOrEmpty(sPath))
                    {
                        if (sPath[0].ToString() == sSeperator)
                        {
                            // Clearing the separator is local to this call; an ancestor starts
                            // again with the separator passed in.
                            sSeperator = string.Empty; //No separator needed when the name already starts with one
                        }
                    }
                    sPath = sParent + (string.IsNullOrEmpty(sParent) | string.IsNullOrEmpty(sPath) ? "" : sSeperator) + sPath;
                }
            }

            return sPath;
        }        

        /// <summary>
        /// Returns the complete path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetFBPath(Guid ID, Guid ParentID)
        {
            string sPath = "";
            string sSeperator = ".";
            bool skipSeperator = false;
            // Find element with the given id
            IBaseElement iElem = this.Find(x => x.ID == ID);

            // ParentID is exclusive: the walk stops there, and at the root if ParentID is never
            // reached.
            if (iElem != null && iElem.ID != ParentID)
            {
                // Names are fitted to ELREVIA identifiers: blanks become underscores, keywords go
                // through CheckELREVIAKeyWords, and a leading digit gets an underscore, e.g.
                // "1Phs" gives "_1Phs".
                sPath = CGlobal.CheckELREVIAKeyWords(iElem.Name.Replace(" ", "_"));
                // Replace numeric start character with an underscore
                if (CGlobal.IsNumeric(sPath[0]))
                {
                    sPath = "_" + sPath;
                }

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute tDA = iElem as CDataAttribute;

                    // Check if the DA is an arry element
                    if (tDA.ArrayIx != -1 && tDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        // An array index joins with no dot, e.g. parent "Arr" and index 3 give
                        // "Arr[3]".
                        skipSeperator = true;
                        // Check if the parent is an array too
                        if (ParentIsAnArray(ParentID) && HaveSubElements(iElem.ID))
                        {
                            sPath = sPath + "[" + tDA.ArrayIx.ToString() + "]";
                        }
                        else if (ParentIsAnArray(ParentID) && !HaveSubElements(iElem.ID))
                        {
                            // A leaf index under an array at ParentID repeats that array's name,
                            // since ParentID itself is left out of the path.
                            sPath = this.GetElementById(ParentID).Name + "[" + tDA.ArrayIx.ToString() + "]";
                        }
                        else
                        {
                            sPath = "[" + tDA.ArrayIx.ToString() + "]";
                        }
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CServer))
                {
                    sPath = iElem.GetPropertyValueByName("ServerELREVIAName");
                }

                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sParent = GetFBPath(iParent.ID, ParentID);
                    sPath = sParent + (string.IsNullOrEmpty(sParent) || string.IsNullOrEmpty(sPath) || skipSeperator ? string.Empty : sSeperator) + sPath;
                }
            }

            return sPath;
        }

        /// <summary>
        /// Returns the complete path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetFBPathWithInstanceNum(Guid ID, Guid ParentID)
        {
            string sPath = "";
            string sSeperator = ".";
            bool skipSeperator = false;
            // Find element with the given id
            IBaseElement iElem = this.Find(x => x.ID == ID);

            if (iElem != null && iElem.ID != ParentID)
            {
                sPath = CGlobal.CheckELREVIAKeyWords(iElem.Name.Replace(" ", "_"));
                // Replace numeric start character with an underscore
                if (CGlobal.IsNumeric(sPath[0]))
                {
                    sPath = "_" + sPath;
                }

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute tDA = iElem as CDataAttribute;

                    // Check if the DA is an arry element
                    if (tDA.ArrayIx != -1 && tDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        skipSeperator = true;
                        // Check if the parent is an array too
                        if (ParentIsAnArray(ParentID) && HaveSubElements(iElem.ID))
                        {
                            sPath = sPath + "[" + tDA.ArrayIx.ToString() + "]";
                        }
                        else if (ParentIsAnArray(ParentID) && !HaveSubElements(iElem.ID))
                        {
                            sPath = this.GetElementById(ParentID).Name + "[" + tDA.ArrayIx.ToString() + "]";
                        }
                        else
                        {
                            sPath = "[" + tDA.ArrayIx.ToString() + "]";
                        }
                    }
                }
                else if (iElem.GetType() == typeof(CLogicalNode))
                {
                    // Logical nodes carry prefix and instance, e.g. prefix "Q1", name "XCBR",
                    // instance "1" give "Q1XCBR1".
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodePrefix"))
                        sPath = (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodePrefix")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodePrefix")) + sPath;
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodeInstance"))
                        sPath += (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodeInstance")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodeInstance"));
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CDataObject))
                {
                    sPath = ((CDataObject)iElem).GetName();
                }

                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sParent = GetFBPathWithInstanceNum(iParent.ID, ParentID);
                    sPath = sParent + (string.IsNullOrEmpty(sParent) || string.IsNullOrEmpty(sPath) || skipSeperator ? string.Empty : sSeperator) + sPath;
                }
            }

            return sPath;
        }


        /// <summary>
        /// Returns the complete path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetPathOfVarnames(Guid ID, string sSeperator, Type tParentType)
        {
            string sPath = "";
            // Find element with the given id
            IBaseElement iElem = this.Find(x => x.ID == ID);
            // Path storing terminates at the type doscribed in tParentType
            if (iElem != null && iElem.GetType() != tParentType)
            {
                sPath = iElem.Name.Replace(" ", "_");
                // Replace numeric start character with an underscore
                if (CGlobal.IsNumeric(sPath[0]))
                {
                    sPath = "_" + sPath;
                }

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute tDA = iElem as CDataAttribute;
                    // Is the name the first varname or the first element for the variables
                    if (tDA.ArrayIx != -1)
                    {
                        sPath = sPath + "_" + tDA.ArrayIx.ToString();
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CServer))
                {
                    sPath = iElem.GetPropertyValueByName("ServerELREVIAName");
                }
                else if (iElem.GetType() == typeof(CLogicalNode))
                {
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodePrefix"))
                        sPath = (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodePrefix")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodePrefix")) + sPath;
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodeInstance"))
                        sPath += (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodeInstance")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodeInstance"));
                }
                else if (iElem.GetType() == typeof(CDataObject))
                {
                    sPath = ((CDataObject)iElem).GetName();
                }

                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sParent = GetPathOfVarnames(iParent.ID, sSeperator, tParentType);
                    if (!string.IsNullOrEmpty(sPath))
                    {
                        if (sPath[0].ToString() == sSeperator)
                        {
                            sSeperator = string.Empty; //No separator needed when the name already starts with one
                        }
                    }
                    sPath = sParent + (string.IsNullOrEmpty(sParent) | string.IsNullOrEmpty(sPath) ? "" : sSeperator) + sPath;
                }
            }

            return sPath;
        }

        /// <summary>
        /// Returns the complete path of ID within a elrevia project
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string GetParentPath(Guid ID, Type tParentType)
        {
            string sPath = "";
            string sSeperator = "_";
            // Find element with the given id
            IBaseElement iElem = CGlobal.cClientProject.Find(x => x.ID == ID);
            // Path storing terminates at the type doscribed in tParentType
            if (iElem != null && iElem.GetType() != tParentType)
            {
                sPath = CGlobal.CheckELREVIAKeyWords(iElem.Name.Replace(" ", "_"));
                // Replace numeric start character with an underscore
                if (CGlobal.IsNumeric(sPath[0]))
                {
                    sPath = "_" + sPath;
                }

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute tDA = iElem as CDataAttribute;
                    // Check if the DA is an arry element
                    if (tDA.ArrayIx != -1 && tDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        // A leaf index becomes its bare number, joined with "_", e.g. "Arr" and 3
                        // give "Arr_3".
                        sPath = tDA.ArrayIx.ToString();
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CServer))
                {
                    sPath = iElem.GetPropertyValueByName("ServerELREVIAName");
                }

                IBaseElement iParent = CGlobal.cClientProject.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    string sParent = GetParentPath(iParent.ID, tParentType);
                    if (!string.IsNullOrEmpty(sPath))
                    {
                        if (sPath[0].ToString() == sSeperator)
                        {
                            sSeperator = string.Empty; //No separator needed when the name already starts with one
                        }
                    }
                    sPath = sParent + (string.IsNullOrEmpty(sParent) | string.IsNullOrEmpty(sPath) ? "" : sSeperator) + sPath;
                }
            }

            return sPath;
        }


        /// <summary>
        /// Returns the complete 61850 path of ID
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="sSeperator"></param>
        /// <param name="xVarname"></param>
        /// <param name="tParentType"></param>
        /// <returns></returns>
        public string Get61850Path(Guid ID, string sSeperator)
        {
            string sPath = "";
            bool skipSeperator = false;
            // Find element with the given id
            IBaseElement iElem = this.Find(x => x.ID == ID);

            if (iElem != null)
            {

                sPath = iElem.Name;

                // Make exceptions for data attributes
                if (iElem.GetType() == typeof(CDataAttribute))
                {
                    CDataAttribute cDA = iElem as CDataAttribute;
                    // Check if the DA is an arry element
                    if (cDA.ArrayIx != -1 && cDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx)
                    {
                        // Array indexes only get a bracket form under an array parent; otherwise
                        // the plain name is kept.
                        if (ParentIsAnArray(iElem.IDParent))
                        {
                            // The index joins the parent's array name with no separator, so a
                            // parent "Arr" gives "Arr[3]".
                            skipSeperator = true;
                            sPath = "[" + cDA.ArrayIx.ToString() + "]";
                        }
                    }
                }
                else if (iElem.GetType() == typeof(CFolderDataSet) || iElem.GetType() == typeof(CFolderGoose) || iElem.GetType() == typeof(CFolderReport))
                {
                    sPath = "";
                }
                else if (iElem.GetType() == typeof(CLogicalNode))
                {
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodePrefix"))
                        sPath = (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodePrefix")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodePrefix")) + sPath;
                    if (iElem.Properties.Exists(x => x.Name == "LogicalNodeInstance"))
                        sPath += (string.IsNullOrEmpty(iElem.GetPropertyValueByName("LogicalNodeInstance")) ? string.Empty : iElem.GetPropertyValueByName("LogicalNodeInstance"));

                }
                else if (iElem.GetType() == typeof(CDataObject))
                {
                    sPath = ((CDataObject)iElem).GetName();
                }

                // Find parent object
                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);

                if (iParent != null)
                {
                    string sParent = Get61850Path(iParent.ID, sSeperator);
                    if (!string.IsNullOrEmpty(sPath))
                    {
                        if (sPath[0].ToString() == sSeperator)
                        {
                            sSeperator = string.Empty; //No separator needed when the name already starts with one
                        }
                    }
                    sPath = sParent + (string.IsNullOrEmpty(sParent) || string.IsNullOrEmpty(sPath) || skipSeperator ? string.Empty : sSeperator) + sPath;
                }
            }

            return sPath;
        }


        /// <summary>
        /// Returns all parent elements along the hirachy duwn to the target node
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="TagetNodeID"></param>
        /// <returns></returns>
        public List<IBaseElement> GetParentNodes(Guid ID, Guid TagetNodeID)
        {
            List<IBaseElement> ListOfParentNodes = new List<IBaseElement>();
            IBaseElement iParent = GetParent(ID);
            if (iParent != null)
            {
                ListOfParentNodes.Add(iParent);
                // TagetNodeID is included; if it is never reached, the list goes up to the root.
                if (iParent.ID != TagetNodeID)
                {
                    ListOfParentNodes.AddRange(GetParentNodes(iParent.IDParent, TagetNodeID));
                }
            }

            return ListOfParentNodes;
        }

        /// <summary>
        /// Returns all parent elements along the hirachy downto the server node
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="TagetNodeID"></param>
        /// <returns></returns>
        public List<string> GetFullPath(Guid ID)
        {
            // Find element with the given id
            List<string> FullPath = new List<string>();
            IBaseElement iElem = this.Find(x => x.ID == ID);
            if (iElem != null)
            {
                // The list runs from the element up to the root, so a caller that needs root-first
                // order must reverse it.
                FullPath.Add(iElem.Name);
                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    FullPath.AddRange(GetFullPath(iParent.ID));
                }
            }

            return FullPath;
        }

        /// <summary>
        /// Returns all parent elements along the hirachy downto the server node
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="TagetNodeID"></param>
        /// <returns></returns>
        public List<string> GetFullPath(Guid ID, Type tParentType)
        {
            // Find element with the given id
            List<string> FullPath = new List<string>();
            IBaseElement iElem = this.Find(x => x.ID == ID);
            // The first ancestor of type tParentType and everything above it are left out.
            if (iElem != null && iElem.GetType() != tParentType)
            {
                FullPath.Add(iElem.Name);
                IBaseElement iParent = this.Find(x => x.ID == iElem.IDParent);
                if (iParent != null)
                {
                    FullPath.AddRange(GetFullPath(iParent.ID, tParentType));
                }
            }

            return FullPath;
        }

        /// <summary>
        /// Removes all nodes that are not checked and have no parent(s) which is(are) checked.
        /// </summary>
        /// <param name="NodeID"></param>
        public bool RemoveUnchecked(Guid NodeID)
        {
            // Returns true only when a data set reference forced extra nodes to be kept; returns
            // false when an ancestor is checked and nothing is removed.
            bool xUpdate = false;
            // Do not delete when a parent is checked
            if (ParentChecked(NodeID))
                return false;

            // GetParentByType(Guid, Type) also matches the node itself, so NodeID may be the
            // server.
            IBaseElement iServer = GetParentByType(NodeID, typeof(CServer));
            // All nodes to be extracted
            List<IBaseElement> SelectedAndChildNodes = GetAllChildNodes(NodeID);
            // List of nodes to keep within the project
            List<IBaseElement> ListOfIDForAfterClean = new List<IBaseElement>();

            // Iterate over all nodes and check if at least one is checked. Only then it will be regarded for further actions
            foreach (var item in SelectedAndChildNodes)
            {
                // A checked node keeps its whole subtree, whatever the children's own check state.
                if (item.Checked)
                {
                    ListOfIDForAfterClean.Add(item);
                    List<IBaseElement> SubChildNodes = GetAllChildNodes(item.ID);
                    foreach (var iSubEle in SubChildNodes)
                    {
                        if (!ListOfIDForAfterClean.Exists(x => x == iSubEle))
                        {
                            ListOfIDForAfterClean.Add(iSubEle);
                        }
                    }

                    // Store parents for keeping them in the project tree, otherwsie it can't be built correctly
                    Guid IDPar = item.ID;
                    IBaseElement iParent;
                    do
                    {
                        // store all parent elements
                        iParent = GetParent(IDPar);
                        // Ancestors of the checked node are kept so the tree can still be rebuilt;
                        // the check is against the node's own descendants, not against
                        // ListOfIDForAfterClean, so an ancestor can be added more than once.
                        if (!SubChildNodes.Exists(x => x == iParent))
                        {
                            ListOfIDForAfterClean.Add(iParent);
                        }
                        // The loop walks up from the checked node until it reaches NodeID, so
                        // every checked node must lie below NodeID; a null parent before that
                        // point throws here.
                        IDPar = iParent.IDParent;
                        // Stop storing if the parent is the selected node
                    } while (iParent.ID != NodeID);
                }
            }

            // Get all correct datasets and remove all the rest from the list of nodes to be deleted
            // Work-Around for T0008: The 'inclusion' of datasets used by GOOSE or reports is forced to not affect the user interaction in the project tree.
            {
                // Only data sets below the server of NodeID are scanned; if NodeID has no CServer
                // ancestor, iServer is null and reading its ID throws.
                List<CDataSet> ListOfDS = GetElementsByTypeT<CDataSet>(typeof(CDataSet), iServer);
                ListOfDS.RemoveAll(x => !x.Checked);
                foreach (CDataSet cDS in ListOfDS)
                {
                    // Every descendant of a data set is cast to CDataSetEntry, so any other node
                    // type below a data set throws an invalid cast.
                    foreach (CDataSetEntry cDSE in GetAllChildNodes(cDS.ID))
                    {
                        // If the reference element is skipped due to a struct being selected, the reference check should give a valid result 
                        if (cDSE.ReferenceElement != null)
                        {
                            List<IBaseElement> AllChildsOfReferenceElement = GetAllChildNodes(cDSE.ReferenceElement.ID);
                            AllChildsOfReferenceElement.Add(cDSE.ReferenceElement);
                            // A data set entry counts only if its reference element or one of that
                            // element's descendants lies inside the subtree being pruned; entries
                            // pointing elsewhere keep nothing.
                            List<IBaseElement> Sec_ALLchildsOfReferenceElements = AllChildsOfReferenceElement.Intersect(SelectedAndChildNodes).ToList();
                            if (Sec_ALLchildsOfReferenceElements.Count > 0)
                            {
                                // The reference element's ancestors up to and including NodeID are
                                // kept too, so the referenced branch stays attached.
                                Sec_ALLchildsOfReferenceElements.AddRange(GetParentNodes(cDSE.ReferenceElement.ID, NodeID));
                                // A true result tells the caller that nodes were kept only because
                                // a checked data set references them.
                                xUpdate = true;
                                ListOfIDForAfterClean.AddRange(Sec_ALLchildsOfReferenceElements);
                            }
                        }
                    }
                }

                // Remove all nodes that are not to be kept
                foreach (IBaseElement item in SelectedAndChildNodes)
                {
                    // Contains compares references, so duplicates in the keep list do no harm;
                    // only nodes inside the pruned subtree are ever removed.
                    if (!ListOfIDForAfterClean.Contains(item))
                    {
                        // Only the flat list is changed; Subnodes of the remaining parents still
                        // hold the removed nodes.
                        this.Remove(item);
                    }
                }

                return xUpdate;
            }
        }

        /// <summary>
        /// Check weather the parent is an array
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        private bool ParentIsAnArray(Guid ParentID)
        {
            IBaseElement iParent = this.Find(x => x.ID == ParentID);
            if (iParent is CDataAttribute)
            {
                CDataAttribute tDA = iParent as CDataAttribute;
                // Only Array counts here; ArrayIx is tested by ParentIsAnArrayIx.
                return tDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.Array ? true : false;
            }

            return false;
        }

        /// <summary>
        /// Check weather the parent is an array index
        /// </summary>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        private bool ParentIsAnArrayIx(Guid ParentID)
        {
            IBaseElement iParent = this.Find(x => x.ID == ParentID);
            if (iParent is CDataAttribute)
            {
                CDataAttribute tDA = iParent as CDataAttribute;
                return tDA.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx ? true : false;
            }

            return false;
        }
    }
}
