/*
 * Maps symbolic names to the integer keys of string-table entries, grouped by where the text is
 * shown: general and unit labels, hasp key details, system information, errors, messages, status
 * bar, dialogs, main window, menus, configuration, tooltips and monitor data. Each value is a
 * lookup key, so it must equal the number of the resource entry it names, or the lookup returns
 * some other text or none. The fields are static but neither const nor readonly, so other
 * assemblies read them at run time and any code can reassign one, which changes what every later
 * lookup through that field gets.
 */
namespace Zip2Go.Common.Resources
{
    /// <summary>
    /// With a private constructor and the sealed modifier, the class can be neither created nor
    /// derived from outside itself, and it is used only through its static fields.
    /// </summary>
    public sealed class ResID
    {
        private ResID(){ }
        // String Table IDs for All Applications.
        public static int IDS_START_MESSAGE_WARNING = 2;
        /// <summary>
        /// This first group uses 2, 3 and 100–103. The numbers 4–99 and 104–199 have no field, so
        /// new general entries can go there without touching another block.
        /// </summary>
        public static int IDS_DLL_NAME = 3;
        public static int IDS_NETHOOKNAME = 100;
        public static int IDS_TITLE_MAINFORM = 101;
        public static int IDS_FILE_DESCRIPTION = 102;
        public static int IDS_NETHOOKDESC = 103;
        // String Table IDs for Determining Unit Dependencies (200-299)
        public static int IDS_TXT_INCH = 210;
        /// <summary>
        /// The unit labels take 210–212, and 200–209 have no field.
        /// </summary>
        public static int IDS_TXT_MM = 211;
        public static int IDS_TXT_UNITS = 212;

        // Hasp Key Info (230 - 299)
        public static int IDS_TXT_HASP = 230;
        /// <summary>
        /// The hasp IDs count up from 230 in the order they are declared, except that no field
        /// holds 242, so IDS_TXT_HASP_OPTION_5AXIS is 243 and not the number after 241.
        /// </summary>
        public static int IDS_TXT_HASP_TYPE = 231;
        public static int IDS_TXT_HASP_TIMED = 232;
        public static int IDS_TXT_HASP_EXPIRATION_DATE = 233;
        public static int IDS_TXT_HASP_EXPIRED = 234;
        public static int IDS_TXT_HASP_CONNECT = 235;
        public static int IDS_TXT_HASP_CONNECT_NONE = 236;
        public static int IDS_TXT_HASP_PRODUCTS = 237;
        public static int IDS_TXT_HASP_VERSION = 238;
        public static int IDS_TXT_HASP_NA = 239;
        public static int IDS_TXT_HASP_OPTIONS = 240;
        public static int IDS_TXT_HASP_OPTION_SOLIDS = 241;
        public static int IDS_TXT_HASP_OPTION_5AXIS = 243;
        public static int IDS_TXT_HASP_PRODUCT_NONE = 244;
        /// <summary>
        /// Declared with the hasp entries but numbered 267, which lies between the product-type IDs
        /// (253–261) and the version IDs (272–275). A new ID anywhere in 230–299 has to avoid all
        /// three groups.
        /// </summary>
        public static int IDS_TXT_HASP_LICENSE_CNT = 267;

        // System Info Building
        public static int IDS_PRODUCT_TYPE_DESIGN = 253;
        /// <summary>
        /// The product-type IDs are consecutive from 253 to 261, with IDS_PRODUCT_TYPE_UNKNOWN
        /// last. A new product type must therefore take a free number such as 262, or UNKNOWN has
        /// to be renumbered together with its resource entry.
        /// </summary>
        public static int IDS_PRODUCT_TYPE_MILL = 254;
        public static int IDS_PRODUCT_TYPE_ROUTER = 255;
        public static int IDS_PRODUCT_TYPE_LATHE = 256;
        public static int IDS_PRODUCT_TYPE_WIRE = 257;
        public static int IDS_PRODUCT_TYPE_ART = 258;
        public static int IDS_PRODUCT_TYPE_MILLTURN = 259;
        public static int IDS_PRODUCT_TYPE_MCAMFORSW = 260;
        public static int IDS_PRODUCT_TYPE_UNKNOWN = 261;

