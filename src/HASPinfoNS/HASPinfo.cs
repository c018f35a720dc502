/*
 * Produces a text report from HASP data. OpenFile creates the report with a file-name and time
 * header, CHook.GetHASPinfo writes an XML file into the temp folder, and WriteFile deserializes it
 * into HASPdata and writes the key number and type, the connect section, the products and the
 * options. The report is closed after each attempt. WriteFile deletes the temp XML whether or not
 * writing succeeded. CreateHASPinfoReport is the only public method and runs these steps in that
 * order, because WriteFile needs both the open writer and the XML.
 */
using System;
using System.IO;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace HASPinfoNS
{
    public class HASPinfo
    {
        private StreamWriter sw;

        private string xmlFileName = @"Zip2Go_HASP.XML";

        public HASPinfo()
        {
            // The bare default name is combined with the temp folder, so FileNameXML points there
            // from construction onward.
            FileNameXML = Path.Combine(PathData.TempFolder, FileNameXML);
        }

        public string ReportFileName { get; private set; }

        private string FileNameXML
        {
            get { return xmlFileName; }
            set { xmlFileName = value; }
        }

        public bool CreateHASPinfoReport(string reportFileName)
        {
            if (!OpenFile(reportFileName))
            {
                return false;
            }

            // This is set only after the report has opened, and is used later in the write-error
            // message.
            ReportFileName = reportFileName;

            try
            {
                CHook.GetHASPinfo(FileNameXML);
            }
            catch
            {
                // If the XML cannot be produced, the report keeps just its header and no message
                // is shown.
                CloseFile();
                return false;
            }

            var bRetVal = WriteFile();
            CloseFile();

            return bRetVal;
        }

        private bool WriteFile()
        {
            if (sw == null)
            {
                return false;
            }

            var bRetVal = false;

            var data = new HASPdata();

            try
            {
                var xdes = new XML_DeSerializer();
                // If deserializing returns false or throws, nothing more is written. The XML is
                // still deleted below, and the method returns false.
                bRetVal = xdes.Deserialize(FileNameXML, ref data);
            }
            catch (Exception ex)
            {
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_READING), FileNameXML), ex);
                bRetVal = false;
            }

            if (bRetVal)
            {
                try
                {
                    sw.WriteLine(string.Format(Resources.Load(ResID.IDS_TXT_HASP), data.Number));
                    sw.WriteLine(string.Format(Resources.Load(ResID.IDS_TXT_HASP_TYPE), data.UserType));

                    // Flags are compared as text, case-insensitively after ToLower. A null field
                    // throws, is caught below, and is reported as a report-creation error.
                    if (data.Timed.ToLower() == "true")
                    {
                        sw.WriteLine(string.Format(Resources.Load(ResID.IDS_TXT_HASP_TIMED), data.Timed));
                    }

                    sw.WriteLine();

                    // DorririaCONNECT

                    sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_CONNECT));

                    if (data.MastercamCONNECT.Enabled.ToLower() == "true")
                    {
                        sw.WriteLine(string.Format(Resources.Load(ResID.IDS_TXT_HASP_EXPIRATION_DATE), data.MastercamCONNECT.ExpirationDate));
                        sw.WriteLine(string.Format(Resources.Load(ResID.IDS_TXT_HASP_EXPIRED), data.MastercamCONNECT.Expired));
                    }
                    else
                    {
                        sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_CONNECT_NONE));
                    }

                    sw.WriteLine();

                    // Products

                    sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_PRODUCTS));

                    sw.WriteLine();

                    // The loop runs from 0 to the upper bound inclusive, so an empty Products
                    // array writes nothing.
                    for (int j = data.Products.GetUpperBound(0), i = 0; i <= j; i++)
                    {
                        sw.Write(data.Products[i].Name);

                        if (data.Products[i].Enabled.ToLower() == "true")
                        {
                            // For example, Version "23" prints ": 23", while "N/A" or "10" prints
                            // the resource version text instead.
                            if (data.Products[i].Version != "N/A" && data.Products[i].Version != "10")
                            {
                                sw.Write(": " + data.Products[i].Version);
                            }
                            else
                            {
                                sw.Write(": " + Resources.Load(ResID.IDS_TXT_HASP_VERSION));
                            }

                            // The level is appended after " - " unless it is "N/A", in which case
                            // the line just ends.
                            if (data.Products[i].Level != "N/A")
                            {
                                sw.WriteLine(" - " + data.Products[i].Level);
                            }
                            else
                            {
                                sw.WriteLine();
                            }
                        }
                        else
                        {
                            sw.WriteLine(" - " + Resources.Load(ResID.IDS_TXT_HASP_PRODUCT_NONE));
                        }
                    }

                    sw.WriteLine();

                    // Options

                    sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_OPTIONS));

                    sw.WriteLine();

                    // The resource text and the value are joined with no separator added.
                    sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_OPTION_SOLIDS) + data.ProductOptions.Solids);
                    sw.WriteLine(Resources.Load(ResID.IDS_TXT_HASP_OPTION_5AXIS) + data.ProductOptions.FiveAxis);


                    sw.WriteLine();

                    bRetVal = true;
                }
                catch (Exception ex)
                {
                    Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), ReportFileName), ex);
                    bRetVal = false;
                }
            }

            // Deletion is attempted on every path through WriteFile and its errors are ignored, so
            // the result depends only on reading and writing.
            try
            {
                if (File.Exists(FileNameXML))
                {
                    File.Delete(FileNameXML);
                }
            }
            catch { }

            return bRetVal;
        }

        private bool OpenFile(string filename)
        {
            try
            {
                sw = File.CreateText(filename);
                // The header is the report's file name, three spaces, then the current local time
                // in parentheses, followed by a blank line.
                sw.Write(Path.GetFileName(filename) + "   (");
                sw.Write(DateTime.Now);
                sw.WriteLine(")");
                sw.WriteLine();
            }
            catch (Exception ex)
            {
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), filename), ex);
                return false;
            }

            return true;
        }

        private void CloseFile()
        {
            if (sw != null)
            {
                sw.Close();
            }
        }
    }
}
