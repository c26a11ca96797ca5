/*
 * Loads the saved resize settings from PersistentProps into a ResizeModel and fills the
 * sizing-option, preset and resample choices the model exposes. The constructor builds these lists
 * first, restores the saved selections from them, then creates the commands and event
 * subscriptions. Toggling the checkbox publishes EnableResizeEvent, and every subscribed instance,
 * this one included, receives it in OnToggleEnableResize. A ResetToDefaultMessageEvent from any
 * view, or the local reset command, returns the fields to defaults and then publishes the disabled
 * flag. The static tokens let each new instance replace the previous instance's handlers.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Holds the resize and resample settings loaded from PersistentProps and syncs the enable flag
    /// through shared events.
    /// </summary>
    public class ResizeViewModel : BaseViewModel
    {
        #region Static Variables
        /// <summary>
        /// Static so a later instance can find subscriptions made by an earlier one.
        /// </summary>
        private static SubscriptionToken _eventSubscriptionToken;
        /// <summary>
        /// Token for the ResetToDefaultMessageEvent handler; like the enable token, it is replaced
        /// on each construction.
        /// </summary>
        private static SubscriptionToken _resetAllEventSubscriptionToken;
        #endregion Static Variables

        #region Private Variables
        private ResizeModel _resize;
        private ICommand _settingChangeCommand;
        private ICommand _resetToDefaultsCommand;
        private ICommand _closeCommand;

        #endregion Private Variables

        /// <summary>
        /// Field initializers run before the constructor body, so the aggregator is ready when the
        /// commands and subscriptions are created below.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        #region Public Variables
        /// <summary>
        /// The setter returns early when Equals reports the same model, so reassigning the current
        /// instance raises no change notification.
        /// </summary>
        public ResizeModel Resize { get => _resize; set { if (Equals(_resize, value)) { return; } _resize = value; OnPropertyChanged(nameof(Resize)); } }

        #endregion Public Variables


        #region Public Commands
        public ICommand SettingChangeCommand
        {
            get => _settingChangeCommand;

            set
            {
                if (Equals(_settingChangeCommand, value))
                {
                    return;
                }

                _settingChangeCommand = value;
                OnPropertyChanged(nameof(SettingChangeCommand));
            }
        }

        public ICommand ResetToDefaultsCommand
        {
            get => _resetToDefaultsCommand;
          set
            {
                if (Equals(_resetToDefaultsCommand, value))
                {
                    return;
                }

                _resetToDefaultsCommand = value;
                OnPropertyChanged(nameof(ResetToDefaultsCommand));
            }
        }

        public ICommand CloseCommand
        {
            get => _closeCommand;


            set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }


        #endregion Public Commands

        #region Constructors
        /// <summary>
        /// Every step here runs in order on each construction; the option and preset lists must
        /// exist before their saved selections are assigned.
        /// </summary>
        public ResizeViewModel()
        {
            Trace.WriteLine("ctor ResizeViewModel called");
            // Only these four values come in through the initializer; the selections need their
            // lists, so they are set afterwards.
            Resize = new ResizeModel
            {
                IsResizeImagesEnabled = PersistentProps.IsResizeImagesEnabled,
                IsResampleImagesResolutionEnabled = PersistentProps.IsResampleImagesResolutionEnabled,
                ResizeImageWithinWidth = PersistentProps.ResizeImageWithinWidth,
                ResizeImageWithinHeight = PersistentProps.ResizeImageWithinHeight
            };

            // This list order is the order the sizing choices appear in. The stored selection is a
            // string and must match one of these entries.
            Resize.ResizingOptions = new ObservableCollection<string> { globalDefines.sizingOptionFitWidthAndHeightInBox, globalDefines.sizingOptionFitToHeight, globalDefines.sizingOptionFitToWidth, globalDefines.sizingOptionPercentageOfWHinBox, globalDefines.sizingOptionPercentageofWidth, globalDefines.sizingOptionPercentageofHeight };
            // The stored string is assigned as is; if it matches no entry, nothing here
            // substitutes a default option.
            Resize.SelectedResizingOption = PersistentProps.comboBoxSizingOption;

            // Entry 0 is the "other" preset with 0 x 0. The reset below selects it by index, so it
            // must stay first.
            Resize.ResizingPresets = new ObservableCollection<ResizingPreset>()
            {
                new ResizingPreset(globalDefines.resizeImageOther, 0, 0),
                new ResizingPreset("480 x 272 - Sony Playstation Portable", 480, 272),
                new ResizingPreset("480 x 320 - Palm (WideScreen)", 480, 320),
                new ResizingPreset("480 x 360 - Multimedia Messages (Cell phone)", 480, 360),
                new ResizingPreset("512 x 384 -9\" Monitor (Classic Macintosh)", 512, 384),
                new ResizingPreset("640 x 480 - VGA (Video Graphics Adapter), 0.3 Megapixel", 640, 480),
                new ResizingPreset("720 x 480 - DVD (NTSC)", 720, 480),
                new ResizingPreset("720 x 576 - DVD (PAL)", 720, 576),
                new ResizingPreset("800 x 480 - WGA (Widescreen Graphics Adapter)", 800, 480),
                new ResizingPreset("800 x 600 - SVGA (Super VGA)", 800, 600),
                new ResizingPreset("1024 x 480 - Sony PictureBook", 1024, 480),
                new ResizingPreset("1024 x 768 - XGA (eXtended GA) iMac G3/4.12\" iBook, PB G4", 1024, 768),
                new ResizingPreset("1120 x 832 - NeXT Cube", 1120, 832),
                new ResizingPreset("1152 x 768 - 15\" PowerBook G4 (400-667MHz)", 1152, 768),
                new ResizingPreset("1280 x 720 - HDTV 720p", 1280, 720),
                new ResizingPreset("1280 x 800 - WXGA (Widescreen Extended Graphics Adapter)", 1280, 800),
                new ResizingPreset("1280 x 854 - 15\" PowerBook G4 (800-1.67GHz)", 1280, 854),
                new ResizingPreset("1280 x 960 - 1.2 Megapixel", 1280, 960),
                new ResizingPreset("1280 x 1024 - SXGA (Super eXtended GA)", 1280, 1024),
                new ResizingPreset("1440 x 900 - WSXGA, WXGA iMac G5. 17\": 15\" PB G4. MacBook", 1440, 900),
                new ResizingPreset("1600 x 1200 - UXGA (Ultra-eXtended GA) 2.0 Megapixel", 1600, 1200),
                new ResizingPreset("1680 x 1050 - 20\" Cinema Display. IMac G5. 17\" PowerBook G4", 1680, 1050),
                new ResizingPreset("1920 x 1080 - HDTV 1080i", 1920, 1080),
                new ResizingPreset("1920 x 1200 - 23\" Cinema Display", 1920, 1200),
                new ResizingPreset("2048 x 1536 - 3.1 Megapixel", 2048, 1536),
                new ResizingPreset("2288 x 1712 - 4.0 Megapixel", 2288, 1712),
                new ResizingPreset("2560 x 1600 - 3.0\" Cinema Display", 2560, 1600),
                new ResizingPreset("2560 x 1920 - 5.0 Megapixel", 2560, 1920),
                new ResizingPreset("2592 x 1944 - 5.1 Megapixel", 2592, 1944),
                new ResizingPreset("3088 x 2056 - 6.3 Megapixel", 3088, 2056),
                new ResizingPreset("3264 x 2448 - 8.0 Megapixel", 3264, 2448),
                new ResizingPreset("3680 x 2760 - 10.0 Megapixel", 3680, 2760),
                new ResizingPreset("4064 x 2704 - 11.1 Megapixel", 4064, 2704)
            };
            // Example: a saved name of "720 x 480 - DVD (NTSC)" selects the list entry with width
            // 720 and height 480. A preset whose Name is null would throw inside Where, and the
            // catch then leaves the selection unset.
            try
            {
                // Matching is exact and case-sensitive. When nothing matches, a new "other" preset
                // is used instead of the list entry, and the empty catch swallows any failure.
                Resize.SelectedResizingPreset = Resize.ResizingPresets.Where(x => x.Name.Equals(PersistentProps.resizingPresetResolutionName)).FirstOrDefault() ?? new ResizingPreset(globalDefines.resizeImageOther, 0, 0);
            }
            catch { }

            // An out-of-range int casts without throwing, so this catch only sees what the
            // property setter itself throws.
            try
            {
                // The stored int is cast straight to ResampleResolutions.
                Resize.SelectedResizingResampleResolution = (ResampleResolutions)PersistentProps.ResizingResampleResolution;
            }
            catch { }

            // The false argument is passed only to fit the handler's signature; OnResetToDefault
            // ignores it, so the button and the broadcast reset do the same work.
            ResetToDefaultsCommand = new BaseCommand(obj =>
            {
                OnResetToDefault(false);
            }, (obj) =>
            {
                return true;
            });
            // The window is expected as the command parameter; any other parameter, including
            // null, closes nothing.
            CloseCommand = new BaseCommand(obj =>
            {
                if (obj is Window w)
                {
                    w.Close();
                }
            }, (obj) =>
            {
                return true;
            });

            // Only the enable flag is published; other resize fields are not sent on this event.
            SettingChangeCommand = new BaseCommand(obj =>
            {
                // Because this instance is also subscribed, it receives its own publish and sets
                // the flag to the value it already holds.
                _eventAgreegator.GetEvent<EnableResizeEvent>().Publish(Resize.IsResizeImagesEnabled);
                Trace.WriteLine("EnableResizeEvent Publish from ResizeViewModel value: " + Resize.IsResizeImagesEnabled.ToString());
            }, (obj) =>
            {
                return true;
            });

            // On the first construction the token is null and there is nothing to remove; later
            // constructions drop the earlier handler so each event reaches one ResizeViewModel.
            if (_eventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<EnableResizeEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            // The token is kept so the next instance can remove this subscription.
            _eventSubscriptionToken = _eventAgreegator.GetEvent<EnableResizeEvent>().Subscribe(OnToggleEnableResize);

            if (_resetAllEventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            // The token is kept so the next instance can remove this subscription.
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);
        }
        #endregion Constructors

        #region Private Methods
        /// <summary>
        /// Only the enable flag is taken from the event; the other resize fields are left as they
        /// are.
        /// </summary>
        private void OnToggleEnableResize(bool isEnabled)
        {
            // The old value is read before the assignment below, so the log shows both states.
            Trace.WriteLine($"EnableResizeEvent Received in ResizeViewModel OldValue: {Resize.IsResizeImagesEnabled} NewValue: " + isEnabled.ToString());
            Resize.IsResizeImagesEnabled = isEnabled;
        }

        /// <summary>
        /// Resets the fields only; nothing is saved to PersistentProps here.
        /// </summary>
        private void OnResetToDefault(bool reset)
        {
            // reset variables
            Resize.IsResizeImagesEnabled = false;
            // Index 0 is the "other" preset created in the constructor, so the model holds that
            // same list entry rather than a new preset.
            Resize.SelectedResizingPreset = Resize.ResizingPresets[0];
            // This is the first entry in ResizingOptions, so the reset shows the top choice of the
            // list.
            Resize.SelectedResizingOption = globalDefines.sizingOptionFitWidthAndHeightInBox;
            // The default box is 1024 x 768.
            Resize.ResizeImageWithinWidth = globalDefines.resizeImageWithinWidthDefault;
            Resize.ResizeImageWithinHeight = globalDefines.resizeImageWithinHeightDefault;
            // Resampling is switched off, but a resolution is still set so a later enable starts
            // from DPI96.
            Resize.IsResampleImagesResolutionEnabled = false;
            Resize.SelectedResizingResampleResolution = ResampleResolutions.DPI96;

            // Published last so other views turn resizing off after the reset.
            _eventAgreegator.GetEvent<EnableResizeEvent>().Publish(Resize.IsResizeImagesEnabled);
        }
        #endregion Private Methods
    }
}
