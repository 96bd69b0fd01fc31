/*
 * Keeps a whole DNP3 configuration as one flat list of elements that form a tree through each
 * element's ID and IDParent. The root is a CConfiguration with an empty parent, with the link
 * layer and application layer beneath it and the data-point groups beneath the application layer.
 * The Add methods attach an element to a parent they look up by type or receive as an ID. AddGroup
 * also places each group next to its neighbour group so the list keeps a fixed group order. The
 * lookup, delete and child methods walk the list by ID, by parent ID or by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Group;
using DNP3Konfigurator.Data.DNP3.Basic;

namespace DNP3Konfigurator
{
    class Cdnp3Project : List<IBaseConfElement>
    {
        public CConfiguration GetConfiguration()
        {
            // The root is the CConfiguration whose parent is Guid.Empty, as
            // CreateDefaultConfiguration sets it up; returns null if no such element exists.
            return this.FirstOrDefault(x => x.IDParent == Guid.Empty && x is CConfiguration) as CConfiguration;
        }

        public Guid AddConfElement(IBaseConfElement confElement)
        {
            this.Add(confElement);

            return confElement.ID;
        }

        /// <summary>
        /// Overwrites any parent the element already had before appending it.
        /// </summary>
        public Guid AddConfElement(Guid IDParent, IBaseConfElement confElement)
        {
            confElement.IDParent = IDParent;
            this.Add(confElement);

            return confElement.ID;
        }

        /// <summary>
        /// The match is on the exact type, so a subclass of CApplLayer is not found. If no
        /// application layer exists, nothing is added, but the element's ID is still returned.
        /// </summary>
        public Guid AddObjectApplLayer(IBaseConfElement confElement)
        {
            IBaseConfElement confBase = this.Find((x) => { return x.GetType() == typeof(CApplLayer); });

            if (confBase != null)
            {
                confElement.IDParent = confBase.ID;
                this.Add(confElement);
            }
            return confElement.ID;
        }

        public Guid AddObjectLinkLayer(IBaseConfElement confElement)
        {
            IBaseConfElement confBase = this.Find((x) => { return x.GetType() == typeof(CLinkLayer); });

            if (confBase != null)
            {
                confElement.IDParent = confBase.ID;
                this.Add(confElement);
            }
            return confElement.ID;
        }
        public Guid AddObjectToGroup(Type tGrp, IBaseConfElement confElement)
        {
            // tGrp must equal the runtime type of the parent exactly; the first match becomes the
            // parent, and with no match the element is not added.
            IBaseConfElement confBase = this.Find((x) => { return x.GetType() == tGrp; });

            if (confBase != null)
            {
                confElement.IDParent = confBase.ID;
                this.Add(confElement);
            }
            return confElement.ID;
        }

        public Guid AddGroup(IBaseConfElement itfGrp)
        {
            // The parent is looked up in Cglobal.DNP3Project, while the group is inserted into
            // this list.
            IBaseConfElement confBase = Cglobal.DNP3Project.Find((x) => { return x is CApplLayer; });
            IBaseConfElement confCompare = null;
            int iIndex = -1;

            if (confBase != null)
            {
                itfGrp.IDParent = confBase.ID;
                // Each group type is placed right after the first group of the type before it in
                // the chain binary input, double binary input, binary output, counter, analog
                // input. For example, a new CGrpCounter with a CGrpBinaryOutput at index 5 is
                // inserted at index 6. The `is` checks also match subclasses.
                if (itfGrp is CGrpBinaryInput)
                {
                    confCompare = null;
                }
                else if (itfGrp is CGrpDoubleBinInput)
                {
                    confCompare = Find((x) => { return x is CGrpBinaryInput; });
                }
                else if (itfGrp is CGrpBinaryOutput)
                {
                    confCompare = Find((x) => { return x is CGrpDoubleBinInput; });
                }
                else if (itfGrp is CGrpCounter)
                {
                    confCompare = Find((x) => { return x is CGrpBinaryOutput; });
                }
                else if (itfGrp is CGrpAnalogInput)
                {
                    confCompare = Find((x) => { return x is CGrpCounter; });
                }
                else if (itfGrp is CGrpAnalogOutput)
                {
                    confCompare = null;
                }
                else
                {
                    confCompare = null;
                }

                // With no predecessor group found, or for binary input, analog output and any
                // other type, the group is appended at the end.
                if (confCompare != null)
                {
                    iIndex = this.IndexOf(confCompare);
                    if (iIndex > 0)
                    {
                        this.Insert(iIndex + 1, itfGrp);
                    }
                }

                else
                {
                    this.Add(itfGrp);
                }
            }
            return itfGrp.ID;
        }

        public void DeleteConfElement(Guid confElement)
        {
            this.RemoveAll((x) => { return x.ID == confElement; });
        }

        /// <summary>
        /// The matching IDs are collected first because removing from the list while the foreach
        /// enumerates it would throw. An element matches on its exact runtime type or on any
        /// interface it implements. Its children are not deleted with it.
        /// </summary>
        public void DeleteElementsByType(Type tType)
        {
            List<Guid> deleteGuidList = new List<Guid>();

            foreach (IBaseConfElement confElement in this)
            {
                if (confElement.GetType() == tType)
                {
                    deleteGuidList.Add(confElement.ID);
                }
                else
                {
                    Type[] tList = confElement.GetType().GetInterfaces();
                    foreach (Type tItem in tList)
                    {
                        if (tItem == tType)
                        {
                            deleteGuidList.Add(confElement.ID);
                        }
                    }
                }
            }
            foreach (Guid guid in deleteGuidList)
            {
                DeleteConfElement(guid);
            }
        }

        /// <summary>
        /// Returns only direct children, in list order; an empty list if there are none.
        /// </summary>
        public List<IBaseConfElement> GetSubBaseNodes(Guid IDParent)
        {
            return this.Where((x) => { return x.IDParent == IDParent; }).ToList<IBaseConfElement>();
        }

        public IBaseConfElement GetElementsById(Guid IDconfElement)
        {
            return this.FirstOrDefault((x) => { return x.ID == IDconfElement; });
        }

        /// <summary>
        /// Matching follows DeleteElementsByType: the exact runtime type or an implemented
        /// interface, but not a base class.
        /// </summary>
        public List<IBaseConfElement> GetElementsByType(Type tType)
        {
            List<IBaseConfElement> lstElements = new List<IBaseConfElement>();

            foreach (IBaseConfElement confElement in this)
            {
                if (confElement.GetType() == tType)
                {
                    lstElements.Add(confElement);
                }
                else
                {
                    Type[] tList = confElement.GetType().GetInterfaces();
                    foreach (Type tItem in tList)
                    {
                        if (tItem == tType)
                        {
                            lstElements.Add(confElement);
                        }
                    }
                }
            }

            return lstElements;
        }

        /// <summary>
        /// Descendants are collected recursively. The result lists the direct children first,
        /// followed by each child's descendants in turn.
        /// </summary>
        public List<IBaseConfElement> GetAllChildNodes(Guid ID)
        {
            List<IBaseConfElement> confElements = this.FindAll((x) => { return x.IDParent == ID; });
            List<IBaseConfElement> confForElements = new List<IBaseConfElement>();

            foreach (IBaseConfElement conf in confElements)
            {
                confForElements.AddRange(this.GetAllChildNodes(conf.ID));
            }

            confElements.AddRange(confForElements);

            return confElements;

        }

        public IBaseConfElement GetParent(Guid ParentID)
        {
            return this.Find((x) => { return x.ID == ParentID; });
        }

        public bool HaveSubElements(Guid ID)
        {
            return (this.Exists((x) => { return x.IDParent == ID; }));
        }

        public void CreateDefaultConfiguration()
        {
            // Clearing first makes the new root the only element whose parent is Guid.Empty, so
            // GetConfiguration returns it.
            this.Clear();
            CConfiguration confBase = new CConfiguration();
            AddConfElement(Guid.Empty, confBase);

            CApplLayer confApplLayer = new CApplLayer();
            CLinkLayer confLinkLayer = new CLinkLayer();
            CGrpBinaryInput confBin = new CGrpBinaryInput();
            CGrpDoubleBinInput confDblInput = new CGrpDoubleBinInput();
            CGrpBinaryOutput confBaseOut = new CGrpBinaryOutput();
            CGrpCounter confCounter = new CGrpCounter();
            CGrpAnalogInput confAnalInput = new CGrpAnalogInput();
            CGrpAnalogOutput confAnalOut = new CGrpAnalogOutput();

            AddConfElement(confBase.ID, confLinkLayer);
            AddConfElement(confBase.ID, confApplLayer);
            // Adding the groups in chain order gives the same layout that AddGroup keeps when
            // groups are added later.
            AddConfElement(confApplLayer.ID, confBin);
            AddConfElement(confApplLayer.ID, confDblInput);
            AddConfElement(confApplLayer.ID, confBaseOut);
            AddConfElement(confApplLayer.ID, confCounter);
            AddConfElement(confApplLayer.ID, confAnalInput);
            AddConfElement(confApplLayer.ID, confAnalOut);

            //Set defaults
            // > TaskPrio
            CProperty cTaskPrio = confBase.GetPropertyByName("TaskPrio");
            // The property stores its bounds and value as strings, so the numeric defaults are
            // converted with ToString.
            cTaskPrio.Value.Min = Cglobal.GetDefaultTaskPrio().Min.ToString();
            cTaskPrio.Value.Max = Cglobal.GetDefaultTaskPrio().Max.ToString();
            cTaskPrio.Value.Value = Cglobal.GetDefaultTaskPrio().Priority.ToString();
        }
    }
}
