/*
 * Gives AppResources a complete default state in Awake. It creates the object if it is absent,
 * walks its public fields recursively to create missing serializable objects and set placeholder
 * textures and materials, and then sets the numeric and color values. mCopy exposes the result as
 * GameResources.
 */
using System;
using System.Reflection;
using UnityEngine;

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

		// the values Unity's inspector would have set: every serialized object made, one blank texture for
		// every texture, the materials, the graph and wheel numbers; fonts stay the default
		private void Awake()
		{
			if (Resources == null)
			{
				Resources = new AppResources();
			}
			Fill(Resources, new Texture2D(16, 16, TextureFormat.RGBA32, false));
			Resources.GraphThickness = 2f;
			Resources.CandleGraphThickness = 2f;
			Resources.CandleGraphSpacePercent = 0.8f;
			Resources.GridLineColor = new Color(1f, 1f, 1f, 0.2f);
			Resources.GridDivisionColor = new Color(1f, 1f, 1f, 0.4f);
			Resources.MouseWheelMultiplier = 30;
			// This line relies on Fill having already created DefultComoboPopup, so it must stay
			// after the Fill call.
			Resources.DefultComoboPopup.Group = 1;
		}

		/// <summary>
		/// Creates an instance for a null public field when the field's type is a serializable
		/// class other than string or a UnityEngine.Object, then recurses into the field's value
		/// whether it was new or existing. A GameTextureSet gets the passed texture in X1, and a
		/// GameMaterialSet gets a new Sprites/Default material in X1.
		/// </summary>
		private static void Fill(object obj, Texture blank)
		{
			foreach (FieldInfo field in obj.GetType().GetFields())
			{
				Type type = field.FieldType;
				if (field.IsNotSerialized || !type.IsClass || !type.IsSerializable || type == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(type))
				{
					continue;
				}
				object value = field.GetValue(obj);
				if (value == null)
				{
					value = Activator.CreateInstance(type);
					field.SetValue(obj, value);
				}
				if (value is GameTextureSet)
				{
					((GameTextureSet)value).X1 = blank;
				}
				else if (value is GameMaterialSet)
				{
					((GameMaterialSet)value).X1 = new Material(Shader.Find("Sprites/Default"));
				}
				Fill(value, blank);
			}
		}
	}
}
