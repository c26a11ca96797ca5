/*
 * Serves as a shared base view model for watermark editors. It offers fixed option lists for the
 * scaling, rotation and placement pickers, holds the watermark model being edited, and wires a
 * save command that passes that model to iWatermarkPro.SaveWatermark. Both setters ignore equal
 * values and raise change notifications so bound views refresh. The constructor creates the
 * command, so every derived view model has it before its own constructor body runs.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp.ViewModels
{
    public class WatermarkBaseViewModel : BaseViewModel, IWatermarkBaseViewModel
    {
        private ICommand _saveWatermarkCommand;
        private IWatermarkBaseModel _model;

        public static ObservableCollection<WatermarkScaling> ScalingOptions
        {
            get
            {
                {
                    // Each get builds a new collection, so two reads return distinct instances and
                    // edits to one are not seen through the property.
                    return new ObservableCollection<WatermarkScaling>
                    {
                        new WatermarkScaling("No Scaling", WatermarkScaling.Options.Actual),
                        new WatermarkScaling("Horizontal Scale To", WatermarkScaling.Options.Horizontal),
                        new WatermarkScaling("Vertical Scale To", WatermarkScaling.Options.Vertical)
                    };
                }

            }
        }

        public static ObservableCollection<RotateWatermark> RotateOptions
        {
            get
            {
                {
                    return new ObservableCollection<RotateWatermark>
                    {
                        new RotateWatermark("0", RotateWatermark.Options.ZeroDegree),
                        new RotateWatermark("90", RotateWatermark.Options.NintyDegree),
                        new RotateWatermark("180", RotateWatermark.Options.OneEightyDegree),
                        new RotateWatermark("270", RotateWatermark.Options.TwoSeventyDegree)
                    };
                }

            }
        }

        public static ObservableCollection<WatermarkLocation> LocationOptions
        {
            get
            {
                {
                    // The labels say which offsets each centered placement disables; center-center
                    // disables both x and y.
                    return new ObservableCollection<WatermarkLocation>
                    {
                        new WatermarkLocation("Top Left", WatermarkLocation.Options.TopLeft),
                        new WatermarkLocation("Top Center (x offset disabled)", WatermarkLocation.Options.TopCenter),
                        new WatermarkLocation("Top Right", WatermarkLocation.Options.TopRight),
                        new WatermarkLocation("Center Left (y offset disabled)", WatermarkLocation.Options.CenterLeft),
                        new WatermarkLocation("Center Center (x & y offset disabled)", WatermarkLocation.Options.CenterCenter),
                        new WatermarkLocation("Center Right(y offset disabled)", WatermarkLocation.Options.CenterRight),
                        new WatermarkLocation("Bottom Left", WatermarkLocation.Options.BottomLeft),
                        new WatermarkLocation("Bottom Center(x offset disabled)", WatermarkLocation.Options.BottomCenter),
                        new WatermarkLocation("Bottom Right", WatermarkLocation.Options.BottomRight),
                        new WatermarkLocation("Tile To Cover Image", WatermarkLocation.Options.RepeatToCover)
                    };
                }

            }
        }


        public ICommand SaveWatermarkCommand
        {
            get => _saveWatermarkCommand;
            set
            {
                // Reassigning the same command returns early, so no redundant change notification
                // fires.
                if (Equals(_saveWatermarkCommand, value))
                {
                    return;
                }
                _saveWatermarkCommand = value;
                RaisePropertyChanged(()=>SaveWatermarkCommand);
            }
        }

        public IWatermarkBaseModel Model
        {
            get => _model;
            set
            {
                // Equals treats two nulls as equal, so setting null over null also raises nothing.
                if (Equals(_model, value))
                {
                    return;
                }
                _model = value;
                RaisePropertyChanged(()=> Model);
            }
        }

        /// <summary>
        /// Protected, so only subclasses can create it.
        /// </summary>
        protected WatermarkBaseViewModel() : base()
        {
            // The CanExecute predicate always returns true, so the command never disables itself.
            SaveWatermarkCommand = new BaseCommand(OnSaveWatermark, obj => true);
        }

        private void OnSaveWatermark(object obj)
        {
            // Model is read when the command runs, not when it was created, and the command
            // parameter is ignored.
            iWatermarkPro.SaveWatermark(this.Model);
        }
    }
}
