/*
 * Builds, in code, the visual tree for a search group header: a bordered two-column grid with an
 * expand arrow and a wrapped name label. The arrow flips glyph through a data trigger on the
 * group's IsExpanded, and the name is derived from the group's Items by a converter. Colors and
 * the converter come from GetTemplateResource, which checks page resources before application
 * resources.
 */
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace ReimbursementApp.Pages
{
	public partial class SearchPage : ContentPage
	{
		private object LoadGroupHeaderTemplate()
		{
			RadBorder border = new RadBorder
			{
				BackgroundColor = GetTemplateResource<Color>("MediumBlueColor"),
				BorderColor = GetTemplateResource<Color>("LightTextColor"),
				BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.5)
			};

			Grid mainFrameGrid = new Grid();
			mainFrameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			mainFrameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });

			Label arrowLabel = new Label
			{
				Text = "▸",
				Margin = new Thickness(8.0, 12.0, 0.0, 6.0),
				TextColor = GetTemplateResource<Color>("LightTextColor"),
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
			};
			Grid.SetColumn(arrowLabel, 0);
			// While IsExpanded matches the trigger value the arrow shows the down glyph; otherwise
			// it reverts to the right-pointing default.
			DataTrigger expandedTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("IsExpanded"),
				Value = "True"
			};
			expandedTrigger.Setters.Add(new Setter
			{
				Property = Label.TextProperty,
				Value = "▾"
			});
			arrowLabel.Triggers.Add(expandedTrigger);
			mainFrameGrid.Children.Add(arrowLabel);

			Label nameLabel = new Label
			{
				Margin = new Thickness(10.0, 12.0, 0.0, 6.0),
				TextColor = GetTemplateResource<Color>("LightTextColor"),
				VerticalOptions = LayoutOptions.Center,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			// The header text is whatever DiseaseNameConverter returns for the group's Items
			// collection.
			nameLabel.SetBinding(Label.TextProperty, new Binding("Items", converter: GetTemplateResource<IValueConverter>("DiseaseNameConverter")));
			Grid.SetColumn(nameLabel, 1);
			Grid.SetRow(nameLabel, 0);
			mainFrameGrid.Children.Add(nameLabel);

			border.Content = mainFrameGrid;
			return border;
		}

		private T GetTemplateResource<T>(string key)
		{
			// Page resources win; an absent key falls back to application resources, where the
			// indexer throws if the key is missing.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return (T)value;
			}
			return (T)Application.Current.Resources[key];
		}
	}
}
