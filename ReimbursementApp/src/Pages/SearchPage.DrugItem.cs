/*
 * Builds, in code, the list-view cell template for search results. Each cell shows an underlined
 * program name that can be tapped, a star that toggles the bookmark, and a description, all bound
 * to the item's AssetItem. Tapping the name runs the list view's UrlClickCommand. Tapping the star
 * goes to the BookmarkCommand event handler with the asset id. Colours and converters are looked
 * up through GetStaticResource.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReimbursementApp.Control;
using ReimbursementApp.Converters;
using ReimbursementApp.Services;
using ReimbursementApp.View;
using ReimbursementApp.ViewModels;
using ReimbursementApp.Views;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;

namespace ReimbursementApp.Pages {
	public partial class SearchPage : ContentPage {
		public enum warningtype { Ok = 0, Issue = 1, Unknown = 2 };

		/// <summary>
		/// Page-level resources win over application resources with the same key. A key found in
		/// neither is left to the application dictionary's indexer.
		/// </summary>
		object GetStaticResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			return Application.Current.Resources[key];
		}

		DataTemplate CreateSearchResultTemplate()
		{
			// The factory runs once for each cell it builds, so every cell gets its own views and
			// gesture recognizers.
			return new DataTemplate(() =>
			{
				var programNameSpan = new Span
				{
					TextColor = (Color)GetStaticResource("LightTextColor"),
					TextDecorations = TextDecorations.Underline
				};
				programNameSpan.SetBinding(Span.TextProperty, "AssetItem.ProgramName");

				var urlTap = new TapGestureRecognizer();
				// The source is druglistView, so the command comes from the list view's binding
				// context and not from the row item. The row item supplies only the parameter.
				urlTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UrlClickCommand", source: druglistView));
				urlTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "AssetItem");
				programNameSpan.GestureRecognizers.Add(urlTap);

				var formattedName = new FormattedString();
				formattedName.Spans.Add(programNameSpan);

				var programNameLabel = new Label
				{
					Margin = new Thickness(10, 5, 0, 0),
					LineBreakMode = LineBreakMode.WordWrap,
					FormattedText = formattedName
				};
				Grid.SetRow(programNameLabel, 0);
				Grid.SetColumn(programNameLabel, 0);

				var path = new RadPath
				{
					WidthRequest = 25,
					HeightRequest = 25,
					StrokeThickness = 2,
					VerticalOptions = LayoutOptions.Start,
					Geometry = Geometries.Star
				};
				Grid.SetRow(path, 0);
				Grid.SetColumn(path, 1);
				// The fill follows IsBookmark through the converter, so the star redraws when that
				// value changes. The stroke colour is fixed.
				path.SetBinding(RadPath.FillProperty, new Binding("AssetItem.IsBookmark", converter: (IValueConverter)GetStaticResource("FavFillColorConverter")));
				path.SetValue(RadPath.StrokeProperty, new RadBrushTypeConverter().ConvertFromInvariantString("#3e7dc5"));

				var bookmarkTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// This uses the Tapped event, not a command. The CommandParameter binding still
				// reaches the handler as the AssetId in TappedEventArgs.Parameter.
				bookmarkTap.Tapped += BookmarkCommand;
				bookmarkTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "AssetItem.AssetId");
				path.GestureRecognizers.Add(bookmarkTap);

				var descriptionLabel = new Label
				{
					Margin = new Thickness(10, 0, 0, 5),
					TextColor = (Color)GetStaticResource("LightTextColor"),
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					HorizontalOptions = LayoutOptions.Start
				};
				descriptionLabel.SetBinding(Label.TextProperty, "AssetItem.Description");
				// No column is set, so the description stays in column 0 under the name, beside
				// the star column.
				Grid.SetColumnSpan(descriptionLabel, 1);
				Grid.SetRow(descriptionLabel, 1);

				var itemGrid = new Grid();
				// Column 0 takes the remaining width. Column 1 is fixed at 30 to hold the 25-wide
				// star.
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				itemGrid.Children.Add(programNameLabel);
				itemGrid.Children.Add(path);
				itemGrid.Children.Add(descriptionLabel);

				var itemStack = new StackLayout();
				itemStack.Children.Add(itemGrid);

				var border = new RadBorder
				{
					HorizontalOptions = LayoutOptions.Fill,
					BorderThickness = new Thickness(0.5),
					BorderColor = Color.White,
					Content = itemStack
				};

				var cellGrid = new Grid
				{
					BackgroundColor = (Color)GetStaticResource("MediumBlueColor")
				};
				cellGrid.Children.Add(border);

				return new ListViewTemplateCell { View = cellGrid };
			});
		}
	}
}
