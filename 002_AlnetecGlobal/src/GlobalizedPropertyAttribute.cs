/*
 * An attribute that gives a single property a name, a description and a category. One instance is
 * allowed per property, and derived classes inherit it.
 */
using System;

namespace Alnetec.Global{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class GlobalizedPropertyAttribute : Attribute
	{
		private string propertyName = "";
		private string propertyDescription = "";
		private object defaultValue = "";
		private string category;
		public string Name{
			get{return propertyName;}
		}
		public string Description{
			get{return propertyDescription;}
		}
		public object DefaultValue{
			get{return defaultValue;}
		}
		public string Category{
			get{return category;}
		}
		
		public GlobalizedPropertyAttribute(string name):this(name,string.Empty){
			
		}
		public GlobalizedPropertyAttribute(string name,string des):this(name,des,string.Empty){

		}
     
		/// <summary>
		/// The shorter constructors chain here with empty strings for the omitted description and
		/// category.
		/// </summary>
		public GlobalizedPropertyAttribute(string name,string des,string category)
		{
			this.category=category;
			this.propertyName = name;
			this.propertyDescription = des;
		}
	}
}
