/*
 * Holds an immutable pair of tag and value. The constructor rejects a null in either part.
 */
using System;

namespace Alnetec.Global
{
	public struct StringTagPair
	{
		private readonly string tag;
		public string Tag{
			get{return tag;}
		}
		
		private readonly string value;		
		public string Value{
			get{return value;}
		}
		
		public StringTagPair(string tag,string value){
			if(tag==null)throw new ArgumentNullException("tag");
			if(value==null)throw new ArgumentNullException("value");
			this.tag=tag;
			this.value=value;
		}
	}
}
