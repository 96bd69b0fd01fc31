/*
 * Validates the client, server and subscriber projects held in CGlobal and posts one error message
 * to the given status box for each problem found. Check is the entry point. It runs the client,
 * server and subscriber checks in that order. Each of these runs all of its sub-checks even after
 * a failure, so one pass fills the status box with every error. Several checks keep a local list
 * of elements already reported, so a group of duplicates yields one message instead of one per
 * member. The result is true only when no check posted an error.
 */
namespace _61850ConfiguratorV3.Engine
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using _61850ConfiguratorV3.IEC61850;
    using _61850ConfiguratorV3.IEC61850.Class;
    using _61850ConfiguratorV3.IEC61850.Class.Basic;
    using _61850ConfiguratorV3.GUI;
    using _61850ConfiguratorV3.GUI.UserInterface;

    #endregion

    /// <summary>
    /// Holds no fields. Every check reads the global projects and task list at the moment it is
    /// called, so results reflect the current model state.
    /// </summary>
    class CPlausibilityCheck
    {
        #region Methoden

        #region public

        /// <summary>
        /// Returns true only when the client, server and subscriber checks all pass; the status box
        /// collects the messages of all three.
        /// </summary>
        public bool Check( uiStatusBox uiMainStatusBox )
        {
            // Each check is stored in its own variable before the combined test, so all three
            // always run. Folding the calls into one short-circuit && expression would stop after
            // the first failure and drop the messages of the later checks.
            Boolean bCheckClient = Check_Client( uiMainStatusBox );
            Boolean bCheckServer = Check_Server( uiMainStatusBox );
            Boolean bCheckSubs = Check_Subs( uiMainStatusBox );

            if ( bCheckClient && bCheckServer && bCheckSubs )
                return true;

            return false;
        }
        #endregion


        #region private

        /// <summary>
        /// Runs the client-side checks in this order: duplicate server names and IPs, unique task
        /// priorities, duplicate subscriber variable names, checked attributes nested under array
        /// elements, empty dynamic data sets, report data set selection, and finally variable names
        /// in the client project.
        /// </summary>
        private bool Check_Client( uiStatusBox uiMainStatusBox )
        {
            // Each failing rule below clears this flag without returning early, so every rule
            // still reports.
            Boolean bRetVal = true;

            List<IBaseElement> ListOfServers = CGlobal.cClientProject.GetElementsByType( typeof( CServer ) );
            // These two lists record servers already handled, so a group of servers sharing a name
            // or IP produces a single message.
            List<IBaseElement> ListOfErrorElreviaName = new List<IBaseElement>();
            List<IBaseElement> ListOfErrorServerIP = new List<IBaseElement>();

            foreach ( IBaseElement cServer in ListOfServers )
            {
                // Find returns the first other server with the same value. The values are strings,
                // so == compares their contents. For servers A, B and C named X, X and Y, visiting
                // A yields B and visiting C yields null.
                IBaseElement cErrorName       = ListOfServers.Find( x => x.ID != cServer.ID && x.GetPropertyValueByName( "ServerELREVIAName" ) == cServer.GetPropertyValueByName( "ServerELREVIAName" ) );
                IBaseElement cErrorServerIP   = ListOfServers.Find( x => x.ID != cServer.ID && x.GetPropertyValueByName( "ServerIP" )          == cServer.GetPropertyValueByName( "ServerIP" ) );
                
                // Trace for A, B and C all named X: visiting A finds B, which is not yet listed,
                // so one message is posted and A is recorded. Visiting B finds A, which is listed,
                // so nothing is posted. Visiting C also finds A and stays silent. The result is
                // one message for the whole group.
                if ( cErrorName != null && ListOfErrorElreviaName.Find( x => x == cErrorName ) == null )
                {
                    // The message carries the partner's ID and reference node, while the shown
                    // value comes from the current server; the two values are equal by the Find
                    // condition.
                    uiMainStatusBox.SetNewStatusMsg( cErrorName.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     cErrorName.ReferenceNode,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ElreviaName" ),
                                                     cServer.GetPropertyValueByName( "ServerELREVIAName" ),
                                                     "" );
                    // The current server is recorded, not the partner. This makes the partner's
                    // later visit find this server in the list and stay silent.
                    ListOfErrorElreviaName.Add( cServer );
                    bRetVal = false;
                }

                // Same single-message-per-group scheme as the name check, applied to the ServerIP
                // property with its own tracking list.
                if ( cErrorServerIP != null && ListOfErrorServerIP.Find( x => x == cErrorServerIP ) == null )
                {
                    uiMainStatusBox.SetNewStatusMsg( cErrorServerIP.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     cErrorServerIP.ReferenceNode,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ServerIP" ),
                                                     cServer.GetPropertyValueByName( "ServerIP" ),
                                                     "" );
                    ListOfErrorServerIP.Add( cServer );
                    bRetVal = false;
                }
                
            }

            // Find returns null when no task has this exact name, and reading Priority then
            // throws. The task list must therefore contain tasks named Client, Server and
            // Subscriber before this check runs.
            int iClient = CGlobal.ListOfTasks.Find( x => x.Name == "Client" ).Priority;
            int iServer = CGlobal.ListOfTasks.Find( x => x.Name == "Server" ).Priority;
            int iSubsVM = CGlobal.ListOfTasks.Find( x => x.Name == "Subscriber" ).Priority;

            // Any pair of equal priorities fails. For example, priorities 1, 2 and 2 for client,
            // server and subscriber trip the iServer == iSubsVM test and post one message. Three
            // equal values still post only one message.
            if ( iClient == iSubsVM || iClient == iServer || iServer == iSubsVM )
            {
                // There is no model element to point at, so the message uses Guid.Empty and a new
                // FormOptions instance as its reference target.
                FormOptions frmOptions = new FormOptions();
                uiMainStatusBox.SetNewStatusMsg( Guid.Empty,
                                                 uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                 frmOptions,
                                                 CLanguageModel.GetText( "sMsg_PCheck_UniqueTaskPrio" ),
                                                 iServer.ToString(),
                                                 "" );
                bRetVal = false;
            }

            List<CSubscriberEntry> ListOfSubEntries       = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>( typeof( CSubscriberEntry ) );
            List<CSubscriberEntry> ListOfErrorSubEntries  = new List<CSubscriberEntry>();

            foreach ( CSubscriberEntry cSubsEntry in ListOfSubEntries )
            {
                // Entries with a null or empty Varname are skipped, so unnamed entries never count
                // as duplicates.
                if ( !string.IsNullOrEmpty( cSubsEntry.Varname ) )
                {
                    // This comparison is case-sensitive, unlike the lower-cased comparison in
                    // Check_Subs, so v1 and V1 do not clash here.
                    if ( ListOfSubEntries.Exists( x => x.Varname == cSubsEntry.Varname && x.Varname != null && ( x != cSubsEntry ) ) )
                    {
                        // The first entry of a duplicate group is recorded before its message is
                        // posted. Later entries with the same name find it and are skipped. Three
                        // entries named v1 therefore give one message.
                        if ( !ListOfErrorSubEntries.Exists( x => x.Varname == cSubsEntry.Varname ) )
                        {
                            ListOfErrorSubEntries.Add( cSubsEntry );
                            uiMainStatusBox.SetNewStatusMsg( cSubsEntry.IDParent,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_SubsName" ),
                                                             cSubsEntry.Varname, "", "" );

                            bRetVal = false;
                        }
                    }
                }

            }

            // Selects only checked elements whose runtime type is exactly CDataAttribute.
            // Subclasses are excluded by the type equality test, which is also what makes the Cast
            // safe to apply.
            List<CDataAttribute> ListOfDataAttributes = CGlobal.cClientProject.FindAll( x => x.Checked && x.GetType() == typeof( CDataAttribute ) ).Cast<CDataAttribute>().ToList();
            
            foreach ( CDataAttribute cDA in ListOfDataAttributes )
            {
                // Collects the chain of attribute ancestors above cDA, from the nearest upward.
                List<CDataAttribute> ListOfDAParent = new List<CDataAttribute>();
                Guid   gID = cDA.IDParent;

                // Climbs while the element returned for gID is itself a CDataAttribute and stops
                // at the first ancestor of any other type. This relies on GetParent returning an
                // element at every step, because a null would throw at GetType.
                while ( true )
                {
                    IBaseElement cElement = CGlobal.cClientProject.GetParent( gID );
                    if ( cElement.GetType() == typeof( CDataAttribute ) )
                    {
                        ListOfDAParent.Add( cElement as CDataAttribute );
                        gID = cElement.IDParent;
                    }
                    else break;
                }

                // If any attribute ancestor is an ArrayIx element, the checked attribute sits
                // inside an array and is reported. For example, a checked leaf under elem under
                // arr (ArrayIx) under a data object is flagged. A leaf directly under the data
                // object is not.
                if ( ListOfDAParent.Exists( x => x.AttributeType == CGlobal.ENUM_ATTRIBUTE_TYPE.ArrayIx ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDA.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_Array" ),
                                                     "",
                                                     "",
                                                     "" );

                    bRetVal = false;
                }
            }

            {
                // Every dynamic data set must contain at least one sub-element; empty ones are
                // reported by name.
                List<CDynDataSet> ListOfDSDyn = CGlobal.cClientProject.GetElementsByTypeT<CDynDataSet>( typeof( CDynDataSet ) );

                foreach ( CDynDataSet cDSDyn in ListOfDSDyn )
                {
                    if ( !CGlobal.cClientProject.HaveSubElements( cDSDyn.ID ) )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cDSDyn.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_DynDS" ),
                                                         cDSDyn.Name,
                                                         "",
                                                         "" );

                        bRetVal = false;
                    }
                }
                
                List<CReport> ListOfRCB = CGlobal.cClientProject.GetElementsByTypeT<CReport>( typeof( CReport ) );

                List<IBaseElement> ListOfReportControlDS = CGlobal.cClientProject.GetElementsByTypeT<IBaseElement>( typeof( CDynDataSet ) );
                ListOfReportControlDS.AddRange( CGlobal.cClientProject.GetElementsByTypeT<IBaseElement>( typeof( CDataSet ) ) );

                foreach ( CReport cRCB in ListOfRCB )
                {
                    // Unchecked reports are ignored entirely, whatever their data set setting.
                    if ( cRCB.Checked )
                    {
                        // A checked report with no data set name is an error on its own, and the
                        // lookup below is skipped for it.
                        if ( string.IsNullOrEmpty( cRCB.DataSet ) )
                        {
                            uiMainStatusBox.SetNewStatusMsg( cRCB.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_ReportDSClient" ),
                                                             cRCB.Name, "", "" );

                            bRetVal = false;
                        }
                        else
                        {
                            // Resolves the named data set: climb to the enclosing logical node,
                            // then find its direct CFolderDataSet child, then find a child of that
                            // folder whose Name equals the report's DataSet. If any step finds
                            // nothing, no message is posted.
                            IBaseElement iParent = CGlobal.cClientProject.GetParentByType( cRCB.ID, typeof( CLogicalNode ) );
                            if ( iParent != null )
                            {
                                IBaseElement iDSFolder = CGlobal.cClientProject.Find( x => x.IDParent == iParent.ID && x.GetType() == typeof( CFolderDataSet ) );
                                if ( iDSFolder != null && !string.IsNullOrEmpty( cRCB.DataSet ) )
                                {
                                    CBaseClass cDS = (CBaseClass)CGlobal.cClientProject.Find( x => x.IDParent == iDSFolder.ID && x.Name == cRCB.DataSet );
                                    // The report is flagged only when the data set exists but is
                                    // not checked. A missing data set passes this rule.
                                    if ( cDS != null && !cDS.Checked )
                                    {
                                        uiMainStatusBox.SetNewStatusMsg( cRCB.ID,
                                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                         CLanguageModel.GetText( "sMsg_PCheck_ReportDSClientNoSelect" ),
                                                                         cRCB.Name, cDS.Name, "" );

                                        bRetVal = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // The client project's variable names are checked last, with the same rules
                // applied to the server project.
                if ( !Check_Varnames( uiMainStatusBox, CGlobal.cClientProject ) ) bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Runs the server sub-checks only when the server project has more than one element, so an
        /// empty project or one holding only its root passes. Every sub-check runs, and their order
        /// sets the order of messages in the status box.
        /// </summary>
        private bool Check_Server( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            if ( CGlobal.cServerProject.Count > 1 )
            {
                if ( !Check_Model_SV_CO( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Model_GC_1 ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Model_GC_2 ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Model_AttrCDC( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Model_Measure ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Model_DS      ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Names         ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Report        ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Goose         ( uiMainStatusBox ) ) bRetVal = false;
                if ( !Check_Varnames      ( uiMainStatusBox, CGlobal.cServerProject ) ) bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Checks auto-declared subscriber entries with a non-empty Varname. Case-insensitive
        /// uniqueness applies only to names containing "[" but no "%". A separate rule rejects
        /// names containing "." without "%".
        /// </summary>
        private bool Check_Subs( uiStatusBox uiMainStatusBox )
        {
            // Holds the first entry seen for each bracketed name; later matches are compared
            // against it.
            List<CSubscriberEntry> ListOfVarNames = new List<CSubscriberEntry>(); 
            List<CSubscriberEntry> ListOfSubRoot = CGlobal.cSubscriberProject.GetElementsByTypeT<CSubscriberEntry>( typeof( CSubscriberEntry ) );

            Boolean bRetVal = true;

            foreach ( CSubscriberEntry cSubsEntry in ListOfSubRoot )
            {
                if ( cSubsEntry.AutoDeclare && !string.IsNullOrEmpty( cSubsEntry.Varname ) )
                {
                    if ( !cSubsEntry.Varname.Contains( "%" ) && cSubsEntry.Varname.Contains( "[" ) )
                    {
                        // Unlike the client-side check, every repeat after the first is reported
                        // on its own. For example, a[1], A[1] and a[1] keep the first and post two
                        // messages.
                        if ( ListOfVarNames.Exists( x => x.Varname.ToLower() == cSubsEntry.Varname.ToLower() ) )
                        {
                            uiMainStatusBox.SetNewStatusMsg( cSubsEntry.IDParent,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_VarName" ),
                                                             cSubsEntry.Varname, "", "" );
                            bRetVal = false;
                        }
                        else ListOfVarNames.Add( cSubsEntry );
                    }

                    // This test is independent of the bracket rule above, so one name such as
                    // s.x[1] can produce both a duplicate message and a structure message.
                    if ( cSubsEntry.Varname.Contains( "." ) && !cSubsEntry.Varname.Contains( "%" ) )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cSubsEntry.IDParent,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_VarNameStruct" ),
                                                         cSubsEntry.Varname, "", "" );
                        bRetVal = false;
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Collects variable names from the properties of every element in the given project and
        /// reports case-insensitive duplicates, plus names containing "." without "%". The tracking
        /// list spans the whole project, so clashes are found across different elements, not only
        /// within one.
        /// </summary>
        private bool Check_Varnames( uiStatusBox uiMainStatusBox, C61850Project cProject )
        {
            List<CProperty> ListOfVarNames = new List<CProperty>();

            Boolean bRetVal = true;
            // Projects with at most one element are skipped, as in Check_Server.
            if ( cProject.Count > 1 )
            {
                foreach ( IBaseElement cElement in cProject )
                {
                    // Selects properties flagged as variable names that have a non-empty value and
                    // are marked for auto-declaration.
                    List<CProperty> ListofVarNames1 = cElement.Properties.FindAll( x => x.Value.Varname && !string.IsNullOrEmpty( x.Value.Value ) && x.Value.AutoDeclare );

                    foreach ( CProperty cProp in ListofVarNames1 )
                    {
                        // In the first branch the property's own value is the variable name, and
                        // it must also be visible to be checked.
                        if ( cProp.Value.AutoDeclareValue && cProp.IsVisible )
                        {
                            // Names containing "%" or "[" are excluded from the uniqueness test
                            // here, which is the opposite of Check_Subs, where only bracketed
                            // names are compared.
                            if ( !cProp.Value.Value.Contains( "%" ) && !cProp.Value.Value.Contains( "[" ) )
                            {
                                // The first occurrence is stored, and each later one is reported
                                // on its own element. For example, Temp on element A and temp on
                                // element B leaves A silent and reports B.
                                if ( ListOfVarNames.Exists( x => x.Value.Value.ToLower() == cProp.Value.Value.ToLower() ) )
                                {
                                    //erkenne fehlerhafte Variablenvergabe
                                    uiMainStatusBox.SetNewStatusMsg( cElement.ID,
                                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                     CLanguageModel.GetText( "sMsg_PCheck_VarName" ),
                                                                     cProp.Value.Value,
                                                                     "", "" );
                                    bRetVal = false;
                                }
                                else ListOfVarNames.Add( cProp );
                            }

                            // The "." rule applies whenever the value lacks "%", whether or not
                            // the duplicate test ran.
                            if ( cProp.Value.Value.Contains( "." ) && !cProp.Value.Value.Contains( "%" ) )
                            {
                                uiMainStatusBox.SetNewStatusMsg( cElement.ID,
                                                                 uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                 CLanguageModel.GetText( "sMsg_PCheck_VarNameStruct" ),
                                                                 cProp.Value.Value,
                                                                 "", "" );
                                bRetVal = false;
                            }
                        }
                        else if ( cProp.Value.Value == "1" )
                        {
                            //es handelt sich um einen Enumerationsprimitiv
                            CProperty cPropVar = cElement.Properties.Find( x => x.Position.Horizontal == cProp.Position.Horizontal && x.Value.Varname );

                            // Reached when the property is not an auto-declared visible name but
                            // its value is "1". The name is then taken from a property on the same
                            // element at the same horizontal position that carries the
                            // variable-name flag.
                            if ( cPropVar != null )
                            {
                                // The sibling's name goes through the same "%" and "[" exclusions
                                // and the same shared list. As a result, an enumeration name that
                                // matches a plain variable name anywhere in the project is also
                                // reported.
                                if ( cPropVar.Value.Varname && cPropVar.Value.Value != "" && cPropVar.IsVisible )
                                {
                                    if ( !cPropVar.Value.Value.Contains( "%" ) && !cPropVar.Value.Value.Contains( "[" ) )
                                    {
                                        if ( ListOfVarNames.Exists( x => x.Value.Value.ToLower() == cPropVar.Value.Value.ToLower() ) )
                                        {
                                            //erkenne fehlerhafte EnumVariablenvergabe
                                            uiMainStatusBox.SetNewStatusMsg( cElement.ID,
                                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                             CLanguageModel.GetText( "sMsg_PCheck_VarName" ),
                                                                             cPropVar.Value.Value,
                                                                             "", "" );
                                            bRetVal = false;
                                        }
                                        else ListOfVarNames.Add( cPropVar );
                                    }

                                    if ( cProp.Value.Value.Contains( "." ) && !cProp.Value.Value.Contains( "%" ) )
                                    {
                                        uiMainStatusBox.SetNewStatusMsg( cElement.ID,
                                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                         CLanguageModel.GetText( "sMsg_PCheck_VarNameStruct" ),
                                                                         cProp.Value.Value,
                                                                         "", "" );
                                        bRetVal = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// For each data object in the server project, gathers its data attributes and checks three
        /// rules: the substitution (FC SV) attributes are complete, each Oper control has its
        /// companion status attributes, and select-before-operate attributes come as a complete
        /// set.
        /// </summary>
        private bool Check_Model_SV_CO( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;
            List<CDataObject> ListOfDO = CGlobal.cServerProject.GetElementsByTypeT<CDataObject>( typeof( CDataObject ) );

            foreach ( CDataObject cDO in ListOfDO )
            {
                // Passing cDO as the last argument limits the attributes collected to those under
                // this data object.
                List<CDataAttribute> ListOfDA = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>( typeof( CDataAttribute ), cDO );

                List<CDataAttribute> ListOfSV = ListOfDA.FindAll( x => x.FC == "SV" );
                List<CDataAttribute> ListOfCO = ListOfDA.FindAll( x => x.FC == "CO" && x.Name == "Oper" );
                List<CDataAttribute> ListOfAllCO = ListOfDA.FindAll( x => x.FC == "CO" );

                // Objects without any SV attribute skip the substitution rule; objects with at
                // least one must have the full set.
                if ( ListOfSV.Count > 0 && !Check_Model_SV( ListOfSV ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDO.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_Substitution" ),
                                                     "",
                                                     "", "" );
                    bRetVal = false;
                }

                if ( ListOfCO.Count > 0 )
                {
                    // Posts one message per failing Oper attribute, so an object with two such
                    // attributes can receive two messages.
                    foreach ( CDataAttribute cCO in ListOfCO )
                    {
                        if ( !Check_Model_CO( cCO, ListOfDA ) )
                        {
                            uiMainStatusBox.SetNewStatusMsg( cDO.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_Control" ),
                                                             "", "", "" );
                            bRetVal = false;
                        }
                    }
                }

                // Runs for every data object. It passes immediately when no Cancel or SBO control
                // attribute is present.
                if ( !Check_Model_CO_SBO( ListOfDA ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDO.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ControlSBO" ),
                                                     "", "", "" );
                    bRetVal = false;
                }
            }

            return bRetVal;
        }


        /// <summary>
        /// Sets one bit per required group and succeeds only when all three are present, giving a
        /// value of 7. For example, subEna plus subMag gives 0x03, so a missing subQ fails.
        /// Repeated names are harmless because OR only sets bits. Names here are compared
        /// case-sensitively.
        /// </summary>
        private bool Check_Model_SV( List<CDataAttribute> ListOfSV )
        {
            Int32 iCheck = 0x00;

            foreach ( CDataAttribute cSV in ListOfSV )
            {
                if ( cSV.Name == "subEna" )
                    iCheck |= 0x01;
                else if ( cSV.Name == "subVal" || cSV.Name == "subMag" || cSV.Name == "subCMag" || cSV.Name == "subCVal" )
                    iCheck |= 0x02;
                else if ( cSV.Name == "subQ" )
                    iCheck |= 0x04;
            }

            return iCheck == 7;
        }

        /// <summary>
        /// Looks only at attributes sharing the Oper attribute's parent. That group needs ctlModel,
        /// at least one value attribute from the listed set, q and t, all compared
        /// case-insensitively. For example, Oper, ctlModel, stVal and q without t returns false.
        /// </summary>
        private bool Check_Model_CO( CDataAttribute cCO, List<CDataAttribute> ListOfDA )
        {
            List<CDataAttribute> ListOfSubDA = ListOfDA.FindAll( x => x.IDParent == cCO.IDParent );

            if ( !ListOfSubDA.Exists( x => x.Name.ToLower() == "ctlmodel" ) )   return false;
            if ( !ListOfSubDA.Exists( x => x.Name.ToLower() == "stval" || x.Name.ToLower() == "instmag" || x.Name.ToLower() == "instcval" || x.Name.ToLower() == "valwtr" || x.Name.ToLower() == "mxval" || x.Name.ToLower() == "setmag" ) )
                return false;
            if ( !ListOfSubDA.Exists( x => x.Name.ToLower() == "q" ) )          return false;
            if ( !ListOfSubDA.Exists( x => x.Name.ToLower() == "t" ) )          return false;

            return true;

        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the outer test asks whether a Cancel or an SBO
        /// attribute with FC CO exists. If either exists, Cancel, SBO and Oper must all exist with
        /// FC CO, and stSeld must exist with any FC. For example, SBO plus Oper without Cancel
        /// fails.
        /// </summary>
        private bool Check_Model_CO_SBO( List<CDataAttribute> ListOfDA )
        {
            if ( ListOfDA.Exists( x => x.Name.ToLower() == "cancel" && x.FC == "CO" || x.Name.ToLower() == "sbo" && x.FC == "CO" ) )
            {
                if ( !ListOfDA.Exists( x => x.Name.ToLower() == "cancel" && x.FC == "CO" ) ) return false;
                if ( !ListOfDA.Exists( x => x.Name.ToLower() == "sbo"    && x.FC == "CO" ) ) return false;
                if ( !ListOfDA.Exists( x => x.Name.ToLower() == "oper"   && x.FC == "CO" ) ) return false;
                if ( !ListOfDA.Exists( x => x.Name.ToLower() == "stseld" ) ) return false;
                return true;
            }

            return true;
        }

        /// <summary>
        /// Two rules. Every attribute of basic type AnalogueValue needs at least one sub-element.
        /// The server project must also contain a logical node named exactly LPHD somewhere.
        /// </summary>
        private bool Check_Model_GC_1( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;
            //alle AnalogueValue Objekte müssen mindestens einen cdcAttribut SubVariablen haben
            List<CDataAttribute> ListofDA = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>( typeof( CDataAttribute ) );
            // Removing every other type leaves only AnalogueValue attributes in the list.
            ListofDA.RemoveAll( x => x.BasicType != "AnalogueValue" );
            foreach ( CDataAttribute cDA in ListofDA )
            {
                if ( !CGlobal.cServerProject.HaveSubElements( cDA.ID ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDA.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_GC_1" ),
                                                     cDA.Name, "", "" );
                    bRetVal = false;
                }
            }

            List<CLogicalNode> ListOfLN = CGlobal.cServerProject.GetElementsByTypeT<CLogicalNode>( typeof( CLogicalNode ) );
            // One LPHD anywhere in the project satisfies the rule. Its absence is reported once,
            // with Guid.Empty, because no element can carry the message.
            if ( !ListOfLN.Exists( x => x.Name == "LPHD" ) )
            {
                uiMainStatusBox.SetNewStatusMsg( Guid.Empty,
                                                 uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                 CLanguageModel.GetText( "sMsg_PCheck_LPHD_GC_1" ),
                                                 "", "", "" );
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// For attributes with option GC_2, compares how many the model holds directly under a data
        /// object with how many the object's CDC definition declares for the same FC. A mismatch is
        /// reported once per data object.
        /// </summary>
        private bool Check_Model_GC_2( uiStatusBox uiMainStatusBox)
        {
            Boolean bRetVal = true;
            List<IBaseElement> ListOfCDO = new List<IBaseElement>();
            List<CDataAttribute> ListofDA = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>( typeof( CDataAttribute ) );
            ListofDA.RemoveAll( x => x.Option != "GC_2" );
            foreach ( CDataAttribute cDA in ListofDA )
            {
                CDataObject cParent = (CDataObject)CGlobal.cServerProject.GetParentByType( cDA.ID, typeof( CDataObject ) );
                // Attributes without a data object ancestor, or whose object yields no data
                // attribute definitions, are skipped, so the CDCRef lookup below only runs when a
                // definition exists.
                if ( cParent != null && C61850Model.GetDataAttributes( cParent ) != null )
                {
                    // Only objects that already failed are recorded. An object that passes is
                    // recounted for each of its GC_2 attributes, which gives the same result each
                    // time.
                    if ( !ListOfCDO.Contains( cParent ) )
                    {

                        // Counts only direct children, because of the IDParent test, and only
                        // those in the filtered list, so every counted attribute has option GC_2.
                        // For example, a definition with two GC_2 ST attributes and a model
                        // holding one gives 1 against 2 and an error.
                        Int32 iNumOfDA = ListofDA.Count( x => x.IDParent == cParent.ID && x.FC == cDA.FC );
                        Int32 iNumOfDA_GC_2 = cParent.CDCRef.DataAttributes.Count( x => x.Option == cDA.Option && x.FC == cDA.FC );
                        if ( iNumOfDA != iNumOfDA_GC_2 )
                        {
                            ListOfCDO.Add( cParent );
                            uiMainStatusBox.SetNewStatusMsg( cDA.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_GC_2" ),
                                                             cDA.FC,
                                                             cParent.Name, "" );
                            bRetVal = false;
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Every data set in the server project must contain at least one member; empty ones are
        /// reported by name.
        /// </summary>
        private bool Check_Model_DS( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            List<CDataSet> ListOfDS = CGlobal.cServerProject.GetElementsByTypeT<CDataSet>( typeof( CDataSet ) );
            foreach ( CDataSet cDS in ListOfDS )
            {
                if ( !CGlobal.cServerProject.HaveSubElements( cDS.ID ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDS.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_DataSets" ),
                                                     cDS.Name,
                                                     "",
                                                     "" );
                    bRetVal = false;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Every attribute flagged as CDC must have sub-elements. When it has them, each direct
        /// sub-node that is not itself a CDC attribute must carry a functional constraint.
        /// </summary>
        private bool Check_Model_AttrCDC( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            //alle CDC-Attribute müssen mindestens Subelemente haben
            List<CDataAttribute> ListOfCDA = CGlobal.cServerProject.GetElementsByTypeT<CDataAttribute>( typeof( CDataAttribute ) );
            ListOfCDA.RemoveAll( x => x.IsCDC == false );
            foreach ( CDataAttribute cDA in ListOfCDA )
            {
                if ( !CGlobal.cServerProject.HaveSubElements( cDA.ID ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cDA.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_AttrCDC" ),
                                                     cDA.Name,
                                                     "",
                                                     "" );
                    bRetVal = false;
                }
                else if ( cDA.Subnodes != null )
                {
                    // The foreach casts each sub-node to CDataAttribute, so any sub-node of
                    // another type would throw an InvalidCastException here.
                    foreach ( CDataAttribute cSubDA in cDA.Subnodes )
                    {
                        if ( String.IsNullOrEmpty( cSubDA.FC ) && !cSubDA.IsCDC )
                        {
                            uiMainStatusBox.SetNewStatusMsg( cSubDA.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_AttrFC" ),
                                                             cSubDA.Name,
                                                             "",
                                                             "" );
                            bRetVal = false;
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// For every element named db or dbAng, looks up range and value attributes on its data
        /// object. If a required one is missing, posts a message chosen by CDC. Otherwise it flags
        /// found attributes that have exactly two sub-nodes.
        /// </summary>
        private bool Check_Model_Measure( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            foreach ( IBaseElement cDB in CGlobal.cServerProject.FindAll( x => x.Name == "db" || x.Name == "dbAng" ) )
            {
                // The deadband element's own parent is taken as the data object the paths below
                // are resolved against.
                IBaseElement cDO = CGlobal.cServerProject.GetParent( cDB.IDParent );

                // Each list gives alternative dot-separated paths under the data object, so both
                // the plain form (minVal, maxVal, mag) and the range or complex form (rangeC.min,
                // rangeC.max, cVal.mag) are covered.
                IBaseElement cMinVal = CGlobal.cServerProject.GetElementByPathAndParent( new List<String> { "minVal", "rangeC.min" }, cDO, '.' );
                IBaseElement cMaxVal = CGlobal.cServerProject.GetElementByPathAndParent( new List<String> { "maxVal", "rangeC.max" }, cDO, '.' );
                IBaseElement cMag    = CGlobal.cServerProject.GetElementByPathAndParent( new List<String> { "mag", "cVal.mag" }, cDO, '.' );
                IBaseElement cMxVal  = CGlobal.cServerProject.GetElementByPathAndParent( new List<String> { "instMag", "instCVal.mag", "mxVal" }, cDO, '.' );

                // A missing mag does not trigger this branch; only min, max and the instantaneous
                // value are required. If the parent is not a CDataObject, control goes to the else
                // branch even when some attributes are missing, and the null guards there handle
                // that.
                if ( ( cMinVal == null || cMaxVal == null || cMxVal == null ) && cDO is CDataObject )
                {
                    // MV reports any deadband. CMV distinguishes db from dbAng. APC and BAC share
                    // one message. Objects of any other CDC post nothing.
                    if ( ( (CDataObject)cDO ).CDC == "MV" )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cDB.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_MV" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    else if ( ( (CDataObject)cDO ).CDC == "CMV" && cDB.Name == "db" )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cDB.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_CMV" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    else if ( ( (CDataObject)cDO ).CDC == "CMV" && cDB.Name == "dbAng" )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cDB.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_CMVang" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    else if ( ( (CDataObject)cDO ).CDC == "APC" || ( (CDataObject)cDO ).CDC == "BAC" )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cDB.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_APCBAC" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                }
                else
                {
                    // Each found attribute is judged independently, so one data object can receive
                    // up to four of these messages.
                    if ( cMxVal != null && cMxVal.Subnodes.Count == 2 )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cMxVal.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_AnaVal" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    if ( cMinVal != null && cMinVal.Subnodes.Count == 2 )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cMinVal.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_AnaVal" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    if ( cMaxVal != null && cMaxVal.Subnodes.Count == 2 )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cMaxVal.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_AnaVal" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;
                    }
                    if ( cMag != null && cMag != null && cMag.Subnodes.Count == 2 )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cMag.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_Measure_AnaVal" ),
                                                         cDO.Name, "", "" );
                        bRetVal = false;

                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Checks naming rules in the server project: device plus LD name length, unique LD names,
        /// and per-LD unique report, GOOSE and data set names. It also checks LN prefix plus
        /// instance length and unique full LN names. One list of already-reported elements is
        /// shared by all sections.
        /// </summary>
        private bool Check_Names( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            List<IBaseElement> ListOfErrorNames = new List<IBaseElement>();

            // The device is the element with no parent. It must exist, because its Name is read
            // for every logical device.
            IBaseElement cDevice = CGlobal.cServerProject.Find( x => x.IDParent == Guid.Empty );
            List<CLogicalDevice> ListOfLD = CGlobal.cServerProject.GetElementsByTypeT<CLogicalDevice>( typeof( CLogicalDevice ) );

            #region LD
            // The combined device and LD name must not exceed 64 characters. For example, a
            // 40-character device name plus a 30-character LD name gives 70 and an error.
            foreach ( CLogicalDevice cLD in ListOfLD )
            {
                //Überprüfe Zeichenlänge des Namens aus Gerätename und LD Name <= 64
                if ( ( cLD.Name + cDevice.Name ).Length > 64 )
                {
                    uiMainStatusBox.SetNewStatusMsg( cLD.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_DomainName" ),
                                                     "", "", "" );
                    bRetVal = false;
                }

                // For LD1, LD2 and LD3 all named CTRL: visiting LD1 posts one message and adds LD2
                // and LD3 to the list, so their visits skip the test. LD1 itself is never added
                // but is not visited again.
                if ( !ListOfErrorNames.Contains( cLD ) )
                {
                    //Überprüfe, ob logische Geräte eindeutig benannt sind
                    if ( ListOfLD.Exists( x => x != cLD && x.Name == cLD.Name ) )
                    {
                        ListOfErrorNames.AddRange( ListOfLD.FindAll( x => x != cLD && x.Name == cLD.Name ) );
                        uiMainStatusBox.SetNewStatusMsg( cLD.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_UniqueNames_LD" ),
                                                         cLD.Name, "", "" );
                        bRetVal = false;
                    }
                }
            }

            #endregion
            #region LogicalNode
            // Report, GOOSE and data set lists are collected per logical device, so equal names in
            // different logical devices are allowed.
            foreach ( CLogicalDevice cLD in ListOfLD )
            {
                #region Report
                //Teste_RCB
                List<CReport> ListOfReport = CGlobal.cServerProject.GetElementsByTypeT<CReport>( typeof( CReport ), cLD );

                foreach ( CReport cRCB in ListOfReport )
                {
                    // Teste auf eindeutige Namen
                    #region Name
                    if ( !ListOfErrorNames.Contains( cRCB ) )
                    {
                        // Names must be unique only among reports with the same ReportBuffered
                        // value, so a buffered and an unbuffered report may share a name.
                        if ( ListOfReport.Exists( x => x != cRCB && x.Name == cRCB.Name && x.GetPropertyValueByName("ReportBuffered") == cRCB.GetPropertyValueByName("ReportBuffered") ) )
                        {
                            ListOfErrorNames.AddRange( ListOfReport.FindAll( x => x != cRCB && x.Name == cRCB.Name && x.GetPropertyValueByName("ReportBuffered") == cRCB.GetPropertyValueByName("ReportBuffered") ) );
                            uiMainStatusBox.SetNewStatusMsg( cRCB.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_UniqueNames_RCB" ),
                                                             cRCB.Name, "", "" );
                            bRetVal = false;
                        }
                    }
                    #endregion

                }
                #endregion

                #region Goose
                List<CGoose> listOfGOOSE = CGlobal.cServerProject.GetElementsByTypeT<CGoose>( typeof( CGoose ), cLD );

                foreach ( CGoose cGCB in listOfGOOSE )
                {
                    // Teste auf eindeutige Namen
                    #region Name
                    if ( !ListOfErrorNames.Contains( cGCB ) )
                    {
                        // Control blocks for GOOSE are compared by name alone, with the same
                        // report-once-per-group scheme.
                        if ( listOfGOOSE.Exists( x => x != cGCB && x.Name == cGCB.Name ) )
                        {
                            ListOfErrorNames.AddRange( listOfGOOSE.FindAll( x => x != cGCB && x.Name == cGCB.Name ) );

                            uiMainStatusBox.SetNewStatusMsg( cGCB.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_UniqueNames_GCB" ),
                                                             cGCB.Name, "", "" );
                            bRetVal = false;

                        }
                    }
                    #endregion
                }
                #endregion

                #region DataSet
                List<CDataSet> ListOfDataSet = CGlobal.cServerProject.GetElementsByTypeT<CDataSet>( typeof( CDataSet ), cLD );

                foreach ( CDataSet cDS in ListOfDataSet )
                {
                    #region Name
                    if ( !ListOfErrorNames.Contains( cDS ) )
                    {
                        // Data sets within one logical device must have distinct names, again
                        // reported once per group.
                        if ( ListOfDataSet.Exists( x => x != cDS && x.Name == cDS.Name ) )
                        {
                            ListOfErrorNames.AddRange( ListOfDataSet.FindAll( x => x != cDS && x.Name == cDS.Name ) );

                            uiMainStatusBox.SetNewStatusMsg( cDS.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_UniqueNames_DS" ),
                                                             cDS.Name, "", "" );
                            bRetVal = false;
                        }
                    }

                    #endregion
                }
                #endregion
            }
            #endregion


            #region LN

            foreach ( CLogicalDevice cLD in ListOfLD )
            {
                List<CLogicalNode> ListOfLN = CGlobal.cServerProject.GetElementsByTypeT<CLogicalNode>( typeof( CLogicalNode ), cLD );
                // Logical nodes without a LogicalNodePrefix property are dropped, so they take
                // part in neither the length rule nor the uniqueness rule.
                ListOfLN.RemoveAll( x => !x.Properties.Exists( y => y.Name == "LogicalNodePrefix" ) );

                String sLNName = String.Empty;

                foreach ( CLogicalNode cLN in ListOfLN )
                {
                    #region NameLength
                    if ( cLN.Properties.Exists( x => x.Name == "LogicalNodePrefix" ) )
                    {
                        if ( cLN.Properties.Exists( x => x.Name == "LogicalNodeInstance" ) )
                        {
                            // Only prefix plus instance is measured, not the class name. The limit
                            // comes from C61850EditionCheck.Get_LNNaming. For instance, were the
                            // limit 7, prefix Feed with instance 1234 gives 8 and would be
                            // reported.
                            if ( ( cLN.GetPropertyValueByName( "LogicalNodePrefix" ) + cLN.GetPropertyValueByName( "LogicalNodeInstance" ) ).Length > C61850EditionCheck.Get_LNNaming() )
                            {
                                uiMainStatusBox.SetNewStatusMsg( cLN.ID,
                                                                 uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                                 CLanguageModel.GetText( "sMsg_PCheck_LNNameDef" ),
                                                                 cLN.Name, "", "" );
                                bRetVal = false;
                            }
                        }
                    }
                    #endregion

                    #region Name
                    // Teste auf eindeutige Namen
                    if ( !ListOfErrorNames.Contains( cLN ) )
                    {
                        // The full name is prefix, class and instance joined directly. For
                        // example, Q0, XCBR and 1 give Q0XCBR1, and another node producing the
                        // same string in the same logical device clashes with it.
                        sLNName = cLN.GetPropertyValueByName( "LogicalNodePrefix" ) + cLN.Name + cLN.GetPropertyValueByName( "LogicalNodeInstance" );

                        if ( ListOfLN.Exists( x => x != cLN && x.GetPropertyValueByName( "LogicalNodePrefix" ) + x.Name + x.GetPropertyValueByName( "LogicalNodeInstance" ) == sLNName ) )
                        {
                            ListOfErrorNames.AddRange( ListOfLN.FindAll( x => x != cLN && x.GetPropertyValueByName( "LogicalNodePrefix" ) + x.Name + x.GetPropertyValueByName( "LogicalNodeInstance" ) == sLNName ) );
                            uiMainStatusBox.SetNewStatusMsg( cLN.ID,
                                                             uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                             CLanguageModel.GetText( "sMsg_PCheck_UniqueNames_LN" ),
                                                             sLNName, "", "" );
                            bRetVal = false;
                        }
                    }
                    #endregion
                }
            }

            #endregion



            return bRetVal;
        }

        /// <summary>
        /// Three rules. Each report's and GOOSE block's data set index must point inside the list
        /// of server data sets. Each client logical node must have its four address properties
        /// filled.
        /// </summary>
        private bool Check_Report( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            List<CReport> ListOfRCBs = CGlobal.cServerProject.GetElementsByTypeT<CReport>( typeof( CReport ) );
            List<CClientLN> ListOfCLN = CGlobal.cServerProject.GetElementsByTypeT<CClientLN>( typeof( CClientLN ) );
            List<CGoose> ListOfGCBs = CGlobal.cServerProject.GetElementsByTypeT<CGoose>( typeof( CGoose ) );
            List<CDataSet> ListOfDataSets = CGlobal.cServerProject.GetElementsByTypeT<CDataSet>( typeof( CDataSet ) );

            foreach ( CReport cRCB in ListOfRCBs )
            {
                Int32 iReportDS;

                // Convert.ToInt32 turns a null string into 0 and throws a FormatException on text
                // that is not numeric.
                iReportDS = Convert.ToInt32( cRCB.GetPropertyValueByName( "ReportDataSet" ) );

                // The index is compared with the number of data sets in the whole server project.
                // For example, with three data sets an index of 2 passes and 3 fails. With no data
                // sets, every report fails.
                if ( ListOfDataSets.Count == 0 || iReportDS >= ListOfDataSets.Count )
                {
                    uiMainStatusBox.SetNewStatusMsg( cRCB.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ReportDS" ),
                                                     cRCB.Name, "", "" );
                    bRetVal = false;
                }
            }

            foreach ( CClientLN cCLN in ListOfCLN )
            {
                if ( String.IsNullOrEmpty( cCLN.GetPropertyValueByName( "IEDName" ) ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cCLN.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ClientLN" ),
                                                     "IEDName", "", "" );
                    bRetVal = false;
                }

                if ( String.IsNullOrEmpty( cCLN.GetPropertyValueByName( "LDInst" ) ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cCLN.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ClientLN" ),
                                                     "LDInst", "", "" );
                    bRetVal = false;
                }

                // The property name is built from the server edition, so the edition-specific
                // LNClass property is tested, while the message shows the plain label LNClass.
                if ( String.IsNullOrEmpty( cCLN.GetPropertyValueByName( "LNClass" + CGlobal.sServerEdition ) ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cCLN.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ClientLN" ),
                                                     "LNClass", "", "" );
                    bRetVal = false;
                }

                if ( String.IsNullOrEmpty( cCLN.GetPropertyValueByName( "LNInst" ) ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cCLN.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_ClientLN" ),
                                                     "LNInst", "", "" );
                    bRetVal = false;
                }
            }

            // GOOSE blocks use the same index rule as reports, reading their GooseDataSet
            // property.
            foreach ( CGoose cGCB in ListOfGCBs )
            {
                Int32 iGCBDataset = Convert.ToInt32( cGCB.GetPropertyValueByName( "GooseDataSet" ) );

                if ( ListOfDataSets.Count == 0 || iGCBDataset >= ListOfDataSets.Count )
                {
                    uiMainStatusBox.SetNewStatusMsg( cGCB.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_GooseDS" ),
                                                     cGCB.Name, "", "" );
                    bRetVal = false;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Each GOOSE block's minimum time must be strictly less than its maximum time. Each IED
        /// name entry under the block must have a non-empty IEDName.
        /// </summary>
        private bool Check_Goose( uiStatusBox uiMainStatusBox )
        {
            Boolean bRetVal = true;

            List<CGoose> ListOfGooses = CGlobal.cServerProject.GetElementsByTypeT<CGoose>( typeof( CGoose ) );

            foreach ( CGoose cGCB in ListOfGooses )
            {
                // Both times are parsed with Convert.ToInt32, so equal values fail too. For
                // example, 10 and 10 give an error, while 10 and 1000 pass.
                if ( Convert.ToInt32( cGCB.GetPropertyValueByName( "GooseMinTime" ) ) >= Convert.ToInt32( cGCB.GetPropertyValueByName( "GooseMaxTime" ) ) )
                {
                    uiMainStatusBox.SetNewStatusMsg( cGCB.ID,
                                                     uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                     CLanguageModel.GetText( "sMsg_PCheck_GooseMinMaxTime" ),
                                                     cGCB.Name, "", "" );
                    bRetVal = false;
                }

                // Passing cGCB limits the collected entries to those under this GOOSE block.
                List<CIEDNameGoose> ListOfIEDNames = CGlobal.cServerProject.GetElementsByTypeT<CIEDNameGoose>( typeof( CIEDNameGoose ), cGCB );

                foreach ( CIEDNameGoose cGOIEDName in ListOfIEDNames )
                {
                    if ( String.IsNullOrEmpty( cGOIEDName.GetPropertyValueByName( "IEDName" ) ) )
                    {
                        uiMainStatusBox.SetNewStatusMsg( cGOIEDName.ID,
                                                         uiStatusBox.ENUM_MSG_TYPE.ENUM_MSG_ERROR,
                                                         CLanguageModel.GetText( "sMsg_PCheck_GooseIEDName" ),
                                                         "", "", "" );
                        bRetVal = false;
                    }
                }
            }

            return bRetVal;
        }

        #endregion

        #endregion
    }
}
