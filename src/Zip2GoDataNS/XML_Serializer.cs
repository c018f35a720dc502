/*
 * Reads and writes Zip2GoData as XML through XmlSerializer, passing the data through the static
 * z2gData field that all instances share. Serialize(path) writes whatever z2gData holds, and
 * Deserialize(path) replaces it, setting it to null after showing an error. The parameterless pair
 * use Zip2Go.XML in the temp folder: Serialize() writes a new empty Zip2GoData there and lets
 * exceptions propagate, and Deserialize() reads that file back.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Zip2GoDataNS;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace Zip2GoDataNS
{
	public class XML_Serializer
	{
		string _XML_FILE = Path.Combine(Path.GetTempPath(), "Zip2Go.XML");

		//static member for passing....
		public static Zip2GoData z2gData;

		public void Serialize(string XMLfilename)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Zip2GoData));
				TextWriter writer = new StreamWriter(XMLfilename);
				serializer.Serialize(writer, z2gData);
				writer.Close();
			}
			catch(Exception e)
			{
				string msg = Resources.Load(ResID.IDS_ERROR_CREATING) + "\n\n" + XMLfilename;
				Messages.ExceptionMsgBox(msg, e);
			}
		}

		public Zip2GoData Deserialize(string XMLfilename)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Zip2GoData));
				using(TextReader reader = new StreamReader(XMLfilename))
				{
					z2gData = (Zip2GoData) serializer.Deserialize(reader);
				}
			}
			catch(Exception e)
			{
				string msg = Resources.Load(ResID.IDS_ERROR_READING) + "\n\n" + XMLfilename;
				Messages.ExceptionMsgBox(msg, e);
				z2gData = null;
			}
			return z2gData;
		}

		public void Serialize()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Zip2GoData));
			TextWriter writer = new StreamWriter(_XML_FILE);
			Zip2GoData emptyData = new Zip2GoData();
			serializer.Serialize(writer, emptyData);
			writer.Close();
		}

		public Zip2GoData Deserialize()	{ return Deserialize(_XML_FILE); }
	}
}