        // Version and PCL Info
        public static int IDS_X_VERSION = 272;        // Version String (like 20)
        public static int IDS_X_VERSION_MAJOR = 273; // 2020
        public static int IDS_X_VERSION_MR = 274;   // R1
        public static int IDS_X_VERSION_SP = 275;   // SP0

        // String Table IDs DataErrors (1000's)
        public static int IDS_ERROR = 1000;
        public static int IDS_ERROR_FATAL = 1001;
        public static int IDS_ERROR_RESOURCE = 1002;
        public static int IDS_ERROR_GET_RESOURCE = 1003;
        public static int IDS_ERROR_CREATING = 1004;
        public static int IDS_ERROR_READING = 1005;
        public static int IDS_ERROR_MCX_SCAN = 1006;
        public static int IDS_ERROR_OPENFILE = 1007;
        public static int IDS_ERROR_INVALIDFOLDER = 1008;
        public static int IDS_ERROR_UNKNOWN = 1009;
        /// <summary>
        /// The error IDs use the 1000s block. No field holds 1010 or 1011, so the list jumps from
        /// IDS_ERROR_UNKNOWN (1009) to 1012 and then runs on consecutively to 1018.
        /// </summary>
        public static int IDS_ERROR_INVALIDSETTING = 1012;
        public static int IDS_ERROR_VALUEOUTOFRANGE = 1013;
        public static int IDS_ERROR_CREATINGFOLDER = 1014;
        public static int IDS_ERROR_FOLDERNOTEXIST = 1015;
        public static int IDS_ERROR_WILLUSEFOLDER = 1016;
        public static int IDS_ERROR_INVALIDCHARSINPATH = 1017;
        public static int IDS_ERROR_FILENOTFOUND = 1018;

        // String Table IDs for General Info
        public static int IDS_WARNING = 1020;

        // String Table IDs for Messages...
        public static int IDS_MSG_FILE_EXISTS = 1051;
        /// <summary>
        /// The message IDs begin at 1051. No field holds 1054, 1065–1068, 1071 or 1076, and the
        /// last entry in the block is 1083.
        /// </summary>
        public static int IDS_MSG_REPLACE_FILE = 1052;
        public static int IDS_MSG_OVERWRITE_FILE = 1053;

        public static int IDS_MSG_EXPANDSELECTION = 1055;
        public static int IDS_MSG_CANCEL = 1056;
        public static int IDS_MSG_CANCELQUESTION = 1057;
        public static int IDS_MSG_SELECTEXTRACTFOLDER = 1058;
        public static int IDS_MSG_SELECTDESTFOLDER = 1059;
        public static int IDS_MSG_SELECTFOLDERADD = 1060;

        public static int IDS_MSG_DESTCOPY = 1061;
        public static int IDS_MSG_DESTMOVE = 1062;

        public static int IDS_MSG_EXTRACTFILE = 1063;
        public static int IDS_MSG_EXTRACTING = 1064;

        public static int IDS_MSG_FILECOMMENT = 1069;
        public static int IDS_MSG_PLEASEOPENFILE = 1070;

        public static int IDS_MSG_NO_FILE = 1072;
        public static int IDS_MSG_ZIP_SIZE_BYTES = 1073;
        public static int IDS_MSG_ZIP_SIZE_KILOBYTES = 1074;

        public static int IDS_MSG_CREATEFOLDER = 1075;

