// Stand-in for Telerik UI for Xamarin's RadListView, which no registry here serves.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    /// <summary>
    /// Unlike Telerik's RadListView, which draws its items through a virtualizing native list, this
    /// lays out one child view for every shown item and group header in a plain stack. Any change
    /// it hears of clears and rebuilds all of them: a source change, a descriptor change or a
    /// template change.
    /// </summary>
    public class RadListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView), null,
                propertyChanged: OnTemplateChanged);

        public static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(RadListView), null,
                propertyChanged: OnTemplateChanged);

        private static readonly object NullKey = new object();

        private readonly Dictionary<object, bool> expandedGroups = new Dictionary<object, bool>();
        private readonly List<object> shownGroupKeys = new List<object>();

        public RadListView()
        {
            Spacing = 0;
            SortDescriptors = new ObservableCollection<PropertySortDescriptor>();
            GroupDescriptors = new ObservableCollection<PropertyGroupDescriptor>();
            FilterDescriptors = new ObservableCollection<DelegateFilterDescriptor>();
            SortDescriptors.CollectionChanged += OnDescriptorsChanged;
            GroupDescriptors.CollectionChanged += OnDescriptorsChanged;
            FilterDescriptors.CollectionChanged += OnDescriptorsChanged;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate GroupHeaderTemplate
        {
            get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); }
            set { SetValue(GroupHeaderTemplateProperty, value); }
        }

        /// <summary>
        /// ItemStyle, SelectedItemStyle, PressedItemStyle and LayoutDefinition are only stored and
        /// never read in this stub. Item colours, borders and group header length therefore have no
        /// effect here, whereas Telerik applies them.
        /// </summary>
        public ListViewItemStyle ItemStyle { get; set; }

        public ListViewItemStyle SelectedItemStyle { get; set; }

        public ListViewItemStyle PressedItemStyle { get; set; }

        public ListViewLinearLayout LayoutDefinition { get; set; }

        public ObservableCollection<PropertySortDescriptor> SortDescriptors { get; }

        public ObservableCollection<PropertyGroupDescriptor> GroupDescriptors { get; }

        public ObservableCollection<DelegateFilterDescriptor> FilterDescriptors { get; }

        public IDataView GetDataView()
        {
            return new ListViewDataView(this);
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (RadListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= listView.OnSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += listView.OnSourceCollectionChanged;
            }

            listView.Rebuild();
        }

        private static void OnTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RadListView)bindable).Rebuild();
        }

        private static object ReadProperty(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var property = item.GetType().GetProperty(propertyName);
            return property?.GetValue(item);
        }

        private static View CreateView(DataTemplate template, object context)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(context, null);
            }

            var content = template?.CreateContent();
            if (content is ViewCell cell)
            {
                var cellView = cell.View;
                cell.View = null;
                return cellView;
            }

            return content as View;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void OnDescriptorsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private bool IsExpanded(object key)
        {
            return !expandedGroups.TryGetValue(key ?? NullKey, out var expanded) || expanded;
        }

        private void SetExpanded(object key, bool expanded)
        {
            expandedGroups[key ?? NullKey] = expanded;
        }

        private void CollapseAll()
        {
            foreach (var key in shownGroupKeys)
            {
                SetExpanded(key, false);
            }

            Rebuild();
        }

        private IEnumerable<object> GetItems()
        {
            if (ItemsSource == null)
            {
                return Enumerable.Empty<object>();
            }

            var items = ItemsSource.Cast<object>().ToList()
                .Where(item => FilterDescriptors.All(f => f.Filter == null || f.Filter(item)));

            IOrderedEnumerable<object> ordered = null;
            foreach (var descriptor in SortDescriptors)
            {
                var name = descriptor.PropertyName;
                var descending = descriptor.SortOrder == SortOrder.Descending;
                if (ordered == null)
                {
                    ordered = descending
                        ? items.OrderByDescending(item => ReadProperty(item, name), Comparer<object>.Default)
                        : items.OrderBy(item => ReadProperty(item, name), Comparer<object>.Default);
                }
                else
                {
                    ordered = descending
                        ? ordered.ThenByDescending(item => ReadProperty(item, name), Comparer<object>.Default)
                        : ordered.ThenBy(item => ReadProperty(item, name), Comparer<object>.Default);
                }
            }

            return ordered ?? items;
        }

        private void Rebuild()
        {
            Children.Clear();
            shownGroupKeys.Clear();
            var items = GetItems().ToList();

            if (GroupDescriptors.Count == 0)
            {
                foreach (var item in items)
                {
                    Children.Add(CreateItemView(item));
                }

                return;
            }

            var groupDescriptor = GroupDescriptors[0];
            var groups = items.GroupBy(item => ReadProperty(item, groupDescriptor.PropertyName));
            var orderedGroups = groupDescriptor.SortOrder == SortOrder.Descending
                ? groups.OrderByDescending(g => g.Key, Comparer<object>.Default)
                : groups.OrderBy(g => g.Key, Comparer<object>.Default);

            foreach (var group in orderedGroups.ToList())
            {
                var key = group.Key;
                var expanded = IsExpanded(key);
                shownGroupKeys.Add(key);
                Children.Add(CreateHeaderView(key, group.ToList(), expanded));
                if (expanded)
                {
                    foreach (var item in group)
                    {
                        Children.Add(CreateItemView(item));
                    }
                }
            }
        }

        private View CreateItemView(object item)
        {
            var view = ItemTemplate != null
                ? CreateView(ItemTemplate, item)
                : new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }

        private View CreateHeaderView(object key, List<object> items, bool expanded)
        {
            var context = new GroupHeaderContext { Key = key, Items = items, IsExpanded = expanded };
            var view = GroupHeaderTemplate != null
                ? CreateView(GroupHeaderTemplate, context)
                : new Label { Text = key?.ToString() };
            view.BindingContext = context;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                SetExpanded(key, !IsExpanded(key));
                Rebuild();
            };
            view.GestureRecognizers.Add(tap);
            return view;
        }

        private class ListViewDataView : IDataView
        {
            private readonly RadListView owner;

            public ListViewDataView(RadListView owner)
            {
                this.owner = owner;
            }

            public bool IsDataReady
            {
                // The data counts as ready as soon as ItemsSource is set, because items are built
                // at once here. Telerik's data view reports ready only once it has processed the
                // source.
                get { return owner.ItemsSource != null; }
            }

            public void CollapseAll()
            {
                owner.CollapseAll();
            }
        }
    }
}
