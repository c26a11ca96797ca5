/*
 * Backs the rename and output-format settings panel. The constructor fills a RenameModel from
 * PersistentProps, builds the list of output formats, wires the commands and subscribes to three
 * event-aggregator events. User actions become published events (rename on/off, output format),
 * and this same instance listens for those events, so a change made here and one published
 * elsewhere both land in the model. SetRenameText is the one place that picks the rename pattern
 * and broadcasts it through RenamePreviewTextChangeEvent.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using Microsoft.CSharp;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    internal class RenameViewModel : BaseViewModel
    {
        #region Static Variables
        /// <summary>
        /// Static so they outlive any one instance. Each constructor uses them to drop the previous
        /// instance's subscriptions before adding its own, so only the most recently built view
        /// model reacts to these events.
        /// </summary>
        private static SubscriptionToken _eventSubscriptionToken;
        private static SubscriptionToken _changeOutputFormatEventToken;
        private static SubscriptionToken _resetAllEventSubscriptionToken;
        #endregion Static Variables

        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();

        #region Private Variables
        private RenameModel _rename;
        private ICommand _settingChangeCommand;
        private ICommand _resetToDefaultsCommand;
        private ICommand _closeCommand;
        private ICommand _selectionChangeCommand;
        private ICommand _textChangedCommand;
        #endregion Private Variables

        #region Public Variables
        public RenameModel Rename { get => _rename; set { if (Equals(_rename, value)) { return; } _rename = value; OnPropertyChanged(nameof(Rename)); } }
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

        public ICommand SelectionChangeCommand
        {
            get => _selectionChangeCommand;
            set
            {
                if (Equals(_selectionChangeCommand, value))
                {
                    return;
                }

                _selectionChangeCommand = value;
                OnPropertyChanged(nameof(SelectionChangeCommand));
            }
        }

        public ICommand PreviewTextChangedCommand
        {
            get => _textChangedCommand;
            set
            {
                if (Equals(_textChangedCommand, value))
                {
                    return;
                }

                _textChangedCommand = value;
                OnPropertyChanged(nameof(PreviewTextChangedCommand));
            }
        }
        #endregion Public Commands


        #region Constructors
        public RenameViewModel()
        {
            Trace.WriteLine("ctor RenameViewModel called");
            // The model is fully filled before it is assigned to Rename, so the Rename change
            // notification fires once, with complete values.
            Rename = new RenameModel
            {
                IsRenameImagesEnabled = PersistentProps.IsRenameImagesEnabled,
                PrefixText = PersistentProps.Prefix,
                SuffixText = PersistentProps.Suffix,
                CounterText = PersistentProps.CounterStart,
                FileExtension = PersistentProps.LowercaseExtension,
                // The case is known before the format sets the extension from it.
                IsLowerCaseExtension = PersistentProps.IsLowerCaseExtension,
                SelectedOutputFormat = (OutputImageFormat.Formats)PersistentProps.outputImageFormat,
                Quality = PersistentProps.OutputImageQuality,
                IsUseJPEGProgressive = PersistentProps.IsUseJPEGProgressive,
                IsCopyInputCreationDate = PersistentProps.IsCopyInputCreationDateToOutputFile
            };
            // Must follow the model's creation because it writes Rename.RenameText and publishes
            // it.
            SetRenameText(Rename.IsRenameImagesEnabled);

            Rename.OutPutFormatOptions = new ObservableCollection<OutputImageFormat>
            {
                new OutputImageFormat("JPEG", OutputImageFormat.Formats.JPEG),
                new OutputImageFormat("PNG", OutputImageFormat.Formats.PNG),
                new OutputImageFormat("TIFF", OutputImageFormat.Formats.TIFF),
                new OutputImageFormat("BMP", OutputImageFormat.Formats.BMP),
                new OutputImageFormat("PSD", OutputImageFormat.Formats.PSD),
                new OutputImageFormat(globalDefines.imageFormatOrignal, OutputImageFormat.Formats.Orignal)
            };

            // Assigns the same format the initializer already set, this time with
            // OutPutFormatOptions filled in.
            Rename.SelectedOutputFormat = (OutputImageFormat.Formats)PersistentProps.outputImageFormat;

            // Shares the reset routine with the ResetToDefaultMessageEvent subscription.
            ResetToDefaultsCommand = new BaseCommand(obj =>
            {
                OnResetToDefault(false);
            }, (obj) =>
            {
                return true;
            });

            // The view passes its Window as the command parameter; any other parameter makes the
            // command do nothing.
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

            // Broadcasts the current toggle state. This instance is itself subscribed to
            // EnableRenameEvent, so OnToggleEnableRename also runs for it when it holds the live
            // token; the trailing SetRenameText updates the preview either way.
            SettingChangeCommand = new BaseCommand(obj =>
            {
                _eventAgreegator.GetEvent<EnableRenameEvent>().Publish(Rename.IsRenameImagesEnabled);
                Trace.WriteLine("EnableRenameEvent Publish from RenameViewModel value: " + Rename.IsRenameImagesEnabled.ToString());
                SetRenameText(Rename.IsRenameImagesEnabled);
            }, (obj) =>
            {
                return true;
            });


            // Sends the format as an int; OnChangeOutputFormat, listening on the same event, casts
            // it back to OutputImageFormat.Formats.
            SelectionChangeCommand = new BaseCommand(obj =>
            {
                _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Publish((int)Rename.SelectedOutputFormat);
            }, (obj) =>
            {
                return true;
            });


            // Recomputes and republishes the preview text from the current toggle state whenever
            // the view reports a text change.
            PreviewTextChangedCommand = new BaseCommand(obj =>
            {
                SetRenameText(Rename.IsRenameImagesEnabled);
            }, (obj) =>
            {
                return true;
            });


            if (_eventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<EnableRenameEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            _eventSubscriptionToken = _eventAgreegator.GetEvent<EnableRenameEvent>().Subscribe(OnToggleEnableRename);

            if (_changeOutputFormatEventToken != null)
            {
                _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Unsubscribe(_changeOutputFormatEventToken);
            }
            _changeOutputFormatEventToken = _eventAgreegator.GetEvent<ChangeOutputFormatEvent>().Subscribe(OnChangeOutputFormat);

            if (_resetAllEventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            // OnResetToDefault takes a bool, matching this event's payload, which is why the
            // command above passes false.
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);
        }
        #endregion Constructors

        #region Private Methods
        /// <summary>
        /// Applies a rename toggle from any publisher, including this view model's own
        /// SettingChangeCommand and OnResetToDefault, and refreshes the preview text to match.
        /// </summary>
        private void OnToggleEnableRename(bool isEnabled)
        {
            Trace.WriteLine($"EnableRenameEvent Received in RenameViewModel OldValue: {Rename.IsRenameImagesEnabled} NewValue: " + isEnabled.ToString());
            Rename.IsRenameImagesEnabled = isEnabled;
            SetRenameText(isEnabled);
        }

        /// <summary>
        /// Casting an int to an enum does not throw, even for values with no named member, so the
        /// catch covers exceptions from the model's SelectedOutputFormat setter. These are logged
        /// at Info level instead of reaching the publisher.
        /// </summary>
        private void OnChangeOutputFormat(int outputFormat)
        {
            try
            {
                Rename.SelectedOutputFormat = (OutputImageFormat.Formats)outputFormat;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage(ex.Message, LogItem.LogTypes.Info, PersistentProps.IsWritingFilesLog);
            }
        }

        /// <summary>
        /// Uses the stored FileNamePattern when renaming is on, otherwise a fixed pattern that
        /// keeps the input name and extension. For example, after a reset the stored pattern is
        /// "[Prefix][Counter][File_Name].[FileExt]", but with renaming off the published text is
        /// "[InputFileName].[FileExt]". The text is published on every call, even when unchanged.
        /// </summary>
        private void SetRenameText(bool isRenameEnabled)
        {
            if (isRenameEnabled)
            {
                Rename.RenameText = PersistentProps.FileNamePattern;
            }
            else
            {
                Rename.RenameText = "[InputFileName].[FileExt]";
            }

            _eventAgreegator.GetEvent<RenamePreviewTextChangeEvent>().Publish(Rename.RenameText);

        }

        /// <summary>
        /// Restores defaults in order: first the rename flag and stored pattern, saved through
        /// PersistentProps.Save, then the preview text and model fields. Last, it publishes
        /// EnableRenameEvent with false, so other listeners and this instance's own
        /// OnToggleEnableRename switch renaming off.
        /// </summary>
        private void OnResetToDefault(bool reset)
        {
            // reset variables
            Rename.IsRenameImagesEnabled = false;
            PersistentProps.FileNamePattern = "[Prefix][Counter][File_Name].[FileExt]";

            // save setting
            PersistentProps.Save();

            // Passing false publishes the fixed input-name preview, matching the rename flag just
            // cleared.
            SetRenameText(false);

            // reset ui
            Rename.PrefixText = string.Empty;
            Rename.SuffixText = string.Empty;
            Rename.CounterText = globalDefines.defaultCounterValue;
            Rename.FileExtension = globalDefines.defaultImageExtension;
            Rename.SelectedOutputFormat = OutputImageFormat.Formats.JPEG;
            Rename.Quality = globalDefines.defaultQualityValue;
            Rename.IsLowerCaseExtension = false;
            Rename.IsUseJPEGProgressive = false;
            Rename.IsCopyInputCreationDate = false;

            _eventAgreegator.GetEvent<EnableRenameEvent>().Publish(Rename.IsRenameImagesEnabled);
        }
        #endregion Private Methods
    }
}
