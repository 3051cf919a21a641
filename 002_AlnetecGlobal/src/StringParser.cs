using System;
using System.Collections.Generic;
using System.Text;

namespace Alnetec.Global
{
	/// <summary>
	/// Expands ${...} tags in a text: ${res:Key} from <see cref="ResourceService"/>, any other tag
	/// from the custom pairs given, then from the registered <see cref="IStringTagProvider"/>s.
	/// </summary>
	public static class StringParser
	{
		private static readonly List<IStringTagProvider> providers=new List<IStringTagProvider>();
		
		public static void RegisterStringTagProvider(IStringTagProvider provider)
		{
			if(provider==null)throw new ArgumentNullException("provider");
			lock(providers){
				providers.Add(provider);
			}
		}
		
		/// <summary>
		/// A tag that nothing answers stays in the text as it is; a null text gives null.
		/// </summary>
		public static string Parse(string text,params StringTagPair[] customTags)
		{
			if(text==null)return null;
			StringBuilder result=new StringBuilder();
			int pos=0;
			while(true){
				int start=text.IndexOf("${",pos,StringComparison.Ordinal);
				int end=start<0?-1:text.IndexOf('}',start+2);
				if(end<0)break;
				string value=GetValue(text.Substring(start+2,end-start-2),customTags);
				result.Append(text,pos,start-pos);
				result.Append(value??text.Substring(start,end-start+1));
				pos=end+1;
			}
			return result.Append(text,pos,text.Length-pos).ToString();
		}
		
		static string GetValue(string tag,StringTagPair[] customTags)
		{
			if(tag.StartsWith("res:",StringComparison.Ordinal)){
				return ResourceService.GetString(tag.Substring(4),false);
			}
			if(customTags!=null){
				foreach(StringTagPair pair in customTags){
					if(pair.Tag==tag)return pair.Value;
				}
			}
			lock(providers){
				foreach(IStringTagProvider provider in providers){
					string value=provider.ProvideString(tag,customTags);
					if(value!=null)return value;
				}
			}
			return null;
		}
	}
}
