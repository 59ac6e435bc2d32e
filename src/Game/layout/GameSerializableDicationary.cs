/*
 * Lets a generic dictionary round-trip through XmlSerializer by implementing IXmlSerializable.
 * WriteXml emits each entry as item, key and value elements, using one serializer per type and no
 * namespace declarations, and ReadXml reads that same shape back into the dictionary.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	// A dictionary that XmlSerializer reads and writes: one <item><key>..</key><value>..</value></item> per entry,
	// the key and the value each in the element XmlSerializer gives their type (e.g. <string>, <GameLayoutItem>).
	[XmlRoot("dictionary")]
	public class GameSerializableDicationary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			// Returning null is allowed by the IXmlSerializable contract; no schema is needed for
			// ReadXml and WriteXml to be called.
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			// The flag must be read before Read moves past the start tag, because an empty
			// <dictionary/> has no end tag for the later ReadEndElement to consume.
			bool empty = reader.IsEmptyElement;
			reader.Read();
			if (empty)
			{
				return;
			}

			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				reader.ReadStartElement("item");

				reader.ReadStartElement("key");
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();

				reader.ReadStartElement("value");
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();

				// Dictionary.Add throws on a repeated key, so a document holding two items with
				// the same key fails to load.
				Add(key, value);

				reader.ReadEndElement();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
			XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace keeps xsi and xsd declarations off
			// every key and value element.
			noNamespaces.Add(string.Empty, string.Empty);

			foreach (KeyValuePair<TKey, TValue> pair in this)
			{
				writer.WriteStartElement("item");

				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, pair.Key, noNamespaces);
				writer.WriteEndElement();

				writer.WriteStartElement("value");
				valueSerializer.Serialize(writer, pair.Value, noNamespaces);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}
	}
}
