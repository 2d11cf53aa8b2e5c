using System;

namespace Telrivio.ActivePublisher
{
    // Attribute giving the display order of a property
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        // Backing field for the "Order" property.
        private int _order;

        // Create a new attribute and set the property value.
        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        // Set the "get" property to return the value.
        public int Order
        {
            // Lower values are shown first. A property without this attribute is sorted as 0.
            get
            {
                return _order;
            }
        }
    }
}
