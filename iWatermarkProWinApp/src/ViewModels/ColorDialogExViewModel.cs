using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace iWatermarkProWinApp.ViewModels
{
	/// <summary>
	/// ColorDialogExViewModel class
	/// </summary>
	/// <seealso cref="iWatermarkProWinApp.ViewModels.BaseViewModel" />
	public class ColorDialogExViewModel : BaseViewModel
	{
		#region Fields
		#region Private

		private byte _r;
		private byte _g;
		private byte _b;
		/// <summary>
		/// Alpha starts fully opaque so a new dialog shows a visible colour; R, G and B start at
		/// zero, giving opaque black.
		/// </summary>
		private byte _a = 255;

		#endregion Private
		#endregion Fields


		#region Propeties
		#region Public
		/// <summary>
		/// Gets my brush.
		/// </summary>
		/// <value>
		/// My brush.
		/// </value>
		public SolidColorBrush MyBrush
		{
			get
			{
				// A new brush is built on every read, so bindings pick up the current channels
				// only when MyBrush is raised as changed.
				return new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, _r, _g, _b));				
			}
		}

		/// <summary>
		/// Gets or sets the red.
		/// </summary>
		/// <value>
		/// The red.
		/// </value>
		public byte R
		{
			get { return _r; }
			set
			{
				// Skipping equal values avoids raising change notifications, and rebuilding the
				// brush, when nothing changed.
				if (_r == value)
				{
					return;
				}
				_r = value;
				// MyBrush has no setter, so every channel setter must raise its change itself or
				// the preview stays stale.
				OnPropertyChanged(() => MyBrush);
				OnPropertyChanged(() => R);
			}
		}
		/// <summary>
		/// Gets or sets the green.
		/// </summary>
		/// <value>
		/// The green.
		/// </value>
		public byte G
		{
			get { return _g; }
			set
			{
				if (_g == value)
				{
					return;
				}
				_g = value;
				OnPropertyChanged(() => MyBrush);
				OnPropertyChanged(() => G);
			}
		}
		/// <summary>
		/// Gets or sets the b.
		/// </summary>
		/// <value>
		/// The b.
		/// </value>
		public byte B
		{
			get { return _b; }
			set
			{
				if (_b == value)
				{
					return;
				}
				_b = value;
				OnPropertyChanged(() => MyBrush);
				OnPropertyChanged(() => B);
			}
		}

		/// <summary>
		/// Gets or sets the a.
		/// </summary>
		/// <value>
		/// The a.
		/// </value>
		public byte A
		{
			get { return _a; }
			set
			{
				if (_a == value)
				{
					return;
				}
				_a = value;
				OnPropertyChanged(() => MyBrush);
				OnPropertyChanged(() => A);
			}
		}
		private ICommand _colorClickCommand;

		/// <summary>
		/// Gets or sets the color click command.
		/// </summary>
		/// <value>
		/// The color click command.
		/// </value>
		public ICommand ColorClickCommand
		{
			get => _colorClickCommand;
			set
			{
				if (object.Equals(_colorClickCommand, value))
				{
					return;
				}
				_colorClickCommand = value;
				OnPropertyChanged(() => ColorClickCommand);
			}
		}
		private ICommand _moreColorsCommand;

		/// <summary>
		/// Gets or sets the more colors command.
		/// </summary>
		/// <value>
		/// The more colors command.
		/// </value>
		public ICommand MoreColorsCommand
		{
			get => _moreColorsCommand;
			set
			{
				if (object.Equals(_moreColorsCommand, value))
				{
					return;
				}
				_moreColorsCommand = value;
				OnPropertyChanged(() => MoreColorsCommand);
			}
		}
		private ICommand _okCommand;
		/// <summary>
		/// Gets or sets the ok command.
		/// </summary>
		/// <value>
		/// The ok command.
		/// </value>
		public ICommand OKCommand
		{
			get => _okCommand;
			set
			{
				if (object.Equals(_okCommand, value))
				{
					return;
				}
				_okCommand = value;
				OnPropertyChanged(() => OKCommand);
			}
		}
		private ICommand _cancelCommand;
		/// <summary>
		/// Gets or sets the cancel command.
		/// </summary>
		/// <value>
		/// The cancel command.
		/// </value>
		public ICommand CancelCommand
		{
			get => _cancelCommand;
			set
			{
				if (object.Equals(_cancelCommand, value))
				{
					return;
				}
				_cancelCommand = value;
				OnPropertyChanged(() => CancelCommand);
			}
		}
		#endregion Public
		#endregion Proteries

		#region Constructor
		public ColorDialogExViewModel() : base()
		{
			ColorClickCommand = new BaseCommand(ExecuteColorClickCommand, obj => true);
			MoreColorsCommand = new BaseCommand(ExecuteMoreColorsCommand, obj => true);
			OKCommand = new BaseCommand(OnOKCommand, obj => true);
			CancelCommand = new BaseCommand(OnCancelCommand, obj => true);
		}
		#endregion Constructor

		/// <summary>
		/// Copies only red, green and blue from a swatch brush; alpha is kept, so picking a swatch
		/// never resets the opacity the user chose.
		/// </summary>
		private void ExecuteColorClickCommand(object obj)
		{
			// A null or non-brush parameter only writes a trace line and leaves the colour
			// untouched.
			if (obj is SolidColorBrush)
			{
				R = ((SolidColorBrush)obj).Color.R;
				G = ((SolidColorBrush)obj).Color.G;
				B = ((SolidColorBrush)obj).Color.B;
			}
			else
			{
				System.Diagnostics.Trace.WriteLine("ERROR ExecuteColorClickCommand brush is null");
			}
		}

		/// <summary>
		/// Opens the Windows Forms colour dialog; it has no alpha channel, so only R, G and B are
		/// taken and the current opacity stays.
		/// </summary>
		private void ExecuteMoreColorsCommand(object obj)
		{
			try
			{
				using System.Windows.Forms.ColorDialog colorPicker = new System.Windows.Forms.ColorDialog();
				// The dialog always opens on this fixed colour rather than on the current
				// selection.
				colorPicker.Color = System.Drawing.Color.GreenYellow;
				colorPicker.FullOpen = true;

				// Cancelling the dialog leaves the colour unchanged.
				if (colorPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					R = colorPicker.Color.R;
					G = colorPicker.Color.G;
					B = colorPicker.Color.B;
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Closes with a true dialog result, but first asks for confirmation when alpha is 0 or
		/// below 20, because such a colour is invisible or nearly so.
		/// </summary>
		private void OnOKCommand(object obj)
		{
			// A parameter that is not a Window does nothing, so the view must pass its window as
			// the command parameter.
			if (obj is Window)
			{
				Window w = obj as Window;
				// Alpha 0 and alpha 1 to 19 get separate wording; 20 and above closes at once.
				if (A == 0)
                {
					if (System.Windows.MessageBox.Show(w, "Color is invisible because Opacity is 0.\n\nDo you want to continue?", "Opacity Low", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.No)
						return;
				}
				else if (A < 20)
				{
					if (System.Windows.MessageBox.Show(w, "Color is nearly invisible because Opacity is too low.\n\nDo you want to continue?", "Opacity Low", MessageBoxButton.YesNo, MessageBoxImage.Warning) == System.Windows.MessageBoxResult.No)
						return;
				}

				w.DialogResult = true;
				w.Close();						
			}
		}

		/// <summary>
		/// Closes with a false dialog result so the caller can tell Cancel from OK.
		/// </summary>
		private void OnCancelCommand(object obj)
		{
			if (obj is Window)
			{
				(obj as Window).DialogResult = false;
				(obj as Window).Close();
			}
		}
	}
}
