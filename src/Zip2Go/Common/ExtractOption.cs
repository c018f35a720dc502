namespace Zip2Go.Common
{
    /// <summary>
    /// Which entries the extract dialog asks for; the values are those FormData.FilesOption holds.
    /// </summary>
    public enum ExtractOption
    {
        Selected = 1,
        AllFiles = 2,
        FilterFiles = 3
    }
}
