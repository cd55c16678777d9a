/*
 * Builds the search page's list group headers and converts dashed year-month-day date strings to a
 * short date for display. The header template creates fresh controls each time a header is shown,
 * and binds them to the group's Key and IsExpanded values. The converter runs one way only, for
 * display.
 */
using ReimbursementApp.ViewModels;
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    public partial class SearchPage : ContentPage
    {

        public string GroupColumnWidth { get; set; }

        /// <summary>
        /// Builds the collapsible group header: an arrow that turns when the group is expanded, followed by the group key.
        /// </summary>
        DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory lambda runs each time a header is created, so every group gets its own
            // border, grid and labels rather than sharing one set of controls.
            return new DataTemplate(() =>
            {
                // Only the bottom edge has thickness, so each header shows a thin line that
                // separates it from the next.
                var border = new RadBorder
                {
                    BorderThickness = new Thickness(0, 0, 0, 0.5)
                };
                // Dynamic resources are looked up by key in the app's resources, so these colours
                // follow any change to those entries instead of being fixed here.
                border.SetDynamicResource(VisualElement.BackgroundColorProperty, "MediumBlueColor");
                border.SetDynamicResource(RadBorder.BorderColorProperty, "LightTextColor");

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var expandLabel = new Label
                {
                    Text = "▸",
                    Margin = new Thickness(8, 12, 0, 6),
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
                };
                expandLabel.SetDynamicResource(Label.TextColorProperty, "LightTextColor");

                // While the bound IsExpanded matches "True", the setter swaps the arrow to "▾".
                // When the trigger stops matching, Text falls back to the "▸" set above.
                var expandedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsExpanded"),
                    Value = "True"
                };
                expandedTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "▾" });
                expandLabel.Triggers.Add(expandedTrigger);

                Grid.SetColumn(expandLabel, 0);
                grid.Children.Add(expandLabel);

                var keyLabel = new Label
                {
                    Margin = new Thickness(10, 12, 0, 6),
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    LineBreakMode = LineBreakMode.WordWrap
                };
                keyLabel.SetBinding(Label.TextProperty, new Binding("Key"));
                keyLabel.SetDynamicResource(Label.TextColorProperty, "LightTextColor");

                Grid.SetColumn(keyLabel, 1);
                grid.Children.Add(keyLabel);

                border.Content = grid;

                return border;
            });
        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }
    }

    /// <summary>
    /// Converts the Transaction dates to more readable format. 
    /// Format = Month/DD/YY -> 1/25/20
    /// </summary>
    class DatesConverter : IValueConverter
    {
        public string Format { get; set; } = "M/d/yy";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value passes through unchanged, so no parsing is attempted.
            if (value == null)
            {
                return value;
            }

            string key = value.ToString();

            // Removing inner spaces lets input such as " 2020 - 1 - 25 " reduce to "2020-1-25"
            // before splitting.
            key = key.Trim().Replace(" ", string.Empty);

            var splitDate = key.Split('-');

            // The parts are read as year, month and day, and any parts after the third are
            // ignored. Fewer than three parts throws IndexOutOfRangeException, a non-numeric part
            // throws FormatException, and an impossible date such as month 13 throws
            // ArgumentOutOfRangeException.
            DateTime date = new DateTime(Int32.Parse(splitDate[0]), Int32.Parse(splitDate[1]), Int32.Parse(splitDate[2]));

            // The culture argument is not used here, so the current culture applies, and "/"
            // prints as that culture's date separator. For example, "2020-01-25" becomes
            // "1/25/20".
            return date.ToString(Format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter supports only one-way display, so any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}
