/*
 * Declares an empty class with only a parameterless constructor.
 */
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	public class AppTermsUrlObject
	{
		public AppTermsUrlObject()
		{
		}
	}
}