        /// <summary>
        /// The three file-filter names (1077, 1080, 1081) are separate entries, so each filter's
        /// text can be changed without affecting the others.
        /// </summary>
        public static int IDS_MSG_FILESFILTERNAME_ZIP = 1077;
        public static int IDS_MSG_OPENZ2GFILE = 1078;
        public static int IDS_MSG_SAVEZ2GFILE = 1079;
        public static int IDS_MSG_FILESFILTERNAME_ZIP2GO = 1080;
        public static int IDS_MSG_FILESFILTERNAME_MCAMCONTENT = 1081;
        public static int IDS_MSG_CURRENTFILENOTSAVED = 1082;
        public static int IDS_MSG_MUSTSAVECURRENTFILE = 1083;
        // String Table IDs for Status Bar
        public static int IDS_SB_SYSTEMREPORT = 1101;
        /// <summary>
        /// The status-bar IDs run 1101–1108 and then 1113–1116, and no field holds 1109–1112. The
        /// _BYTES and _KILOBYTES pair here (1107, 1108) is separate from the message pair at 1073
        /// and 1074, so each of the four strings is looked up on its own.
        /// </summary>
        public static int IDS_SB_FILEREPORT = 1102;
        public static int IDS_SB_SIMREPORT = 1103;
        public static int IDS_SB_CREATINGZ2G = 1104;
        public static int IDS_SB_ADDINGGRP = 1105;
        public static int IDS_SB_ADDINGFILE = 1106;
        public static int IDS_SB_SELECTED_FILES_BYTES = 1107;
        public static int IDS_SB_SELECTED_FILES_KILOBYTES = 1108;
        public static int IDS_SB_COLLECTINGDATA = 1113;
        public static int IDS_SB_COMPRESSREPORT = 1114;
        public static int IDS_SB_PROCESS_ASSOCIATED_FILES = 1115;
        public static int IDS_SB_READY = 1116;
        // String Table IDs For Dialog Boxes
        public static int IDS_TITLE_ABOUT = 2011;
        /// <summary>
        /// The dialog-box IDs fall in 2011–2025. No field holds 2013, 2014, 2023 or 2024.
        /// </summary>
        public static int IDS_LABEL_COPYRIGHT = 2012;
        public static int IDS_TITLE_CONFIGURE = 2015;
        public static int IDS_LABEL_OUTPUTFOLDER = 2016;
        public static int IDS_LABEL_RECENTFILES = 2017;
        /// <summary>
        /// IDS_LABEL_RECENTFILES and IDS_LABEL_RECENTFILES1 both hold 2017, so either name loads
        /// the same entry. IDS_LABEL_RECENTFILES2 takes the next number, 2018.
        /// </summary>
        public static int IDS_LABEL_RECENTFILES1 = 2017;
        public static int IDS_LABEL_RECENTFILES2 = 2018;
        public static int IDS_LABEL_VIEWTYPES = 2019;
        public static int IDS_BTN_BROWSE = 2020;
        public static int IDS_MSG_Z2GFOLDER = 2021;
        public static int IDS_LABEL_PROMPTONDIRTYFILE = 2022;
        public static int IDS_TITLE_VIEW_DIALOG = 2025;

        // String Table IDs for Main Window
        public static int IDS_TITLE_ZIP2GO = 2100;
        /// <summary>
        /// The main-window IDs are 2100 and 2101, then the list-column headers take 2110–2115.
        /// </summary>
        public static int IDS_BTN_CREATE = 2101;
        public static int IDS_COL_NAME = 2110;
        public static int IDS_COL_PATH = 2111;
        public static int IDS_COL_TYPE = 2112;
        public static int IDS_COL_MODIFIED = 2113;
        public static int IDS_COL_SIZE = 2114;
        public static int IDS_COL_PACKED = 2115;
        // String Table IDs for Menus
        public static int IDS_MENU_FILE = 2120;
        /// <summary>
        /// Each menu group starts on a multiple of ten: file at 2120, select at 2131, command at
        /// 2140, configure at 2150 and help at 2160. Each group's items follow their header,
        /// counting up by one.
        /// </summary>
        public static int IDS_MENU_FILE_NEW = 2121;
        public static int IDS_MENU_FILE_OPEN = 2122;
        public static int IDS_MENU_FILE_CLOSE = 2123;
        public static int IDS_MENU_FILE_MANAGE = 2124;
        public static int IDS_MENU_MANAGE_MOVE = 2125;
        public static int IDS_MENU_MANAGE_COPY = 2126;
        public static int IDS_MENU_MANAGE_DELETE = 2127;
        public static int IDS_MENU_FILE_MAIL = 2128;
        public static int IDS_MENU_FILE_RECENT = 2129;
        public static int IDS_MENU_FILE_EXIT = 2130;
        /// <summary>
        /// Declared with the file and manage items but numbered 2137, after the select-menu IDs
        /// 2131–2135. The order of declarations here does not follow numeric order, so check the
        /// numbers rather than the position when adding an entry.
        /// </summary>
        public static int IDS_MENU_MANAGE_RENAME = 2137;

