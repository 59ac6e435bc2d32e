/*
 * Atlas whose frames are read with XmlSerializer from a text asset into a name-to-frame
 * dictionary; with no asset the atlas is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GameXmlAtlas : GameAtlas
	{
		public TextAsset Frames;
		
		public GameXmlAtlas ()
		{
		}

		protected override Dictionary<string, GameAtlasFrame> LoadDictionary ()
		{
			if (Frames == null) {
				return new Dictionary<string, GameAtlasFrame> ();
			}
			
			GameSerializableDicationary<string, GameAtlasFrame> value;
			using (Stream stream = new MemoryStream(Frames.bytes))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(GameSerializableDicationary<string, GameAtlasFrame>));
				value = serializer.Deserialize(stream) as GameSerializableDicationary<string, GameAtlasFrame>;
			}
			
			// A result that is not the expected dictionary type comes back null from the cast and
			// is reported as an XmlException.
			if (value == null)
			{
				throw new XmlException();
			}

			return value;
		}
	}
}
