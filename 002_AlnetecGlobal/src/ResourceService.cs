using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Alnetec.Global
{
	/// <summary>
	/// Looks up the program's strings in the current UI culture, from the resource managers that
	/// the program registers; the usual .NET fallback to the neutral resources applies.
	/// </summary>
	public static class ResourceService
	{
		private static readonly List<ResourceManager> managers=new List<ResourceManager>();
		
		/// <summary>
		/// Adds the program's resources. Managers registered later are asked first.
		/// </summary>
		public static void RegisterResources(ResourceManager manager)
		{
			if(manager==null)throw new ArgumentNullException("manager");
			lock(managers){
				managers.Insert(0,manager);
			}
		}
		
		/// <summary>
		/// The string for name, or null where no registered resource holds it; with throwIfMissing
		/// a missing name throws instead.
		/// </summary>
		public static string GetString(string name,bool throwIfMissing)
		{
			lock(managers){
				foreach(ResourceManager manager in managers){
					string value=manager.GetString(name,CultureInfo.CurrentUICulture);
					if(value!=null)return value;
				}
			}
			if(throwIfMissing)throw new KeyNotFoundException("No resource string: "+name);
			return null;
		}
	}
}