        public static int IDS_MENU_SELECT = 2131;
        public static int IDS_MENU_SELECT_SELECTALL = 2132;
        public static int IDS_MENU_SELECT_UNSELECTALL = 2133;
        public static int IDS_MENU_SELECT_INVERTSELECTION = 2134;
        public static int IDS_MENU_SELECT_SELECTGROUP = 2135;

        public static int IDS_MENU_COMMAND = 2140;
        public static int IDS_MENU_COMMAND_EXTRACT = 2141;
        public static int IDS_MENU_COMMAND_DELETE = 2142;
        public static int IDS_MENU_COMMAND_ADDFILE = 2143;
        public static int IDS_MENU_COMMAND_ADDFOLDER = 2144;
        public static int IDS_MENU_COMMAND_EDITCOMMENT = 2145;

        public static int IDS_MENU_CONFIGURE = 2150;
        public static int IDS_MENU_HELP = 2160;
        public static int IDS_MENU_SELECTHELP = 2161;
        public static int IDS_MENU_ABOUT = 2162;

        // String Table IDs for Configuration
        public static int IDS_GRPBOX_MACHGRPTYPES = 2170;
        /// <summary>
        /// Each configuration group box takes a round number (2170, 2180), and its check boxes
        /// follow it consecutively: 2171–2176 and 2181–2188.
        /// </summary>
        public static int IDS_CBOX_GRP_MILL = 2171;
        public static int IDS_CBOX_GRP_LATHE = 2172;
        public static int IDS_CBOX_GRP_ROUTER = 2173;
        public static int IDS_CBOX_GRP_WIRE = 2174;
        public static int IDS_CBOX_GRP_ART = 2175;
        public static int IDS_CBOX_GRP_MILL_TURN = 2176;
        public static int IDS_GRPBOX_FILEOPTIONS = 2180;
        public static int IDS_CBOX_PSTFILES = 2181;
        public static int IDS_CBOX_NCFILES = 2182;
        public static int IDS_CBOX_TOOLLIBS = 2183;
        public static int IDS_CBOX_MATLIBS = 2184;
        public static int IDS_CBOX_CONFIGFILES = 2185;
        public static int IDS_CBOX_TOOLPOWERLIBS = 2186;
        public static int IDS_CBOX_POWERLIBS = 2187;
        public static int IDS_CBOX_ATPFILES = 2188;

        // String Table IDs for Extraction Dialog
        public static int IDS_EXTRACT_DIALOG_TITLE = 2200;
        /// <summary>
        /// The extraction-dialog IDs are 2200 and 2201, then 2204–2213. No field holds 2202 or
        /// 2203.
        /// </summary>
        public static int IDS_EXTRACT_BUTTON_EXTRACT = 2201;
        public static int IDS_FILES_GROUP = 2204;
        public static int IDS_FILES_OPTION1 = 2205;
        public static int IDS_FILES_OPTION2 = 2206;
        public static int IDS_FILES_OPTION3 = 2207;
        public static int IDS_CHECKBOX_OPTION1 = 2208;
        public static int IDS_CHECKBOX_OPTION2 = 2209;
        public static int IDS_CHECKBOX_OPTION3 = 2210;
        public static int IDS_NO_MATCHING_FILES = 2211;
        public static int IDS_NO_FILE_MASK = 2212;
        public static int IDS_EXTRACT_TO = 2213;

        // String Table IDs for New Folder Dialog
        public static int IDS_NEW_FOLDER_DIALOG_TITLE = 2300;
        public static int IDS_CURRENT_FOLDER = 2301;
        public static int IDS_NEW_FOLDER = 2302;

