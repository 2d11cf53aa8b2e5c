/*
 * Base converter for string properties that shows GetStrings as a drop-down. GetStrings is
 * enumerated on each GetStandardValues call, and values are exclusive unless a subclass overrides
 * GetStandardValuesExclusive.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Telrivio.ActivePublisher
{
    public abstract class StringCollectionEditor : StringConverter
    {        
        protected abstract IEnumerable<string> GetStrings();
    

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new List<string>(GetStrings()));
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
