using System;

namespace AssemblyCSharp
{
	[Serializable]
	public class AppResourcesMonobehavior : ResourcesMonobehavior
	{
		public AppResources Resources;
		
		
		
		
		public override GameResources mCopy
		{
			
			get
			{
				return Resources;
			}
			
			
		}

	}
}
