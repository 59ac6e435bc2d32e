/*
 * Empty class with only a parameterless constructor and no state.
 */
using LitJson;
using UnityEngine;

namespace AssemblyCSharp
{
	public class FirewallAuthorizer
	{
		
		public FirewallAuthorizer ()
		{

		}
	}
}
