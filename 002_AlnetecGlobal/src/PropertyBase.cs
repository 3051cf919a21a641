/*
 * Serves as a base class whose instances describe themselves through ICustomTypeDescriptor, for
 * example to a property grid. Most members forward to TypeDescriptor for this object with the
 * boolean set to true. That makes TypeDescriptor skip this custom descriptor and avoids recursing
 * back into it. Property lookups wrap each descriptor it finds in a GlobalizedPropertyDescriptor.
 * The unfiltered collection is built once and kept in a field.
 */
using System;
using System.ComponentModel;

namespace Alnetec.Global
{
    public partial class PropertyBase : ICustomTypeDescriptor
    {
        /// <summary>
        /// 构造新属性对象
        /// </summary>
        public PropertyBase() { }

        /// <summary>
        /// GetAttributes
        /// </summary>
        /// <returns>AttributeCollection</returns>
        public AttributeCollection GetAttributes()
        {
            // Passing true reads the type's own attributes rather than calling back into this
            // descriptor.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// GetClassName
        /// </summary>
        /// <returns></returns>
        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// GetComponentName
        /// </summary>
        /// <returns></returns>
        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// GetConverter
        /// </summary>
        /// <returns>TypeConverter</returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// GetDefaultEvent
        /// </summary>
        /// <returns>EventDescriptor</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// GetDefaultProperty
        /// </summary>
        /// <returns>PropertyDescriptor</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            // No default property is reported, so a grid shows no preselected entry.
            return null;
        }

        /// <summary>
        /// GetEditor
        /// </summary>
        /// <param name="editorBaseType"></param>
        /// <returns></returns>
        public Object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// GetEvents
        /// </summary>
        /// <param name="attributes"></param>
        /// <returns>EventDescriptorCollection</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// GetEvents
        /// </summary>
        /// <returns>EventDescriptorCollection</returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// GetProperties
        /// </summary>
        /// <param name="attributes"></param>
        /// <returns>PropertyDescriptorCollection</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Each call builds the collection for the attributes passed; only GetProperties()
            // keeps its unfiltered collection.
            PropertyDescriptorCollection originalProps = TypeDescriptor.GetProperties(this, attributes, true);

            // A null array gives an empty collection that can still be added to.
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            foreach(PropertyDescriptor originalProp in originalProps)
            {
                // Each original descriptor is wrapped one to one, so the result keeps the original
                // count and order.
                properties.Add(new GlobalizedPropertyDescriptor(originalProp));
            }
            return properties;
        }

        /// <summary>
        /// get the properties
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // The cache is filled on the first call only and is never reset. Properties added to
            // the type afterwards are not picked up by this instance.
            if(globalizedProperties == null)
            {
                // The true argument makes this read the real reflected properties instead of
                // calling this method again.
                PropertyDescriptorCollection originalProps = TypeDescriptor.GetProperties(this, true);

                globalizedProperties = new PropertyDescriptorCollection(null);
                foreach(PropertyDescriptor originalProp in originalProps)
                {
                    globalizedProperties.Add(new GlobalizedPropertyDescriptor(originalProp));
                }
            }
            // Every call after the first returns the same collection instance.
            return globalizedProperties;
        }

        /// <summary>
        /// GetPropertyOwner
        /// </summary>
        /// <param name="pd"></param>
        /// <returns>object</returns>
        public Object GetPropertyOwner(PropertyDescriptor pd)
        {
            // All descriptors act on this object itself, with no nested owner.
            return this;
        }

        #region properties
        /// <summary>
        /// Null until the first GetProperties() call fills it.
        /// </summary>
        private PropertyDescriptorCollection globalizedProperties;
        #endregion

    }   // PropertyBase
}
