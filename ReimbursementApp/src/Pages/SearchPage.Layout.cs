/*
 * Builds the search page's view tree in code: a header title view, a segmented control with three
 * options, a search box, and three list views. Only the search box's text changes and the segment
 * selection are wired to handlers.
 */
using ReimbursementApp.Control;
using ReimbursementApp.Converters;
using ReimbursementApp.Services;
using ReimbursementApp.View;
using ReimbursementApp.ViewModels;
using System;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ReimbursementApp.Pages
{
    public partial class SearchPage : ContentPage
    {
        private Label SearchTitle;
        private RadSegmentedControl segmentControl;
        /// <summary>
        /// Suggestions are turned off, so typed text reaches SearchView_TextChanged only.
        /// </summary>
        private RadAutoCompleteView acv;
        private RadListView listView;
        private RadListView druglistView;
        private RadListView reimbursementlistView;

        public SearchPage()
        {
            // Calls the page's own code-built layout method, so every field is set before the
            // constructor returns.
            InitializeComponent();
        }

        /// <summary>
        /// The page is built in code. All three lists bind to the same SearchResults and share one
        /// grid cell, so only the cancer-type list starts visible and the segment handler shows one
        /// list and hides the other two.
        /// </summary>
        private void InitializeComponent()
        {
            var headerColor = Color.FromRgb(34, 51, 92);

            Resources = new ResourceDictionary();

            var webviewHeight = new OnPlatform<double> { Android = 2000d, iOS = 700d };
            Resources.Add("webviewHeight", (double)webviewHeight);

            var groupHeaderLength = new OnPlatform<double> { Android = -1d, iOS = 80d };
            Resources.Add("GroupHeaderLength", groupHeaderLength);

            var titleGrid = new Grid
            {
                BackgroundColor = headerColor,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

            var titleLabel = new Label
            {
                Text = "SOLVATIA Reimbursement Resource App",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = headerColor,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var titleIcon = new Image
            {
                Source = "Icon40.png",
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                BackgroundColor = headerColor,
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            Grid.SetColumn(titleIcon, 1);
            titleGrid.Children.Add(titleIcon);

            NavigationPage.SetTitleView(this, titleGrid);

            Resources.Add("AdditionalDescriptionConverter", new AdditionalDescriptionConverter());
            Resources.Add("DiseaseNameConverter", new DiseaseNameConverter());
            Resources.Add("FavFillColorConverter", new BoolToRadBrushConverter
            {
                TrueColor = Color.Blue,
                FalseColor = Color.White
            });
            Resources.Add("DescriptionToHeightConverter", new DescriptionToHeightConverter());

            var darkBlueColor = Color.FromRgb(21, 80, 149);
            var lightBlueColor = Color.FromRgb(216, 229, 244);
            Resources.Add("DarkBlueColor", darkBlueColor);
            Resources.Add("MediumBlueColor", Color.FromRgb(62, 125, 197));
            Resources.Add("LightBlueColor", lightBlueColor);
            Resources.Add("LightTextColor", Color.White);
            Resources.Add("GrayTextColor", Color.DarkGray);

            var titleFontSize = new OnPlatform<double> { iOS = 14d, Android = 16d };
            var titleLabelStyle = new Style(typeof(Label));
            titleLabelStyle.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = (double)titleFontSize
            });
            Resources.Add("TitleLabelStyle", titleLabelStyle);

            var mainGrid = new Grid { RowSpacing = 0d };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var titleStack = new StackLayout
            {
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(titleStack, 0);

            SearchTitle = new Label
            {
                StyleId = "SearchTitle",
                TextColor = darkBlueColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = titleLabelStyle
            };
            titleStack.Children.Add(SearchTitle);
            mainGrid.Children.Add(titleStack);

            var segmentStack = new StackLayout { BackgroundColor = lightBlueColor };
            Grid.SetRow(segmentStack, 1);

            segmentControl = new RadSegmentedControl
            {
                StyleId = "segmentControl",
                Margin = new Thickness(10d),
                DisabledSegmentTextColor = Color.FromRgb(194, 195, 201),
                HeightRequest = 40d,
                SegmentBackgroundColor = Color.FromRgb(245, 245, 245),
                SegmentTextColor = Color.FromRgb(58, 155, 253),
                SelectedSegmentBackgroundColor = Color.FromRgb(67, 101, 156),
                SelectedSegmentTextColor = Color.FromRgb(255, 255, 255),
                VerticalOptions = LayoutOptions.Start,
                AutomationId = "SerarchPage_segmentControl",
                ItemsSource = new string[] { "Cancer Type", "Drug Name", "Reimbursement" }
            };
            segmentControl.SelectionChanged += SegmentControl_SelectionChanged;
            segmentStack.Children.Add(segmentControl);
            mainGrid.Children.Add(segmentStack);

            var keyboardView = new KeyboardView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(keyboardView, 2);

            var contentGrid = new Grid { RowSpacing = 0d };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var searchBarGrid = new Grid
            {
                BackgroundColor = Color.FromRgb(249, 247, 244),
                Padding = new Thickness(5d)
            };
            Grid.SetRow(searchBarGrid, 0);

            var searchBorder = new Telerik.XamarinForms.Primitives.RadBorder
            {
                HorizontalOptions = LayoutOptions.Fill,
                BorderThickness = new Thickness(1d),
                BorderColor = Color.FromRgb(221, 221, 221),
                BackgroundColor = Color.White,
                CornerRadius = new Thickness(10d)
            };

            var searchGrid = new Grid();
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            acv = new RadAutoCompleteView
            {
                StyleId = "acv",
                Watermark = "Search",
                ShowSuggestionView = false
            };
            Grid.SetColumn(acv, 1);
            acv.TextChanged += SearchView_TextChanged;
            acv.SetValue(Telerik.XamarinForms.Primitives.RadBorder.BorderColorProperty, Color.FromRgb(51, 122, 183));
            acv.SetValue(Telerik.XamarinForms.Primitives.RadBorder.BorderThicknessProperty, new Thickness(0d));
            searchGrid.Children.Add(acv);

            searchBorder.Content = searchGrid;
            searchBarGrid.Children.Add(searchBorder);
            contentGrid.Children.Add(searchBarGrid);

            var listGrid = new Grid();
            Grid.SetRow(listGrid, 1);

            listView = new RadListView { StyleId = "listView" };
            listView.SetBinding(RadListView.ItemsSourceProperty, "SearchResults");
            listView.GroupDescriptors.Add(new PropertyGroupDescriptor()
            {
                PropertyName = "ReimbursementGroupSortOrder",
                SortOrder = Telerik.XamarinForms.Common.SortOrder.Ascending
            });
            listView.LayoutDefinition = new ListViewLinearLayout
            {
                GroupHeaderLength = groupHeaderLength
            };
            listView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            listView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            listGrid.Children.Add(listView);

            druglistView = new RadListView { StyleId = "druglistView", IsVisible = false };
            druglistView.SetBinding(RadListView.ItemsSourceProperty, "SearchResults");
            druglistView.ItemTemplate = CreateSearchResultTemplate();
            listGrid.Children.Add(druglistView);

            reimbursementlistView = new RadListView { StyleId = "reimbursementlistView", IsVisible = false };
            reimbursementlistView.SetBinding(RadListView.ItemsSourceProperty, "SearchResults");
            reimbursementlistView.GroupDescriptors.Add(new PropertyGroupDescriptor()
            {
                PropertyName = "ProgramName"
            });
            reimbursementlistView.LayoutDefinition = new ListViewLinearLayout
            {
                GroupHeaderLength = groupHeaderLength
            };
            reimbursementlistView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            reimbursementlistView.ItemTemplate = CreateAssetItemTemplate();
            listGrid.Children.Add(reimbursementlistView);

            contentGrid.Children.Add(listGrid);
            keyboardView.Children.Add(contentGrid);
            mainGrid.Children.Add(keyboardView);

            Content = mainGrid;
        }

    }
}
