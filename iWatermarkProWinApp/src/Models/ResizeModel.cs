/*
 * Holds the resize-tab settings bound by the view: whether resizing is on, the bounding width and
 * height, the resize option, a resample resolution and a list of named size presets. Setters skip
 * unchanged values, raise PropertyChanged, and write to PersistentProps only when the stored value
 * differs; width and height also call iWatermarkPro.SaveSettingsforShellExtension. Presets and
 * dimensions drive each other. Choosing a preset copies its width and height through the dimension
 * setters, and entering a dimension that no longer matches the selected preset switches the
 * selection to ResizingPresets[0]. The IDataErrorInfo indexer reports out-of-range dimensions.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Represents Resize images tab settings
    /// </summary>
    public class ResizeModel : BaseModel, IDataErrorInfo
    {
        /// <summary>
        /// Held and announced only; not persisted in this class.
        /// </summary>
        private bool _isResizeImagesEnabled;
        /// <summary>
        /// Set this to true to enable resizing of images
        /// </summary>
        public bool IsResizeImagesEnabled
        {
            get { return _isResizeImagesEnabled; }
            set
            {
                if (_isResizeImagesEnabled == value)
                    return;
                _isResizeImagesEnabled = value;
                OnPropertyChanged(PropertyNames.IsResizeImagesEnabled);
            }
        }

        private int _resizeImageWithinWidth;
        public int ResizeImageWithinWidth
        {
            get { return _resizeImageWithinWidth; }
            set
            {
                if (_resizeImageWithinWidth == value)
                    return;

                _resizeImageWithinWidth = value;
                OnPropertyChanged(PropertyNames.ResizeImageWithinWidth);

                // Out-of-range values stay in the field so the indexer can flag them, but they are
                // neither saved nor allowed to change the preset selection; for example, 0 or
                // 10000 returns here.
                if (_resizeImageWithinWidth < 1 || _resizeImageWithinWidth > 9999) return;

                if (PersistentProps.ResizeImageWithinWidth != _resizeImageWithinWidth)
                {
                    PersistentProps.ResizeImageWithinWidth = _resizeImageWithinWidth;
                    PersistentProps.Save();
                    iWatermarkPro.SaveSettingsforShellExtension();

                }
                //reset selected preset when the new value wont match it
                if (SelectedResizingPreset != null &&
                    SelectedResizingPreset.Width != _resizeImageWithinWidth)
                {
                    // Assigning through the setter runs that preset's change handling, which
                    // applies its width and height unless its name is
                    // globalDefines.resizeImageOther.
                    SelectedResizingPreset = ResizingPresets[0];
                }
            }
        }

        private int _resizeImageWithinHeight;
        public int ResizeImageWithinHeight
        {
            get { return _resizeImageWithinHeight; }
            set
            {
                if (_resizeImageWithinHeight == value)
                    return;

                _resizeImageWithinHeight = value;
                OnPropertyChanged(PropertyNames.ResizeImageWithinHeight);

                // Same 1 to 9999 gate as the width.
                if (_resizeImageWithinHeight < 1 || _resizeImageWithinHeight > 9999) return;

                if (PersistentProps.ResizeImageWithinHeight != _resizeImageWithinHeight)
                {

                    PersistentProps.ResizeImageWithinHeight = _resizeImageWithinHeight;
                    PersistentProps.Save();
                    iWatermarkPro.SaveSettingsforShellExtension();

                }
                //reset selected preset when the new value wont match it
                if (SelectedResizingPreset != null && 
                    SelectedResizingPreset.Height != _resizeImageWithinHeight)
                {
                    SelectedResizingPreset = ResizingPresets[0];
                }
            }
        }



        private bool _isResampleImagesResolutionEnabled;

        public bool IsResampleImagesResolutionEnabled
        {
            get { return _isResampleImagesResolutionEnabled; }
            set
            {
                if (_isResampleImagesResolutionEnabled == value)
                    return;

                _isResampleImagesResolutionEnabled = value;
                OnPropertyChanged(PropertyNames.IsResampleImagesResolutionEnabled);

                // Persisted with the same compare-then-save step as the other settings.
                if (PersistentProps.IsResampleImagesResolutionEnabled != _isResampleImagesResolutionEnabled)
                {
                    PersistentProps.IsResampleImagesResolutionEnabled = _isResampleImagesResolutionEnabled;
                    PersistentProps.Save();
                }
            }
        }

        private ObservableCollection<string> _resizingOptions;
        /// <summary>
        /// Not persisted; its order matters because the saved option index is a position in this
        /// list.
        /// </summary>
        public ObservableCollection<string> ResizingOptions
        {
            get { return _resizingOptions; }
            set
            {
                if (object.Equals(_resizingOptions, value))
                    return;
                _resizingOptions = value;
                OnPropertyChanged(PropertyNames.ResizingOptions);
            }
        }

        private string _selectedResizingOption;

        public string SelectedResizingOption
        {
            get { return _selectedResizingOption; }
            set
            {
                if (string.Equals(_selectedResizingOption, value, StringComparison.Ordinal))
                    return;

                _selectedResizingOption = value;
                OnPropertyChanged(PropertyNames.SelectedResizingOption);

                // IndexOf gives -1 when the text is not in ResizingOptions, and that -1 is what
                // gets saved as the index.
                if (!string.Equals(PersistentProps.comboBoxSizingOption, _selectedResizingOption, StringComparison.Ordinal))
                {
                    PersistentProps.comboBoxSizingOption = _selectedResizingOption;
                    // The run picks the resize kind by the option's position in ResizingOptions.
                    PersistentProps.comboBoxSizingOptionSelectedIndex = ResizingOptions.IndexOf(_selectedResizingOption);
                    PersistentProps.Save();
                }

            }
        }


        private ObservableCollection<ResizingPreset> _resizingPresets;
        public ObservableCollection<ResizingPreset> ResizingPresets
        {
            get { return _resizingPresets; }
            set
            {
                if (object.Equals(_resizingPresets, value))
                    return;
                _resizingPresets = value;
                OnPropertyChanged(PropertyNames.ResizingPresets);
            }
        }


        private ResizingPreset _selectedResizingPreset;
        public ResizingPreset SelectedResizingPreset
        {
            get { return _selectedResizingPreset; }
            set
            {
                // ResizingPreset does not override Equals, so this is reference equality:
                // assigning a different instance with the same name and size still counts as a
                // change.
                if (object.Equals(_selectedResizingPreset, value))
                    return;
                // The field is set before the dimensions are applied. When the dimension setters
                // compare against SelectedResizingPreset they therefore see the new preset and do
                // not reset the selection.
                _selectedResizingPreset = value;
                OnPropertyChanged(PropertyNames.SelectedResizingPreset);

                // Only the preset's name is persisted; its width and height reach PersistentProps
                // through the dimension setters called next.
                if (PersistentProps.resizingPresetResolutionName != _selectedResizingPreset.Name)
                {
                    PersistentProps.resizingPresetResolutionName = _selectedResizingPreset.Name;
                    PersistentProps.Save();
                }

                OnSelectedResizingPresetChanged(_selectedResizingPreset);
            }
        }

        private ObservableCollection<string> _resizingResampleResolutions;
        public ObservableCollection<string> ResizingResampleResolutions
        {
            get { return _resizingResampleResolutions; }
            set
            {
                if (object.Equals(_resizingResampleResolutions, value))
                    return;
                _resizingResampleResolutions = value;
                OnPropertyChanged(PropertyNames.ResizingResampleResolutions);
            }
        }

        private ResampleResolutions _selectedResizingResampleResolution;
        public ResampleResolutions SelectedResizingResampleResolution
        {
            get { return _selectedResizingResampleResolution; }
            set
            {
                if (_selectedResizingResampleResolution == value)
                    return;

                _selectedResizingResampleResolution = value;
                OnPropertyChanged(PropertyNames.SelectedResizingResampleResolution);
                // The enum is stored as its int value.
                if (PersistentProps.ResizingResampleResolution != (int)_selectedResizingResampleResolution)
                {
                    PersistentProps.ResizingResampleResolution = (int)_selectedResizingResampleResolution;
                    PersistentProps.Save();
                }
            }
        }

        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns an empty string for valid values and for every other property name; names are
        /// matched as literal strings.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string result = string.Empty;

                // Same 1 to 9999 range the dimension setters use before saving.
                if (propertyName == "ResizeImageWithinWidth")
                    if ((ResizeImageWithinWidth < 1) || (ResizeImageWithinWidth > 9999))
                        result = "Must be between 1 to 9999";

                if (propertyName == "ResizeImageWithinHeight")
                    if ((ResizeImageWithinHeight < 1) || (ResizeImageWithinHeight > 9999))
                        result = "Must be between 1 to 9999";

                return result;
            }
        }

        /// <summary>
        /// When user selects a resizing preset, update width and height values
        /// </summary>
        /// <param name="newValue">Selected preset</param>
        private void OnSelectedResizingPresetChanged(ResizingPreset newValue)
        {
            try
            {
                // A preset named globalDefines.resizeImageOther leaves the current width and
                // height as they are.
                if (newValue.Name != globalDefines.resizeImageOther)
                {
                    // Each assignment goes through the validating setter, so a preset dimension
                    // outside 1 to 9999 is shown but not saved. Width is set before height; for a
                    // preset of 800 by 600, both setters find the selected preset matching and
                    // keep it.
                    ResizeImageWithinWidth = newValue.Width;
                    ResizeImageWithinHeight = newValue.Height;
                }
            }
            catch (Exception exception)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + exception.Message, enumLogType.logERROR, true);
            }
        }

    }

    /// <summary>
    /// Represents item in Resizing Presets resolution combobox
    /// </summary>
    public class ResizingPreset
    {
        /// <summary>
        /// The dimension setters compare Width and Height with the entered values to decide whether
        /// this preset is still the matching selection.
        /// </summary>
        public string Name { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public ResizingPreset(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }
    }

}
