// Stand-in for the drop side of gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop): the drop handler
// interfaces the program's view models implement, and the DragDrop.IsDropTarget/DropHandler
// attached properties that pass a control's WPF drag events on to its handler.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
        void DropHint(IDropHintInfo dropHintInfo);
    }

    /// <summary>
    /// This stub's IDropInfo carries only the data, the effects and the adorner; the library's
    /// IDropInfo also describes the drag source, the target item and collection, the insert
    /// position and the key states.
    /// </summary>
    public interface IDropInfo
    {
        /// <summary>The dragged data: the WPF data object itself (a DataObject for files from Explorer).</summary>
        object Data { get; }
        DragDropEffects Effects { get; set; }
        /// <summary>The adorner type shown on the target while dragging over it; null shows none.</summary>
        Type DropTargetAdorner { get; set; }
    }

    public interface IDropHintInfo
    {
    }

    public static class DropTargetAdorners
    {
        public static Type Highlight
        {
            get { return typeof(DropTargetHighlightAdorner); }
        }
    }

    /// <summary>Draws a frame in the system highlight colour around the drop target.</summary>
    public class DropTargetHighlightAdorner : Adorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 2), new Rect(AdornedElement.RenderSize));
        }
    }

    internal class DropInfo : IDropInfo
    {
        public DropInfo(object data)
        {
            Data = data;
        }

        public object Data { get; private set; }
        public DragDropEffects Effects { get; set; } = DragDropEffects.None;
        public Type DropTargetAdorner { get; set; }
    }

    public static class DragDrop
    {
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static readonly DependencyProperty AdornerProperty =
            DependencyProperty.RegisterAttached("Adorner", typeof(Adorner), typeof(DragDrop));

        public static bool GetIsDropTarget(UIElement element)
        {
            return (bool)element.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement element, bool value)
        {
            element.SetValue(IsDropTargetProperty, value);
        }

        public static IDropTarget GetDropHandler(UIElement element)
        {
            return (IDropTarget)element.GetValue(DropHandlerProperty);
        }

        public static void SetDropHandler(UIElement element, IDropTarget value)
        {
            element.SetValue(DropHandlerProperty, value);
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            element.DragEnter -= OnDragEnter;
            element.DragOver -= OnDragOver;
            element.DragLeave -= OnDragLeave;
            element.Drop -= OnDrop;
            element.AllowDrop = (bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                element.DragEnter += OnDragEnter;
                element.DragOver += OnDragOver;
                element.DragLeave += OnDragLeave;
                element.Drop += OnDrop;
            }
        }

        private static void OnDragEnter(object sender, DragEventArgs e)
        {
            Route(sender, e, (handler, dropInfo) => handler.DragEnter(dropInfo));
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            Route(sender, e, (handler, dropInfo) => handler.DragOver(dropInfo));
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            Route(sender, e, (handler, dropInfo) => handler.DragLeave(dropInfo));
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            Route(sender, e, (handler, dropInfo) => handler.Drop(dropInfo));
        }

        // Hands the event to the control's handler, then applies the effects and the adorner the
        // handler chose (leave and drop set none, which takes the adorner away).
        private static void Route(object sender, DragEventArgs e, Action<IDropTarget, IDropInfo> call)
        {
            UIElement element = (UIElement)sender;
            IDropTarget handler = GetDropHandler(element);
            // A control whose DropHandler is unset gets no drag handling here, and its events pass
            // on unhandled. The library instead falls back to its default drop handler.
            if (handler == null)
                return;

            DropInfo dropInfo = new DropInfo(e.Data);
            call(handler, dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
            ShowAdorner(element, dropInfo.DropTargetAdorner);
        }

        private static void ShowAdorner(UIElement element, Type adornerType)
        {
            Adorner current = (Adorner)element.GetValue(AdornerProperty);
            if (current?.GetType() == adornerType)
                return;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
                return;

            if (current != null)
                layer.Remove(current);
            current = adornerType == null ? null : (Adorner)Activator.CreateInstance(adornerType, element);
            if (current != null)
                layer.Add(current);
            element.SetValue(AdornerProperty, current);
        }
    }
}
