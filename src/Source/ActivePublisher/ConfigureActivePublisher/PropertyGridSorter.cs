/*
 * Makes the property grid list properties by their PropertyOrder value instead of the default
 * order. GetProperties pairs each property name with its order value, sorts the pairs and hands
 * the resulting name list to PropertyDescriptorCollection.Sort.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Telrivio.ActivePublisher
{
    // Type converter that orders properties by their PropertyOrder attribute
    class PropertyGridSorter : ExpandableObjectConverter
    {
        // Override "GetPropertiesSupported"
        // to return true.
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Override "GetProperties" to provide
        // the property sorter.
        public override PropertyDescriptorCollection
            GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedPropertyNames = new ArrayList();
            ArrayList orderPairs = new ArrayList();

            foreach (PropertyDescriptor property in properties)
            {
                // Properties without PropertyOrderAttribute get order 0, so they appear before the
                // attributed ones and are ordered among themselves by name.
                Attribute attribute =
                    property.Attributes[
                        typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    PropertyOrderAttribute p =
                        (PropertyOrderAttribute)attribute;
                    orderPairs.Add(
                        new PropertyOrderPair(property.Name,
                        p.Order));
                }
                else
                    orderPairs.Add(
                        new PropertyOrderPair(property.Name,
                            0));
            }
            // Sorts by PropertyOrderPair.CompareTo, lower order first with ties broken by name.
            // With RepositoryNameEditor at 10, Username at 20 and Password at 30, the grid shows
            // them in that order.
            orderPairs.Sort();


            foreach (PropertyOrderPair pair in orderPairs)
            {
                orderedPropertyNames.Add(pair.Name);
            }

            // Use the PropertyDescriptorCollection
            // object's sort method
            // to apply custom sort order.
            return properties.Sort(
                (string[])orderedPropertyNames.ToArray(
                    (typeof(string))));
        }
    }
}
