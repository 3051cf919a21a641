using System;
using System.Reflection;

namespace Alnetec.Global
{
	/// <summary>
	/// Represent a <see cref="IStringTagProvider"/> which use properties of some object as tags.
	/// </summary>
	public sealed class PropertyObjectTagProvider:IStringTagProvider
	{
		public PropertyObjectTagProvider(object obj)
		{
			if(obj==null)throw new ArgumentNullException("obj");
			this.obj=obj;
		}
		
		private readonly object obj;
		
		/// <summary>
		/// Looks up a public instance property first, then a public field, by case-sensitive name.
		/// It returns null when neither matches, and an empty text for a member that holds null.
		/// </summary>
		public string ProvideString(string tag, StringTagPair[] customTags)
		{
			Type type=obj.GetType();
			PropertyInfo pinfo=type.GetProperty(tag);
			if(pinfo!=null)return Convert.ToString(pinfo.GetValue(obj,null));
			FieldInfo finfo=type.GetField(tag);
			if(finfo!=null)return Convert.ToString(finfo.GetValue(obj));
			return null;
		}
	}
}
