/*
 * Holds a list of name and value strings for display. Unlike the other models it does not derive
 * from BaseModel, and replacing SystemInfoList raises no change notification, so a binding sees
 * only the list it first read and changes to that list's items.
 */
using System.Collections.ObjectModel;

using System.Management;

namespace iWatermarkProWinApp.Models
{
    class  SystemInfoModel
    {
        private ObservableCollection<SystemInfoValue> _systemInfoList;
        public ObservableCollection<SystemInfoValue> SystemInfoList
        {
            get { return _systemInfoList; }
            set { _systemInfoList = value; }
        }
    }

    public class SystemInfoValue
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public SystemInfoValue(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

}
