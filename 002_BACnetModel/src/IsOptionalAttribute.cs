/*
 * Attribute that marks a member with a fixed optional flag, which reflection code reads back
 * through IsOptional.
 */
using System;

    public class IsOptionalAttribute : Attribute
    {
        private bool isOptional;

        public IsOptionalAttribute(bool isOptional)
        {
            this.isOptional = isOptional;
        }

        public bool IsOptional
        {
            get
            {
                return this.isOptional;
            }
        }
    }
