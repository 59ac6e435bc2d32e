/*
 * Language resource filled from an XML text asset when OnStart runs. Each child element of the
 * first Resources element becomes an entry: its tag name is the key and its inner text is the
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;


namespace AssemblyCSharp
{
	public class GameLanguageXmlResource : GameLanguageResource
	{
		public TextAsset XmlFile;
		
		private GameLanguageXmlResource (Dictionary<string,string> dict) : base (dict)
		{
		}
		
		public GameLanguageXmlResource () : this (new Dictionary<string,string> ())
		{
		}
		
		public override void OnStart ()
		{
			XmlDocument doc = new XmlDocument ();
			// With no resolver, external entities and DTDs are not fetched during parsing.
			doc.XmlResolver = null;
			doc.LoadXml (XmlFile.text);
			Dictionary<string,string> dict = new Dictionary<string,string> ();
			
			XmlNodeList list2 = doc.GetElementsByTagName ("Resources");
			
			// A document without a Resources element is rejected.
			if (list2.Count <= 0) {
				throw new GameLanguageFormatException ();
			}
			
			var actualTags = list2 [0];
			
			foreach (XmlNode node in actualTags.ChildNodes) {
				// Comments, whitespace and other non-element children are skipped.
				if (node.NodeType != XmlNodeType.Element) {
					continue;
				}
				var key = node.Name;
				var value = node.InnerText;
				
				if (key == null || value == null) {
					throw new GameLanguageFormatException ();
				}
				
				// A repeated tag name, or a second OnStart call, makes AddValue throw on the
				// duplicate key.
				AddValue (key, value);
			}
		}
		
		private class GameLanguageResourceException : Exception
		{
			public GameLanguageResourceException ()
			{
			}
		}
		
		private class GameLanguageFormatException : GameLanguageResourceException
		{
			public GameLanguageFormatException () : base ()
			{
			}
		}
	}
}