        // String Table IDs for Rename Dialog
        public static int IDS_RENAME_DIALOG_TITLE = 2350;
        /// <summary>
        /// The rename-dialog block, 2350–2354, also holds the two failure messages for overwriting
        /// and renaming a file.
        /// </summary>
        public static int IDS_RENAME_DIALOG_FROM = 2351;
        public static int IDS_RENAME_DIALOG_TO = 2352;
        public static int IDS_FILE_OVERWRITE_FAILED = 2353;
        public static int IDS_FILE_RENAME_FAILED = 2354;

        // String Table IDs for ToolTips
        public static int IDS_TOOLTIP_BTN_CREATE_ZIP2GO = 2360;
        /// <summary>
        /// The tooltip IDs run 2360–2365. IDS_EXTRACT_TOOLTIP_EXTRACT has a different name prefix
        /// but its number, 2365, puts it in this same block.
        /// </summary>
        public static int IDS_TOOLTIP_BTN_OK = 2361;
        public static int IDS_TOOLTIP_BTN_CANCEL = 2362;
        public static int IDS_TOOLTIP_BTN_HELP = 2363;
        public static int IDS_TOOLTIP_BTN_EXIT = 2364;
        public static int IDS_EXTRACT_TOOLTIP_EXTRACT = 2365;
        // String Table IDs for System Info Building
        public static int IDS_TXT_VIDEO_CARD = 2400;
        /// <summary>
        /// The system-information labels are consecutive from 2400 to 2422. No field holds 2423,
        /// and IDS_TXT_OS_LANGUAGE follows at 2424.
        /// </summary>
        public static int IDS_TXT_VIDEO_MEMORY = 2401;
        public static int IDS_TXT_VIDEO_DRIVER = 2402;
        public static int IDS_TXT_VIDEO_DRIVER_VERSION = 2403;
        public static int IDS_TXT_VIDEO_DRIVER_DATE = 2404;
        public static int IDS_TXT_VIDEO_RESOLUTION = 2405;
        public static int IDS_TXT_SYSTEM_MFG = 2406;
        public static int IDS_TXT_SYSTEM_MODEL = 2407;
        public static int IDS_TXT_PROCESSOR = 2408;
        public static int IDS_TXT_PROCESSOR_DESCRIPTION = 2409;
        public static int IDS_TXT_PROCESSOR_L2CACHESIZE = 2410;
        public static int IDS_TXT_PROCESSOR_L3CACHESIZE = 2411;
        public static int IDS_TXT_DISK_MAIN_AND_TEMP_DRIVE = 2412;
        public static int IDS_TXT_DISK_MAIN_DRIVE = 2413;
        public static int IDS_TXT_DISK_TEMP_DRIVE = 2414;
        public static int IDS_TXT_DISK_CAPACITY = 2415;
        public static int IDS_TXT_DISK_FREE = 2416;
        public static int IDS_TXT_MEMORY_TOTAL = 2417;
        public static int IDS_TXT_MEMORY_TOTAL_FREE = 2418;
        public static int IDS_TXT_MEMORY_VIRTUAL = 2419;
        public static int IDS_TXT_MEMORY_MAX_PROCESS = 2420;
        public static int IDS_TXT_MEMORY_PAGING_FILES_FREE = 2421;
        public static int IDS_TXT_LAST_BOOT_TIME = 2422;
        public static int IDS_TXT_OS_LANGUAGE = 2424;

        // Monitor Info
        public static int IDS_TXT_MONITOR_DATA = 2525;
        /// <summary>
        /// The monitor-data labels are consecutive from 2525 to 2529.
        /// </summary>
        public static int IDS_TXT_MONITOR_DESCRIPTION = 2526;
        public static int IDS_TXT_MONITOR_SCREEN_WIDTH = 2527;
        public static int IDS_TXT_MONITOR_SCREEN_HEIGHT = 2528;
        public static int IDS_TXT_MONITOR_PRIMARY = 2529;

        // String Table IDs For Post Form Dialog
        public static int IDS_TITLE_SELECT_POST_FORM = 2600;
    }
}
