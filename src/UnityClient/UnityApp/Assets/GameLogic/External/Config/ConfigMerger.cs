/*
 * Merges two configuration objects of the same type into a new instance, preferring download's
 * values and falling back to mobile's; if either argument is null the other is returned as is.
 * IJsonParsable-typed properties merge recursively.
 */
using System;
using System.Reflection;

using AssemblyCSharp;

public class ConfigMerger
{
	static public object UpdateProperties(object download,object mobile)
	{
		Type mobileType =null;
		object retVal = null;
		if (mobile == null)
		{
			return download;
		}
		if (download == null)
		{
			return mobile;
		}

		mobileType = mobile.GetType();
		// The mobile object's runtime type must have a public parameterless constructor.
		retVal = mobileType.GetConstructor(Type.EmptyTypes).Invoke(new object[]{});

		var propInfo = mobileType.GetProperties(BindingFlags.Public 
			| BindingFlags.Instance
			| BindingFlags.FlattenHierarchy
			);
		for (var prop = 0; prop < propInfo.Length; prop++)
		{
			if (typeof(IJsonParsable).IsAssignableFrom(propInfo[prop].PropertyType))
			{
				var downloadPropertyValue = propInfo[prop].GetValue(download, null);
				var mobilePropertyValue = propInfo[prop].GetValue(mobile, null);
				var newValue = UpdateProperties(downloadPropertyValue, mobilePropertyValue);
				propInfo[prop].SetValue(retVal, newValue, null);
			}
			else
			{
				var property = propInfo[prop];
				var value = property.GetValue(download, null);
				// Only a null download value falls back, so a non-nullable download value such as
				// false or 0 always wins.
				if (value == null && mobile != null)
				{
					value = property.GetValue(mobile, null);
				}
				property.SetValue(retVal, value, null);
			}
		}
		return retVal;
	}
}
