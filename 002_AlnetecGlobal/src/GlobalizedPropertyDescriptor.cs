/*
 * Wraps an existing property descriptor so a property grid or other TypeDescriptor consumer shows
 * localized labels, while value access is passed straight to the wrapped descriptor. Every type,
 * read-only, get, set, reset and serialization member forwards to the wrapped descriptor
 * unchanged. DisplayName, Description and Category each pick a key from a
 * GlobalizedPropertyAttribute on the wrapped property, or else from the wrapped descriptor's own
 * text. They then look that key up through ResourceService.GetString. The lookup runs on every
 * read, so a change in the resource source shows up on the next read.
 */
namespace Alnetec.Global
{
    using System;
    using System.ComponentModel;

    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// The wrapped descriptor that every forwarding member and every key fallback reads from.
        /// </summary>
        private PropertyDescriptor basePropertyDescriptor;
        /// <summary>
        /// Overwritten on each DisplayName read and never read back, so it holds no cached value
        /// between calls.
        /// </summary>
        private string localizedName;
        private string localizedDescription;
        private string localizedCategory;

        /// <summary>
        /// Passing basepd to the base constructor copies its name and attributes; the field keeps
        /// it for the forwarded calls.
        /// </summary>
        public GlobalizedPropertyDescriptor(PropertyDescriptor basepd)
            : base(basepd)
        {
            this.basePropertyDescriptor = basepd;
        }

        //返回此类型所基于的组件的类型。
        public override Type ComponentType
        {
            get
            {
                return this.basePropertyDescriptor.ComponentType;
            }
        }

        //这个属性已经为只读或属性isn’t共享和attribute [Readonly]中定义的上下文isApplied
        public override bool IsReadOnly
        {
            get
            {
                return this.basePropertyDescriptor.IsReadOnly;
            }
        }

        //属性的类型
        public override Type PropertyType
        {
            get
            {
                return this.basePropertyDescriptor.PropertyType;
            }
        }

        //属性值是否已更改
        public override bool CanResetValue(object component)
        {
            return this.basePropertyDescriptor.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return this.basePropertyDescriptor.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            this.basePropertyDescriptor.ResetValue(component);
        }

        //设置组件的属性值
        public override void SetValue(object component, object value)
        {
            this.basePropertyDescriptor.SetValue(component, value);
        }

        //表明属性的值是否被持久化
        public override bool ShouldSerializeValue(object component)
        {
            return this.basePropertyDescriptor.ShouldSerializeValue(component);
        }

        //获取属性名
        public override string Name
        {
            get
            {
                return this.basePropertyDescriptor.Name;
            }
        }
        public override string DisplayName
        {
            get
            {
                string name = string.Empty;
                foreach (var item in this.basePropertyDescriptor.Attributes)
                {
                    // Matches only the exact attribute type, so a subclass of
                    // GlobalizedPropertyAttribute is skipped; if several match, the last one in
                    // the collection wins.
                    if (item.GetType().Equals(typeof(GlobalizedPropertyAttribute)))  //返回一个Boolean值，该值指示此实例与指定对象是否相等。
                    {
                        name = ((GlobalizedPropertyAttribute)item).Name;
                    }
                }

                // Covers both a missing attribute and an attribute whose Name is null or empty.
                if (string.IsNullOrEmpty(name))         // if the name is Empty,show the original value
                    name = this.basePropertyDescriptor.DisplayName;

                this.localizedName = ResourceService.GetString(name, false);  //从资源文件中搜索name这个字符串的值
                // A null lookup result falls back to the key itself, so a Name of "PortName" with
                // no resource entry displays as "PortName".
                return this.localizedName ?? name;                   //当存在资源Name，显示资源Name名称，否则直接显示Name名称
            }
        }

        public override string Description
        {
            get
            {
                string name = string.Empty;
                foreach (Attribute item in this.basePropertyDescriptor.Attributes)
                {
                    if (item.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
                    {
                        // Same exact-type, last-match rule as DisplayName, applied to the
                        // attribute's Description.
                        name = ((GlobalizedPropertyAttribute)item).Description;
                    }
                }

                if (string.IsNullOrEmpty(name))          //display base Description
                    name = this.basePropertyDescriptor.Description;

                this.localizedDescription = ResourceService.GetString(name, false);
                // With no resource entry for the key, the key text is shown as the description.
                return this.localizedDescription ?? name;
            }
        }

        public override string Category
        {
            get
            {
                string name = string.Empty;
                foreach (Attribute item in this.basePropertyDescriptor.Attributes)
                {
                    if (item.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
                    {
                        // Same exact-type, last-match rule as DisplayName, applied to the
                        // attribute's Category.
                        name = ((GlobalizedPropertyAttribute)item).Category;
                    }
                }

                if (string.IsNullOrEmpty(name))          //display base Category
                    name = this.basePropertyDescriptor.Category;

                this.localizedCategory = ResourceService.GetString(name, false);
                // An unmatched category key becomes the grid group heading as written.
                return this.localizedCategory ?? name;
            }
        }
    }

    /// <summary>
    /// Supplies a string for a tag, given a set of custom tag pairs; no implementation is declared
    /// here.
    /// </summary>
    public interface IStringTagProvider
    {
        string ProvideString(string tag, StringTagPair[] customTags);
    }
}
