/*
 * A horizontally scrolling list: one view of ItemTemplate for each item of ItemsSource, each
 * ItemWidth by ItemHeight. A template may make a ViewCell, whose view is then used.
 */
using System.Collections;
using Xamarin.Forms;

namespace GARVETEC.Renders
{
    public class HorizontalViewNative : ScrollView
    {
        /// <summary>
        /// Setting either ItemsSource or ItemTemplate to a different value rebuilds every child
        /// through Fill. The collection is not watched for changes, so items added to the same
        /// instance stay hidden until another collection is assigned.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HorizontalViewNative),
                propertyChanged: (b, o, n) => ((HorizontalViewNative)b).Fill());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HorizontalViewNative),
                propertyChanged: (b, o, n) => ((HorizontalViewNative)b).Fill());

        readonly StackLayout items = new StackLayout { Orientation = StackOrientation.Horizontal };

        public HorizontalViewNative()
        {
            Orientation = ScrollOrientation.Horizontal;
            Content = items;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// -1 means no size request, so items keep their own size. Fill reads this value only while
        /// it runs, so set it before ItemsSource.
        /// </summary>
        public double ItemWidth { get; set; } = -1;

        public double ItemHeight { get; set; } = -1;

        void Fill()
        {
            // Clearing first removes the old views. If either property is null, the list stays
            // empty.
            items.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (object item in ItemsSource)
            {
                // A DataTemplateSelector picks a template for each item. A plain template is used
                // for all items.
                DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                object content = template.CreateContent();
                // The content must be a View or a ViewCell, otherwise the cast throws.
                View view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                view.WidthRequest = ItemWidth;
                view.HeightRequest = ItemHeight;
                items.Children.Add(view);
            }
        }
    }
}
