using iWatermarkProWinApp.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// The IPTC/XMP field set of the metadata panel. Every instance hands out the same rows, read
    /// once from the set saved in the preferences folder, so the grid, the output writer and the
    /// watermark text tags all see the current values; each update saves the set again.
    /// </summary>
    public class IPTCListContainer
    {
        /// <summary>
        /// Rows each metadata range adds: Basic shows the first 13, Professional 26, Corporate all 39.
        /// </summary>
        public const int FieldsPerRange = 13;

        private static readonly object _listLock = new object();
        private static List<IPTCModel> _iptcList;

        private static string SetFilePath
        {
            get { return Path.Combine(globalDefines.GetPreferencesFolderFullyQualifiedPath(), "IPTCXMPMetadata" + globalDefines.IWMKMetaSetExtension); }
        }

        /// <summary>
        /// A new list over the shared rows, all 39 in range order.
        /// </summary>
        public List<IPTCModel> IPTCList
        {
            get
            {
                lock (_listLock)
                {
                    if (_iptcList == null)
                    {
                        _iptcList = CreateFields();
                        LoadSavedSet();
                    }
                    return new List<IPTCModel>(_iptcList);
                }
            }
        }

        /// <summary>
        /// How many rows a MetadataRange.Ranges value shows.
        /// </summary>
        public static int GetRangeCount(int range)
        {
            return (range + 1) * FieldsPerRange;
        }

        public static void UpdateSettingsIPTCGridCellValue(int id, string value)
        {
            new IPTCListContainer().IPTCList[id].IPTCvalue = value;
            SaveSet();
        }

        public static void UpdateSettingsForIPTCEnabled(int index, bool enabled)
        {
            new IPTCListContainer().IPTCList[index].IPTCenabled = enabled;
            SaveSet();
        }

        /// <summary>
        /// Takes the values and switches of the given rows (matched by core key) as the current set
        /// and saves it.
        /// </summary>
        public static void PrserveAllIPTCValues(List<IPTCModel> iptcList)
        {
            List<IPTCModel> current = new IPTCListContainer().IPTCList;
            foreach (IPTCModel item in iptcList)
            {
                IPTCModel row = current.Find(r => r.IPTCcoreKey == item.IPTCcoreKey);
                row.IPTCvalue = item.IPTCvalue;
                row.IPTCenabled = item.IPTCenabled;
            }
            SaveSet();
        }

        private static void SaveSet()
        {
            Directory.CreateDirectory(globalDefines.GetPreferencesFolderFullyQualifiedPath());
            IWKMetadataImportExport.Instance.exportToXML(SetFilePath, (int)MetadataRange.Ranges.Corporate, _iptcList.Select(row => row.IPTCvalue).ToArray());
        }

        /// <summary>
        /// Applies the saved set, if any, and fills the state and city pick lists for its country.
        /// </summary>
        private static void LoadSavedSet()
        {
            if (File.Exists(SetFilePath))
            {
                try
                {
                    IWKMetadataImportExport.Instance.ImportMetadataFromXML(SetFilePath, (int)MetadataRange.Ranges.Corporate, _iptcList);
                }
                catch (Exception e)
                {
                    LogManager.GetInstance().GoLogMessage("Error reading the saved IPTC/XMP set '" + SetFilePath + "': " + e.Message, globalDefines.pLogStatus.WRITE_IPTC_LOG, true);
                }
            }
            string country = _iptcList.Find(row => row.IPTCcoreKey == "CountryPrimaryLocationName").IPTCvalue;
            _iptcList.Find(row => row.IPTCcoreKey == "Province/State").IPTCStringList = CountriesStatesCities.GetStatesList(country);
            _iptcList.Find(row => row.IPTCcoreKey == "City").IPTCStringList = CountriesStatesCities.GetCitiesList(country);
        }

        /// <summary>
        /// The 39 IIM fields, Basic first, then Professional, then Corporate: title, core key,
        /// Magick.NET IptcTag, IIM length limit, cell kind and pick list.
        /// </summary>
        private static List<IPTCModel> CreateFields()
        {
            List<IPTCModel> fields = new List<IPTCModel>();
            void Add(string title, string coreKey, string mapping, int maxCharacters, string displayAs = "TextBox", List<string> pickList = null)
            {
                fields.Add(new IPTCModel() { ID = fields.Count, IPTCtitle = title, IPTCcoreKey = coreKey, IPTCmapping = mapping, IPTCmaxCharacters = maxCharacters, DisplayAs = displayAs, IPTCStringList = pickList });
            }

            Add("Title", "ObjectName", "Title", 64);
            Add("Headline", "Headline", "Headline", 256);
            Add("Description", "Caption/Abstract", "Caption", 2000);
            Add("Keywords", "Keywords", "Keyword", 2000);
            Add("Creator", "By-line", "Byline", 32);
            Add("Copyright Notice", "CopyrightNotice", "CopyrightNotice", 128);
            Add("Credit Line", "Credit", "Credit", 32);
            Add("Source", "Source", "Source", 32);
            Add("Date Created", "DateCreated", "CreatedDate", 8, "DatePicker");
            Add("Country", "CountryPrimaryLocationName", "Country", 64, "ComboBox", CountriesStatesCities.GetCountriesList());
            Add("State/Province", "Province/State", "ProvinceState", 32, "ComboBox");
            Add("City", "City", "City", 32, "ComboBox");
            Add("ISO Country Code", "Country/PrimaryLocationCode", "CountryCode", 3, "ComboBox", globalDefines.GetCountryCodeList());

            Add("Creator's Job Title", "By-lineTitle", "BylineTitle", 32);
            Add("Description Writer", "Writer/Editor", "CaptionWriter", 32);
            Add("Sublocation", "Sub-location", "SubLocation", 32);
            Add("Instructions", "SpecialInstructions", "SpecialInstructions", 256);
            Add("Job Identifier", "OriginalTransmissionReference", "OriginalTransmissionReference", 32);
            Add("Category", "Category", "Category", 3);
            Add("Supplemental Categories", "SupplementalCategories", "SupplementalCategories", 32);
            Add("Urgency", "Urgency", "Priority", 1, "ComboBox", new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8" });
            Add("Intellectual Genre", "ObjectAttributeReference", "ObjectAttribute", 68, "ComboBox", globalDefines.GetIntellectualGenreList().Where((genre, i) => i % 2 == 0).ToList());
            Add("Subject Code", "SubjectReference", "SubjectReference", 236);
            Add("Contact", "Contact", "Contact", 128);
            Add("Release Date", "ReleaseDate", "ReleaseDate", 8, "DatePicker");
            Add("Expiration Date", "ExpirationDate", "ExpirationDate", 8, "DatePicker");

            Add("Time Created", "TimeCreated", "CreatedTime", 11);
            Add("Release Time", "ReleaseTime", "ReleaseTime", 11);
            Add("Expiration Time", "ExpirationTime", "ExpirationTime", 11);
            Add("Edit Status", "EditStatus", "EditStatus", 64);
            Add("Editorial Update", "EditorialUpdate", "EditorialUpdate", 2);
            Add("Fixture Identifier", "FixtureIdentifier", "FixtureIdentifier", 32);
            Add("Object Cycle", "ObjectCycle", "ObjectCycle", 1, "ComboBox", new List<string>() { "a", "p", "b" });
            Add("Action Advised", "ActionAdvised", "ActionAdvised", 2);
            Add("Reference Service", "ReferenceService", "ReferenceService", 10);
            Add("Reference Date", "ReferenceDate", "ReferenceDate", 8, "DatePicker");
            Add("Reference Number", "ReferenceNumber", "ReferenceNumber", 8);
            Add("Image Type", "ImageType", "ImageType", 2);
            Add("Image Orientation", "ImageOrientation", "ImageOrientation", 1, "ComboBox", new List<string>() { "P", "L", "S" });
            return fields;
        }
    }
}
