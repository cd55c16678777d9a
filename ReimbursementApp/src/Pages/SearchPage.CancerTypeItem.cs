/*
 * Builds, in code, the cell template for the search list. Each cell is a bordered card with a
 * tappable program name, the company name and phone, a drug description, and a star in the
 * top-right corner. All binding paths are relative to the list item, so each cell shows one
 * result's AssetItem and CompanyItem. Colours and the star's fill converter come from
 * FindStaticResource, which checks the page's resources before the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ReimbursementApp.Pages
{
	public partial class SearchPage : ContentPage
	{
		/// <summary>
		/// Builds a new cell on each call. Each cell gets its own name scope, so the star
		/// registered as path in one cell cannot clash with the same name in another.
		/// </summary>
		private object LoadDataTemplate()
		{
			var cellRoot = new global::Telerik.XamarinForms.DataControls.ListView.ListViewTemplateCell();
			var nameScope = new NameScope();
			NameScope.SetNameScope(cellRoot, nameScope);

			var outerGrid = new Grid();
			// The casts to Color fail at run time if a resource key holds a value of another type.
			outerGrid.BackgroundColor = (Color)FindStaticResource("LightBlueColor");
			outerGrid.Padding = new Thickness(10d);

			var cardView = new global::Telerik.XamarinForms.Primitives.RadBorder();
			cardView.Padding = new Thickness(10d);
			cardView.HorizontalOptions = LayoutOptions.Fill;
			cardView.BorderThickness = new Thickness(2d);
			cardView.BorderColor = (Color)FindStaticResource("DarkBlueColor");
			cardView.BackgroundColor = Color.White;

			var contentGrid = new Grid();
			// Column 0 takes all the remaining width for the text, and column 1 is fixed at 30
			// units, a little wider than the 25-unit star.
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30d) });
			// The name, the company, the phone and the drug description each take a row.
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var program = new Label();
			program.LineBreakMode = LineBreakMode.WordWrap;
			Grid.SetRow(program, 0);
			var spanProgram = new Span();
			spanProgram.SetBinding(Span.TextProperty, new Binding("AssetItem.ProgramName"));
			spanProgram.TextColor = (Color)FindStaticResource("MediumBlueColor");
			spanProgram.TextDecorations = TextDecorations.Underline;
			var programTapGestureRecognizer = new TapGestureRecognizer();
			// The source is listView because the cell's binding context is the item.
			// BindingContext.UrlClickCommand reaches the list view's own context instead, and the
			// whole AssetItem is passed as the command parameter.
			programTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UrlClickCommand", source: listView));
			programTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("AssetItem"));
			spanProgram.GestureRecognizers.Add(programTapGestureRecognizer);
			var formattedText = new FormattedString();
			formattedText.Spans.Add(spanProgram);
			program.FormattedText = formattedText;
			contentGrid.Children.Add(program);

			var companyName = new Label();
			Grid.SetRow(companyName, 1);
			companyName.SetBinding(Label.TextProperty, new Binding("CompanyItem.CompanyName"));
			companyName.TextColor = (Color)FindStaticResource("GrayTextColor");
			contentGrid.Children.Add(companyName);

			var companyNumber = new Label();
			Grid.SetRow(companyNumber, 2);
			companyNumber.SetBinding(Label.TextProperty, new Binding("CompanyItem.PhoneNumber"));
			companyNumber.TextColor = (Color)FindStaticResource("GrayTextColor");
			contentGrid.Children.Add(companyNumber);

			var drugDescription = new Label();
			Grid.SetRow(drugDescription, 3);
			// The description label is visible only when AssetItem.IsDrug is true.
			drugDescription.SetBinding(VisualElement.IsVisibleProperty, new Binding("AssetItem.IsDrug"));
			drugDescription.SetBinding(Label.TextProperty, new Binding("AssetItem.Description"));
			drugDescription.TextColor = (Color)FindStaticResource("GrayTextColor");
			contentGrid.Children.Add(drugDescription);

			var favStar = new global::Telerik.XamarinForms.Primitives.RadPath();
			((INameScope)nameScope).RegisterName("path", favStar);
			// StyleId takes the registered name only when nothing has set it already.
			if (favStar.StyleId == null)
			{
				favStar.StyleId = "path";
			}
			Grid.SetRow(favStar, 0);
			Grid.SetColumn(favStar, 1);
			favStar.WidthRequest = 25d;
			favStar.HeightRequest = 25d;
			favStar.StrokeThickness = 2d;
			favStar.VerticalOptions = LayoutOptions.Start;
			favStar.SetBinding(global::Telerik.XamarinForms.Primitives.RadPath.FillProperty,
				new Binding("AssetItem.IsBookmark", converter: (IValueConverter)FindStaticResource("FavFillColorConverter")));
			favStar.SetValue(global::Telerik.XamarinForms.Primitives.RadPath.StrokeProperty,
				new global::Telerik.XamarinForms.Common.RadBrushTypeConverter().ConvertFromInvariantString("#3e7dc5"));
			favStar.SetValue(global::Telerik.XamarinForms.Primitives.RadPath.GeometryProperty, global::Telerik.XamarinForms.Input.Geometries.Star);
			var favTapGestureRecognizer = new TapGestureRecognizer();
			favTapGestureRecognizer.NumberOfTapsRequired = 1;
			// The tap is handled by the BookmarkCommand event handler, not a bound command. The
			// parameter carries AssetItem.AssetId to the gesture.
			favTapGestureRecognizer.Tapped += BookmarkCommand;
			favTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("AssetItem.AssetId"));
			favStar.GestureRecognizers.Add(favTapGestureRecognizer);
			contentGrid.Children.Add(favStar);

			cardView.Content = contentGrid;
			outerGrid.Children.Add(cardView);
			// The outer grid's padding of 10 shows its background colour around the card, which
			// spaces neighbouring cards apart.
			cellRoot.View = outerGrid;
			return cellRoot;
		}

		private object FindStaticResource(string key)
		{
			// For the same key, page resources win over application resources. When Resources is
			// null, the lookup goes straight to the fallback.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			// With no page match, the application's dictionary is read by its indexer rather than
			// by TryGetValue, so the key is expected to exist there.
			return Application.Current.Resources[key];
		}
	}
}
