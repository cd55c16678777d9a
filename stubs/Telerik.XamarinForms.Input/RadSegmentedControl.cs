// Stand-in for Telerik UI for Xamarin's RadSegmentedControl, which no registry here serves.
using System;
using System.Collections;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    /// <summary>
    /// Draws no segments, and the colors are only stored, unlike Telerik's control, which renders
    /// them.
    /// </summary>
    public class RadSegmentedControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadSegmentedControl), null);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadSegmentedControl), -1,
                BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        public static readonly BindableProperty DisabledSegmentTextColorProperty =
            BindableProperty.Create(nameof(DisabledSegmentTextColor), typeof(Color), typeof(RadSegmentedControl), Color.Default);

        public static readonly BindableProperty SegmentBackgroundColorProperty =
            BindableProperty.Create(nameof(SegmentBackgroundColor), typeof(Color), typeof(RadSegmentedControl), Color.Default);

        public static readonly BindableProperty SegmentTextColorProperty =
            BindableProperty.Create(nameof(SegmentTextColor), typeof(Color), typeof(RadSegmentedControl), Color.Default);

        public static readonly BindableProperty SelectedSegmentBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedSegmentBackgroundColor), typeof(Color), typeof(RadSegmentedControl), Color.Default);

        public static readonly BindableProperty SelectedSegmentTextColorProperty =
            BindableProperty.Create(nameof(SelectedSegmentTextColor), typeof(Color), typeof(RadSegmentedControl), Color.Default);

        public event EventHandler<ValueChangedEventArgs<int>> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public Color DisabledSegmentTextColor
        {
            get { return (Color)GetValue(DisabledSegmentTextColorProperty); }
            set { SetValue(DisabledSegmentTextColorProperty, value); }
        }

        public Color SegmentBackgroundColor
        {
            get { return (Color)GetValue(SegmentBackgroundColorProperty); }
            set { SetValue(SegmentBackgroundColorProperty, value); }
        }

        public Color SegmentTextColor
        {
            get { return (Color)GetValue(SegmentTextColorProperty); }
            set { SetValue(SegmentTextColorProperty, value); }
        }

        public Color SelectedSegmentBackgroundColor
        {
            get { return (Color)GetValue(SelectedSegmentBackgroundColorProperty); }
            set { SetValue(SelectedSegmentBackgroundColorProperty, value); }
        }

        public Color SelectedSegmentTextColor
        {
            get { return (Color)GetValue(SelectedSegmentTextColorProperty); }
            set { SetValue(SelectedSegmentTextColorProperty, value); }
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (RadSegmentedControl)bindable;
            control.SelectionChanged?.Invoke(control, new ValueChangedEventArgs<int>((int)oldValue, (int)newValue));
        }
    }
}
