// Stand-in for Telerik UI for Xamarin's RadAutoCompleteView, which no registry here serves.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadAutoCompleteView : Entry
    {
        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(RadAutoCompleteView), null);

        public static readonly BindableProperty ShowSuggestionViewProperty =
            BindableProperty.Create(nameof(ShowSuggestionView), typeof(bool), typeof(RadAutoCompleteView), true);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadAutoCompleteView), null);

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// No suggestion list is drawn here, so this flag changes nothing.
        /// </summary>
        public bool ShowSuggestionView
        {
            get { return (bool)GetValue(ShowSuggestionViewProperty); }
            set { SetValue(ShowSuggestionViewProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable FilteredItems
        {
            get
            {
                var text = Text;
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }

                if (ItemsSource == null)
                {
                    return Enumerable.Empty<object>();
                }

                return ItemsSource.Cast<object>()
                    .Where(item => item != null
                        && (item.ToString() ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
            }
        }
    }
}
