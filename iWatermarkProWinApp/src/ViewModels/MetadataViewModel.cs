/*
 * Backs the metadata settings window. It seeds a MetadataModel from PersistentProps, including an
 * IPTC/XMP row list cut from the full IPTCListContainer list to the length of the persisted range,
 * and exposes the commands the view binds to. Import and export hand a new list of the current
 * rows to iWatermarkPro, and import replaces the grid's list with what comes back. Grid edits and
 * toggles are written back through IPTCListContainer by row index, and a country choice refreshes
 * the state and city pick lists first. A static token keeps one instance of this class subscribed
 * to ResetToDefaultMessageEvent, which restores the option flags.
 */
using iWatermarkPro.Core;
using Prism.Events;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    class MetadataViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance. The constructor uses it to drop the previous
        /// instance's reset subscription before adding its own, which leaves at most one handler
        /// from this class on the event.
        /// </summary>
        static private SubscriptionToken _resetAllEventSubscriptionToken = null;
        /// <summary>
        /// Comes from EventAggregatorManager and is used in this class only for
        /// ResetToDefaultMessageEvent.
        /// </summary>
        private IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        private Models.MetadataModel _metadata;

        public Models.MetadataModel Metadata
        {
            get { return _metadata; }
            set
            {
                // Equals skips the change notification when the same model is assigned again.
                if (Equals(_metadata, value))
                {
                    return;
                }

                _metadata = value;
                RaisePropertyChanged(nameof(Metadata));
            }
        }

        //Import and Export meta data
        private ICommand _importMetadataCommand;
        public ICommand ImportMetadataCommand {
            get { return _importMetadataCommand; }
            set {
                if (Equals(_importMetadataCommand, value))
                {
                    return;
                }

                _importMetadataCommand = value;
                RaisePropertyChanged(nameof(ImportMetadataCommand));
            }
        }

        private ICommand _exportMetadataCommand;
        public ICommand ExportMetadataCommand
        {
            get { return _exportMetadataCommand; }
            set {
                if (Equals(_exportMetadataCommand, value))
                {
                    return;
                }

                _exportMetadataCommand = value;
                RaisePropertyChanged(nameof(ExportMetadataCommand));
            }
        }

        //On Selecting the  Metadata range either Basic, Professional or Corporate choice
        private ICommand _metadataRangeChangeCommand;
        public ICommand MetadataRangeChangeCommand
        {
            get { return _metadataRangeChangeCommand; }
            set {
                if (Equals(_metadataRangeChangeCommand, value))
                {
                    return;
                }

                _metadataRangeChangeCommand = value;
                RaisePropertyChanged(nameof(MetadataRangeChangeCommand));
            }
        }


        //On CountryPrimaryLocationName change
        private ICommand _gridComboValueChangedCommand;
        public ICommand GridComboValueChangedCommand
        {
            get { return _gridComboValueChangedCommand; }
            set {
                if (Equals(_gridComboValueChangedCommand, value))
                {
                    return;
                }

                _gridComboValueChangedCommand = value;
                RaisePropertyChanged(nameof(GridComboValueChangedCommand));
            }
        }





           //IPTC XMP grid  and toggle button commands

        private ICommand _saveIPTCEnabledCommand;
        public ICommand SaveIPTCEnabledCommand
        {
            get { return _saveIPTCEnabledCommand; }
            set {
                if (Equals(_saveIPTCEnabledCommand, value))
                {
                    return;
                }

                _saveIPTCEnabledCommand = value;
                RaisePropertyChanged(nameof(SaveIPTCEnabledCommand));
            }
        }


        //command to change text values of the items in the IPTC grid
        private ICommand _saveIPTCValuesCommand;
        public ICommand SaveIPTCValuesCommand
        {
            get { return _saveIPTCValuesCommand; }
            set {
                if (Equals(_saveIPTCValuesCommand, value))
                {
                    return;
                }

                _saveIPTCValuesCommand = value;
                RaisePropertyChanged(nameof(SaveIPTCValuesCommand));
            }
        }


        //Close Settings Window Command
        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get { return _closeCommand; }
            set {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }






      


        public MetadataViewModel()
        {
            Trace.WriteLine("ctor MetadataViewModel called");

            // Each option flag is seeded from its persisted value. The IPTC rows are a GetRange
            // copy of the first GetRangeCount(range) entries, so a count of 10 shows rows 0 to 9;
            // a count larger than the full list makes GetRange throw here in the constructor.
            Metadata = new Models.MetadataModel()
            {
                IsCopyInputCreationDate = PersistentProps.IsCopyInputCreationDateToOutputFile,
                IsCopyInputMetadata = PersistentProps.IsCopyMetadataFromInputtoOutputFiles,
                IsRemoveInputGPSData = PersistentProps.IsRemoveGPSData,
                IsAppendKeywords = PersistentProps.IsAppendKeywords,
                IsAddIPTCandXMpData = PersistentProps.IsAddIPTCandXMPMetadataInformation,
                IPTCXMPList = new System.Collections.ObjectModel.ObservableCollection<IPTCModel>(new IPTCListContainer().IPTCList.GetRange(0, IPTCListContainer.GetRangeCount(PersistentProps.IPTCXMPMetadataRange)))
            };

            Metadata.MetadataRangeOptions = new System.Collections.ObjectModel.ObservableCollection<Models.MetadataRange>()
            {
                 new Models.MetadataRange("Basic",  Models.MetadataRange.Ranges.Basic) ,
                  new Models.MetadataRange("Professional",  Models.MetadataRange.Ranges.Professional),
                   new Models.MetadataRange("Corporate",  Models.MetadataRange.Ranges.Corporate) ,
            };

            // The persisted integer is cast straight to Ranges, and an enum cast does no range
            // check, so the stored value must already be a Ranges member.
            Metadata.SelectedRange = (Models.MetadataRange.Ranges)PersistentProps.IPTCXMPMetadataRange;



            



            // ToList passes a new list of the current rows to the import, and the returned list is
            // wrapped in a new ObservableCollection, so IPTCXMPList is replaced as a whole rather
            // than edited in place.
            ImportMetadataCommand = new BaseCommand(obj => {
                Metadata.IPTCXMPList = new System.Collections.ObjectModel.ObservableCollection<IPTCModel>(iWatermarkPro.ImportMetadataFromFile(Metadata.IPTCXMPList.ToList()));
            },
           obj => true);

            // The export gets a new list holding the rows as they are when the command runs.
            ExportMetadataCommand = new BaseCommand(obj => {
                iWatermarkPro.ExportMetadataToFile(Metadata.IPTCXMPList.ToList());
            },
           obj => true);

            //IPTC Standard Command
            MetadataRangeChangeCommand = new BaseCommand(obj => {
                try
                {
                    // Reads the range from PersistentProps, not from Metadata.SelectedRange, so
                    // the rows follow a new choice only once that setting has been saved. Any
                    // exception is swallowed and the current list stays.
                    var sourceList = new IPTCListContainer();
                    // Takes the first rows of the full list that the persisted range shows.
                    Metadata.IPTCXMPList = new System.Collections.ObjectModel.ObservableCollection<IPTCModel>(sourceList.IPTCList.GetRange(0, IPTCListContainer.GetRangeCount(PersistentProps.IPTCXMPMetadataRange)));

                }
                catch
                {

                }

            },
             obj => true);

            //Picklist combobox value changed
            GridComboValueChangedCommand = new BaseCommand(obj => {
                try
                {
                    // obj is the row ID sent by the view. A non-int value throws on this cast, and
                    // the catch below ends the command with nothing saved.
                    int id = (int)obj;
                    // Returns early for IDs below zero or above the row count; with 20 rows, any
                    // ID from 0 to 20 goes on.
                    if (id < 0 || id > Metadata.IPTCXMPList.Count) return;

                    // Looks the row up by its ID property. If none matches, changedRow is null,
                    // the next line throws into the catch, and nothing is saved.
                    var changedRow = Metadata.IPTCXMPList.Where(x => x.ID == id).FirstOrDefault();

                    // Only a country change refreshes dependent pick lists. The state and city
                    // rows, when present, get lists built from the chosen country value.
                    if (changedRow.IPTCcoreKey == "CountryPrimaryLocationName")
                    {
                        var stateRow = Metadata.IPTCXMPList.Where(x => x.IPTCcoreKey == "Province/State").FirstOrDefault();
                        if (stateRow != null)
                        {
                            stateRow.IPTCStringList = Models.CountriesStatesCities.GetStatesList(changedRow.IPTCvalue);


                        }
                        var cityRow = Metadata.IPTCXMPList.Where(x => x.IPTCcoreKey == "City").FirstOrDefault();
                        if (cityRow != null)
                        {
                            cityRow.IPTCStringList = Models.CountriesStatesCities.GetCitiesList(changedRow.IPTCvalue);
                        }
                    }

                    // Saves the value of the row at list position id, whereas the lookup above
                    // matched on the ID property. This runs for every combo change, country or
                    // not.
                    IPTCListContainer.UpdateSettingsIPTCGridCellValue(id, Metadata.IPTCXMPList[id].IPTCvalue);
                }
                catch
                {

                }
            },
            obj => true);

            //IPTC XMP grid  and toggle button commands
            SaveIPTCEnabledCommand = new BaseCommand(obj => {
                // obj is the row's list index, and that row's enabled flag is written to settings.
                // This handler has no catch, so a bad index or a non-int argument throws out of
                // the command.
                IPTCListContainer.UpdateSettingsForIPTCEnabled((int)obj, Metadata.IPTCXMPList[(int)obj].IPTCenabled);
            },
            obj => true);

            // command to change text values of the items in the IPTC grid
            SaveIPTCValuesCommand = new BaseCommand( obj => {
                // Uses the same index contract as the toggle handler but writes the row's text
                // value, also without a catch.
                IPTCListContainer.UpdateSettingsIPTCGridCellValue((int)obj, Metadata.IPTCXMPList[(int)obj].IPTCvalue);
            },
            obj => true);



            //close command
            CloseCommand = new BaseCommand(
               obj => {
                   (obj as Window)?.Close();
               },
              obj => true);




            //reset 
            if (_resetAllEventSubscriptionToken != null)
            {
                // Removes the handler of the instance built before this one, so a window opened
                // twice does not leave two reset handlers acting on different models.
                _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Unsubscribe(_resetAllEventSubscriptionToken);
            }
            // Subscribe returns the token, which is kept in the static field for the next instance
            // to unsubscribe.
            _resetAllEventSubscriptionToken = _eventAgreegator.GetEvent<ResetToDefaultMessageEvent>().Subscribe(OnResetToDefault);
        }

        // For Reset to Default command from the hamburger menu window
        private void OnResetToDefault(bool reset)
        {
            // The model's setters save each default; the IPTC list is not touched here.
            Metadata.IsCopyInputCreationDate = true;
            // The reset flag is not read, so any published value restores these defaults.
            Metadata.IsCopyInputMetadata = true;
            Metadata.IsRemoveInputGPSData = true;
            Metadata.IsAppendKeywords = true;
            Metadata.IsAddIPTCandXMpData = false;
            // The range goes back to Basic, but the rows keep their previous length until
            // MetadataRangeChangeCommand rebuilds them from the saved range.
            Metadata.SelectedRange = Models.MetadataRange.Ranges.Basic;

        }




    }
}
