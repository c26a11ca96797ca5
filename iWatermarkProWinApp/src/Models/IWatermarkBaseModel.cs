/*
 * Contract shared by watermark models: editable metadata, change notification and cloning, plus
 * ToWatermarkItem, which writes the model's values into a WatermarkItem.
 */
using System;
using System.ComponentModel;

namespace iWatermarkProWinApp.Models
{
    public interface IWatermarkBaseModel : ICloneable, INotifyPropertyChanged
    {
        string Name { get; set; }
        string Modified { get; set; }
        bool IsIPTC { get; set; }
        bool IsDropbox { get; set; }
        string WatermarkFileFullPath { get; }
        bool IsReadOnly { get; set; }
        WatermarkTypes Type { get; set; }

        WatermarkItem ToWatermarkItem(WatermarkItem item);
    }
}
