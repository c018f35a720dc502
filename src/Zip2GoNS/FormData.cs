/*
 * Holds the extract choices the dialog fills in for its caller: destination, overwrite, skip-older
 * and folder-name flags, file option code, mask, and whether a folder was created.
 */
namespace Zip2GoNS{
    public class FormData{
        public FormData(){
            IsNewFolder = false; 
        }

        #region Properties
        public string ExtractToPath { get; set; }
        public bool OverwriteFiles { get; set; }
        public bool SkipOlderFiles { get; set; }
        public bool UseFolderNames { get; set; }
        public int FilesOption { get; set; }
        public string FileSpec { get; set; }
        public bool IsNewFolder { get; set; }
        #endregion
    }
}
