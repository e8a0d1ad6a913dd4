/*
 * Reads the XML text asset at a Resources path and deserializes its SoundEffects root, with one
 * SFX element per entry, into the SoundEffects array.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("SoundEffects")]
public class SFXCollection {

	[XmlElement("SFX")]
	public SFX[] SoundEffects { get; set; }

	public static SFXCollection LoadFromPath(string path)
	{
		// read text file
		TextAsset text = Resources.Load(path) as TextAsset;
		
		using(TextReader reader = new StringReader(text.text))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(SFXCollection));
			return serializer.Deserialize(reader) as SFXCollection;
		}
	}

}
