using System;
using System.IO;
using System.Xml.Serialization;

namespace Zip2GoNS
{
	/// <summary>
	/// Class used for reading the HASP license and product
	/// information from an XML data file.
	/// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
	public class HASPdata
	{
		/// <summary>
		/// All fields are strings, so numbers and flags arrive as raw text and each caller parses
		/// them. XmlSerializer matches public fields to elements by name, so renaming a field
		/// changes the XML it reads.
		/// </summary>
		public string Number;
        public string Type;
		public string UserType;
		public string Timed;
        public string DaysLeft;
        public MastercamCONNECT MastercamCONNECT;

        /// <summary>
        /// The Products element wraps repeated Product elements, and null items are not allowed.
        /// </summary>
        [XmlArrayItem("Product", IsNullable = false)] 
		public  ProductItem[] Products;
        public ProductOptions ProductOptions;

	}

	public class ProductItem
	{
		public string Name;
		public string Enabled;
		public string Version;
		public string Level;
        public string LicenseCount;

	}

    public class MastercamCONNECT
    {
        public string Enabled;
        public string DaysLeft;
        public string ExpirationDate;
        public string Expired;
    }

    public class ProductOptions
    {
        public string Solids;
        public string FiveAxis;
    }

	/// <summary>
	/// Class used to unserialize the XML data to get the HASP information back into
    /// the main Z2G program.
    /// Params are the XML data file and reference to class used for storing HASP info.
	/// </summary>
	public class XML_DeSerializer
	{
        /// <summary>
        /// Returns false if the file is missing, no serializer is available, or reading throws; in
        /// those cases simData keeps its incoming value. If deserialization yields null, simData is
        /// set to null and false is returned.
        /// </summary>
        public bool Deserialize(string XMLfilename, ref HASPdata simData)
		{
			bool isOK = false;
			if (File.Exists(XMLfilename))
			{
                XmlSerializer deSerializer = XmlSerializerCache.CreateDefaultXmlSerializer(typeof(HASPdata));
                if (deSerializer != null)
                {
                    //Read the data
                    try
                    {
                        using (StreamReader xmlFile = new StreamReader(XMLfilename))
                        {
                            simData = (HASPdata)deSerializer.Deserialize(xmlFile);
                            isOK = (simData != null);
                        }
                    }
                    catch (IOException) { /* Nothing to do. Messages will appear when trying to read the files*/	}
                    catch (Exception) { /* Nothing to do. Messages will appear when trying to read the files*/	}
                }
			}
			return isOK;
		}
	}
}
