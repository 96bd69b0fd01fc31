/*
 * Edits a list of CProperty objects in place through a uiFormPropertyBox and lets the user keep,
 * reset or roll back the changes. ShowDialog or SetProperties stores the caller's list, saves a
 * clone of each entry and passes the live list to the property box. OK only closes the form,
 * leaving the edits in the caller's objects. The default button copies each Default into Value and
 * redraws the box. Cancel copies the saved values back by Name before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DNP3Konfigurator.GUI
{
    public partial class FormAdditionalParameter : Form
    {
        /// <summary>
        /// Holds the clones taken when a list is assigned, and Cancel restores values from them. It
        /// is created once in the constructor and only ever appended to, so calling ShowDialog or
        /// SetProperties again adds more snapshots to it.
        /// </summary>
        List<Data.DNP3.Basic.CProperty> _lPropertyListOldValues
        {
            get;
            set;
        }
        /// <summary>
        /// Refers to the caller's own list, so every edit goes directly into the caller's objects
        /// and not into copies.
        /// </summary>
        List<Data.DNP3.Basic.CProperty> _lPropertyList
        {
            get;
            set;
        }

        public FormAdditionalParameter()
        {
            InitializeComponent();
            btnMain_Cancel.Text = ClanguageModel.GetText( btnMain_Cancel.Name );
            btnFormAddtionalPara_SetDef.Text = ClanguageModel.GetText( btnFormAddtionalPara_SetDef.Name );
            //Tooltip
            ttTooltip.SetToolTip( btnFormAddtionalPara_SetDef, ClanguageModel.GetToolTip( btnFormAddtionalPara_SetDef.Name ) );
            //neue Liste für Abbrechen
            _lPropertyListOldValues = new List<Data.DNP3.Basic.CProperty>();
        }
        /// <summary>
        /// Soll die Größe verändert werden, so wird diese Funktion aufgerufen und die neue Größe anschließend an den PropertyBox
        /// übergeben
        /// </summary>
        /// <param name="szNewSize"></param>
        public void SetSize( System.Drawing.Size szNewSize )
        {
            // The form is resized before uiPropertyBox.SetSize is called, because the box is
            // docked to fill the form and takes its size from it.
            Size = szNewSize;
            uiPropertyBox.SetSize();
        }
        internal DialogResult ShowDialog( List<Data.DNP3.Basic.CProperty> lPropertyList, string sText )
        {
            //Text setzen, der in Dialog angezeigt wird
            this.Text = sText;
            //Daten
            _lPropertyList = lPropertyList;
            //alle Zuweisungen
            foreach ( Data.DNP3.Basic.CProperty cProp in lPropertyList )
            {
                // Each property is cloned before the box displays the list, so the snapshot holds
                // the values from before any edit.
                _lPropertyListOldValues.Add( (Data.DNP3.Basic.CProperty)cProp.Clone() );
            }
            //Daten übertragen
            uiPropertyBox.ShowProperties( _lPropertyList );
            //Dialog anzeigen
            return base.ShowDialog();
        }
        internal void SetProperties( List<Data.DNP3.Basic.CProperty> lPropertyList, string sText )
        {
            //Text setzen, der in Dialog angezeigt wird
            this.Text = sText;
            //Daten
            _lPropertyList = lPropertyList;
            //alle Zuweisungen
            foreach ( Data.DNP3.Basic.CProperty cProp in lPropertyList )
            {
                _lPropertyListOldValues.Add( (Data.DNP3.Basic.CProperty)cProp.Clone() );
            }
            //Daten übertragen
            uiPropertyBox.ShowProperties( _lPropertyList );
        }
        #region Button-Click
        private void Button_Click( object sender, EventArgs e )
        {
            if ( sender == btnMain_Cancel )
            {
                //Änderungen rückgängig machen
                Data.DNP3.Basic.CProperty cOldProp = null;
                foreach ( Data.DNP3.Basic.CProperty cProp in _lPropertyList )
                {
                    // Values are matched by Name, not by position. A property with no snapshot
                    // keeps its edited value. If the same name appears more than once, Find
                    // returns the first clone that was added.
                    cOldProp = _lPropertyListOldValues.Find( x => x.Name == cProp.Name );
                    if ( cOldProp != null )
                    {
                        cProp.Value.Value = cOldProp.Value.Value;
                    }
                }
                //Dialog schliessen
                Close();

            }
            else if ( sender == btnFormAddtionalPara_SetDef )
            {
                foreach ( Data.DNP3.Basic.CProperty cProp in _lPropertyList )
                {
                    // Every property is reset to its default at once. Cancel still restores the
                    // snapshot afterwards, and the box is shown again so it displays the new
                    // values.
                    cProp.Value.Value = cProp.Value.Default;
                }
                uiPropertyBox.ShowProperties( _lPropertyList );
            }
            else if ( sender == btnMain_Ok )
            {
                //Dialog schliessen
                Close();
            }
        }
        #endregion
    }
}
