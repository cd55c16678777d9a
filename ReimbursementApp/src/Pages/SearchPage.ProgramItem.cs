/*
 * Builds in code the item template for a Telerik list view on the search page. Each item shows an
 * HTML description in a web view beside a star-shaped bookmark toggle, framed by a white border
 * over a light-blue background. Sizes, colors and the fill converter are looked up through
 * FindResource, first on the page, then on the application.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReimbursementApp.ViewModels;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.DataControls.ListView;

namespace ReimbursementApp.Pages
{
    public partial class SearchPage : ContentPage
    {


        /// <summary>
        /// Checks the page's own Resources first. The application-wide fallback uses the indexer,
        /// which throws KeyNotFoundException when the key exists in neither dictionary.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        DataTemplate CreateAssetItemTemplate()
        {
            // The factory runs for each cell created, so every cell gets its own controls,
            // bindings and event subscriptions.
            return new DataTemplate(() =>
            {
                // The cast needs the webviewHeight resource to be a double; any other type throws
                // InvalidCastException when the cell is built.
                var webView = new WebView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = (double)FindResource("webviewHeight")
                };
                // Rebinding the context to AssetItem makes the Description binding below resolve
                // against the asset item rather than the list item.
                webView.SetBinding(BindableObject.BindingContextProperty, new Binding("AssetItem"));
                webView.Navigating += ProgramNameWebView_Navigating;
                var htmlSource = new HtmlWebViewSource();
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("Description"));
                webView.Source = htmlSource;

                var webViewGrid = new Grid();
                Grid.SetRow(webViewGrid, 0);
                Grid.SetColumn(webViewGrid, 0);
                webViewGrid.Children.Add(webView);

                var path = new RadPath
                {
                    WidthRequest = 25,
                    HeightRequest = 25,
                    StrokeThickness = 2,
                    VerticalOptions = LayoutOptions.Start,
                    Stroke = new RadSolidColorBrush(Color.FromHex("#3e7dc5")),
                    Geometry = Telerik.XamarinForms.Input.Geometries.Star
                };
                Grid.SetRow(path, 0);
                Grid.SetColumn(path, 1);
                // Only the fill follows AssetItem.IsBookmark through the converter; the blue
                // outline stays fixed.
                path.SetBinding(RadPath.FillProperty, new Binding("AssetItem.IsBookmark", converter: (IValueConverter)FindResource("FavFillColorConverter")));

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // BookmarkCommand receives the bound AssetId through TappedEventArgs.Parameter,
                // which carries the CommandParameter.
                tapGesture.Tapped += BookmarkCommand;
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("AssetItem.AssetId"));
                path.GestureRecognizers.Add(tapGesture);

                var contentGrid = new Grid();
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The 30-unit column leaves room around the 25-unit star, and the star column
                // gives all remaining width to the web view.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                // An Auto row sizes itself to the web view's requested height.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.Children.Add(webViewGrid);
                contentGrid.Children.Add(path);

                var border = new RadBorder
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.Fill,
                    BorderThickness = new Thickness(2),
                    BorderColor = (Color)FindResource("DarkBlueColor"),
                    BackgroundColor = Color.White,
                    Content = contentGrid
                };

                var rootGrid = new Grid
                {
                    BackgroundColor = (Color)FindResource("LightBlueColor"),
                    Padding = new Thickness(10)
                };
                rootGrid.Children.Add(border);

                return new ListViewTemplateCell { View = rootGrid };
            });
        }
    }
}
