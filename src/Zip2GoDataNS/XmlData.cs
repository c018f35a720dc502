/*
 * Defines the XML shape read and written by XML_Serializer: a Zip2GoData root holding one
 * CommonFiles element and a list of machine groups, each with its own list of operations. Each
 * public string field becomes a child element of the same name. Machine groups appear as GroupData
 * elements and may be written as nil, while OperationData items are not nullable.
 */
using System;
using System.Xml.Serialization;

namespace Zip2GoDataNS
{
	[XmlRoot(Namespace="", IsNullable=false)]
	public class Zip2GoData
	{	
		public CommonFiles FileData;
		[XmlArrayItem("GroupData", typeof(MachineGroupData), IsNullable=true)]
		public MachineGroupData[] MachineGroups;
	}

	public class CommonFiles
	{	
		public string MCX;
		public string CFG;
		public string MTB;
		public string KMP;
		public string FT;
		public string WorkSpace;
	}

	//Contains all machines group settings.
	public class MachineGroupData
	{
		public string Product;
		public string ProductName;
		public string GroupName;
		public string Comment;
		public string MD;
		public string CD;
		public string PST;
		public string PST_EXE;
		public string ToolLib_INCH;
		public string ToolLib_MM;
		public string MatLib;
		public string MatName;
		public string EventsLibrary;
		public string DefaultsFile;
		public string OperationsFile;
		[XmlArrayItem("OperationData", typeof(OperationData), IsNullable=false)]
		public OperationData[] Operations;
	}

	//Contains all operation group settings.
	public class OperationData
	{
		public string GroupName;
		public string Type;
		public string Comment;
		public string ToolPathName;
		public string PowerLibrary;
		public string CustomToolFile;
		public string CustomLatheToolFile;
		public string STL;
		public string FBMToolTable;
		public string FBMHoleMap;
		public string ManualEntryTextFile;
	}
}
