/*
 * Supplies three suggested values for a property-grid drop-down, and returns false from
 * GetStandardValuesExclusive so users may type any other value.
 */
using System.Collections.Generic;

namespace Telrivio.ActivePublisher
{
    public class CacheEditor : StringCollectionEditor
    {
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        protected override IEnumerable<string> GetStrings()
        {
            yield return "UserName";
            yield return "SessionId";
            yield return "<<custom cookie>>";

        }
    }
}
