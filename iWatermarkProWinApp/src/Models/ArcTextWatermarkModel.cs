/*
 * Holds the settings for a text watermark drawn along an arc, on top of the plain text model:
 * auto-radius, text inversion, radius and rotation angle. Each setter raises a change notification
 * only when the value differs. The settings are loaded from a WatermarkItem in one constructor and
 * written back by ToWatermarkItem after the base class has copied its own fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;

namespace iWatermarkProWinApp.Models
{
    public class ArcTextWatermarkModel : TextWatermarkModel
    {
        private bool _isAutoRadius = false, _isInvertText = false;
        private int _radius, _rotationAngle;

        public bool IsAutoRadius
        {
            get => _isAutoRadius;
            set
            {
                if (_isAutoRadius == value)
                    return;
                _isAutoRadius = value;
                OnPropertyChanged();
            }
        }

        public bool IsInvertText
        {
            get => _isInvertText;
            set
            {
                if (_isInvertText == value)
                    return;
                _isInvertText = value;
                OnPropertyChanged();
            }
        }

        public int Radius
        {
            get => _radius;
            set
            {
                if (_radius == value)
                    return;
                _radius = value;
                OnPropertyChanged();
            }
        }

        public int RotationAngle
        {
            get => _rotationAngle;
            set
            {
                if(_rotationAngle == value) return;
                // The angle is clamped into 0–359, so 400 is stored as 359 and -5 as 0. The
                // equality test above compares the unclamped value.
                _rotationAngle = Math.Max(0, Math.Min(359, value));
                OnPropertyChanged();
            }
        }

        public ArcTextWatermarkModel()
        {
            // Only IsAutoRadius differs from the field defaults, so it is the only one of these
            // setters here that raises a notification.
            IsAutoRadius = true;
            IsInvertText = false;
            Radius = 0;
            RotationAngle = 0;
        }

        /// <summary>
        /// Chaining to this() applies the defaults before the type and name are set.
        /// </summary>
        public ArcTextWatermarkModel(string name) : this()
        {
            Type = WatermarkTypes.ios_ARC_TEXT;
            Name = name;
        }

        /// <summary>
        /// This does not chain to this(), so the defaults above are not applied; every arc value
        /// comes from the item, and the angle passes through the clamp.
        /// </summary>
        public ArcTextWatermarkModel(WatermarkItem item) : base(item)
        {
            IsAutoRadius = item.IsAutoRadius;
            IsInvertText = item.IsInvertText;
            Radius = item.ArcRadius;
            RotationAngle = item.RotationAngle;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            // The base fields are copied first and the arc fields after them, on the item the base
            // call returns.
            item = base.ToWatermarkItem(item);
            item.IsAutoRadius = IsAutoRadius;
            item.IsInvertText = IsInvertText;
            item.ArcRadius = Radius;
            item.RotationAngle = RotationAngle;
            return item;
        }
    }
}
