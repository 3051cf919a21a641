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
		/// It returns null when neither matches.
		/// </summary>
		public string ProvideString(string tag, StringTagPair[] customTags)
		{
			Type type=obj.GetType();
			PropertyInfo pinfo=type.GetProperty(tag);
			if(pinfo!=null)return pinfo.GetValue(obj,null).ToString();
			FieldInfo finfo=type.GetField(tag);
			if(finfo!=null)return finfo.GetValue(obj).ToString();
			return null;
		}
	}
}
