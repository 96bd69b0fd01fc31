/*
 * Attribute that tags a member with a fixed editable flag, which reflection code reads back
 * through Editable.
 */
using System;

    public class EditableAttribute : Attribute
    {
        private bool editable;

        public EditableAttribute(bool editable)
        {
            this.editable = editable;
        }

        public bool Editable
        {
            get
            {
                return this.editable;
            }
        }
    }
