// Part of the Android device stand-in: a text screen that prints the page shown and numbers every
// thing a finger can act on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LabelHtml.Forms.Plugin.Abstractions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace AndroidHost
{
    /// <summary>
    /// Prints the page tree as indented text instead of rendering Android views, walking it
    /// depth-first from Draw and skipping hidden elements. Everything a finger can act on gets a
    /// number, and its action goes into Actions in the same order, so tap N runs Actions[N-1] of
    /// the latest drawing: buttons, views and spans with tap gestures, links, segments and
    /// checkboxes. A busy indicator hides its content. Horizontal stacks, and grids whose children
    /// all sit on row 0 and are not layouts, are drawn into the buffer and then pulled back out as
    /// one joined line.
    /// </summary>
    public sealed class Screen
    {
        /// <summary>
        /// Set on each element shown, as Android's platform sets its renderer.
        /// </summary>
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(object), typeof(Screen), null);

        static readonly Regex Anchor = new Regex("<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex BlockEnd = new Regex("<br\\s*/?>|</(p|div|h[1-6]|li|ul|ol|tr)>", RegexOptions.IgnoreCase);
        static readonly Regex Tag = new Regex("<[^>]+>");

        readonly List<string> lines = new List<string>();
        int indent;

        /// <summary>
        /// What tap N does, for the numbers of the last drawing.
        /// </summary>
        public List<Action> Actions { get; } = new List<Action>();

        public string Draw(Element root)
        {
            lines.Clear();
            Actions.Clear();
            indent = 0;
            Show(root);
            return string.Join(Environment.NewLine, lines);
        }

        void Line(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                lines.Add(new string(' ', indent * 2) + text.Trim());
            }
        }

        string Number(Action action)
        {
            Actions.Add(action);
            return $"[{Actions.Count}] ";
        }

        /// <summary>
        /// Shows the elements on one line.
        /// </summary>
        string Inline(IEnumerable<Element> elements)
        {
            var start = lines.Count;
            foreach (var element in elements)
            {
                Show(element);
            }
            var text = string.Join("  ", lines.Skip(start).Select(l => l.Trim()));
            lines.RemoveRange(start, lines.Count - start);
            return text;
        }

        void Show(Element element)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
            {
                return;
            }
            if (element.GetValue(RendererProperty) != this)
            {
                element.SetValue(RendererProperty, this);
            }
            var taps = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps != null && taps.Count > 0)
            {
                var number = Number(() => taps.ForEach(t => t.SendTapped((View)element)));
                var start = lines.Count;
                ShowItself(element);
                var text = string.Join("  ", lines.Skip(start).Select(l => l.Trim()));
                lines.RemoveRange(start, lines.Count - start);
                Line(number + text);
                return;
            }
            ShowItself(element);
        }

        /// <summary>
        /// The elements a container shows, in reading order.
        /// </summary>
        static IEnumerable<Element> Content(Element element)
        {
            switch (element)
            {
                case Grid grid:
                    return grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn);
                case Layout<View> layout:
                    return layout.Children;
                case ContentView contentView:
                    return new[] { contentView.Content };
                case ScrollView scrollView:
                    return new[] { scrollView.Content };
                default:
                    return new[] { element };
            }
        }

        void ShowItself(Element element)
        {
            switch (element)
            {
                case MasterDetailPage main:
                    if (main.IsPresented)
                    {
                        Line("=== menu ===");
                        Show(main.Master);
                        Line("=== end of menu ===");
                    }
                    Show(main.Detail);
                    break;
                case NavigationPage navigation:
                    Show(navigation.CurrentPage);
                    break;
                case ContentPage page:
                    var titleView = NavigationPage.GetTitleView(page);
                    if (titleView != null)
                    {
                        Line("=== " + Inline(new[] { titleView }) + " ===");
                    }
                    Show(page.Content);
                    break;
                case RadBusyIndicator busy:
                    if (busy.IsBusy)
                    {
                        Line("(busy...)");
                    }
                    else
                    {
                        Show(busy.Content);
                    }
                    break;
                case RadListView list:
                    ShowList(list);
                    break;
                case StackLayout stack when stack.Orientation == StackOrientation.Horizontal:
                    Line(Inline(stack.Children));
                    break;
                case Grid grid when grid.Children.All(c => Grid.GetRow(c) == 0 && !(c is Layout)):
                    Line(Inline(Content(grid)));
                    break;
                case Layout<View> _:
                case ContentView _:
                case ScrollView _:
                    foreach (var child in Content(element))
                    {
                        Show(child);
                    }
                    break;
                case HtmlLabel html:
                    ShowHtml(html.Text, url => Xamarin.Essentials.Launcher.OpenAsync(new Uri(url)));
                    break;
                case Label label:
                    ShowLabel(label);
                    break;
                case Button button:
                    Line(Number(button.SendClicked) + "< " + button.Text + " >");
                    break;
                case RadSegmentedControl segments:
                    var items = segments.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    Line(string.Join("  ", items.Select((item, i) =>
                        Number(() => segments.SelectedIndex = i) + (i == segments.SelectedIndex ? "(o) " : "( ) ") + item)));
                    break;
                case CheckBox check:
                    Line(Number(() => check.IsChecked = !check.IsChecked) + (check.IsChecked ? "[x]" : "[ ]"));
                    break;
                case Entry entry:
                    var hint = (entry as RadAutoCompleteView)?.Watermark ?? entry.Placeholder;
                    Line($"text entry: \"{entry.Text}\" ({hint})");
                    break;
                case Image image:
                    Line("(image " + ImageName(image.Source) + ")");
                    break;
                case WebView web:
                    if (web.Source is UrlWebViewSource loaded)
                    {
                        Line("(web page " + loaded.Url + ")");
                    }
                    else
                    {
                        ShowHtml((web.Source as HtmlWebViewSource)?.Html, url => Navigate(web, url));
                    }
                    break;
                case RadPath path:
                    var fill = (path.Fill as RadSolidColorBrush)?.Color ?? Color.Transparent;
                    Line(fill.A == 0 ? "☆" : "★ " + Hex(fill));
                    break;
                case SKCanvasView canvas:
                    Line(Paint(canvas));
                    break;
            }
        }

        void ShowLabel(Label label)
        {
            if (label.FormattedText == null)
            {
                Line(label.Text);
                return;
            }
            Line(string.Concat(label.FormattedText.Spans.Select(span =>
            {
                var taps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                return taps.Count == 0 ? span.Text : Number(() => taps.ForEach(t => t.SendTapped(label))) + span.Text;
            })));
        }

        void ShowList(RadListView list)
        {
            var grouped = list.Children.Any(c => c.BindingContext is GroupHeaderContext);
            foreach (var child in list.Children)
            {
                if (child.BindingContext is GroupHeaderContext)
                {
                    Show(child);
                    continue;
                }
                indent += grouped ? 1 : 0;
                var start = lines.Count;
                Show(child);
                if (lines.Count > start)
                {
                    lines[start] = new string(' ', indent * 2) + "* " + lines[start].TrimStart();
                }
                indent -= grouped ? 1 : 0;
            }
            if (list.Children.Count == 0)
            {
                Line("(empty list)");
            }
        }

        /// <summary>
        /// HTML as text, each link numbered.
        /// </summary>
        void ShowHtml(string html, Action<string> openLink)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }
            var text = Anchor.Replace(html, m =>
            {
                var url = WebUtility.HtmlDecode(m.Groups[1].Value);
                return Number(() => openLink(url)) + m.Groups[2].Value + " (" + url + ")";
            });
            text = WebUtility.HtmlDecode(Tag.Replace(BlockEnd.Replace(text, "\n"), ""));
            foreach (var line in text.Split('\n'))
            {
                Line(Regex.Replace(line, "\\s+", " "));
            }
        }

        /// <summary>
        /// A tapped link raises the web view's Navigating; when the app does not cancel it, the web
        /// view loads the page.
        /// </summary>
        static void Navigate(WebView web, string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            web.SendNavigating(args);
            if (!args.Cancel)
            {
                web.Source = new UrlWebViewSource { Url = url };
            }
        }

        /// <summary>
        /// Draws the view on a real surface the size of the screen and reports what it painted.
        /// </summary>
        static string Paint(SKCanvasView canvas)
        {
            // The surface is always the full 720x1280 screen from the device info, whatever the
            // view's size, and only the middle pixels of its top and bottom rows are reported;
            // SkiaSharp's view on Android paints at the view's own size.
            var size = Device.Info.PixelScreenSize;
            var info = new SKImageInfo((int)size.Width, (int)size.Height);
            using (var surface = SKSurface.Create(info))
            {
                ((ISKCanvasViewController)canvas).OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                using (var image = surface.Snapshot())
                using (var bitmap = SKBitmap.FromImage(image))
                {
                    var top = bitmap.GetPixel(info.Width / 2, 0);
                    var bottom = bitmap.GetPixel(info.Width / 2, info.Height - 1);
                    return $"(painted {info.Width}x{info.Height}: {top} at the top, {bottom} at the bottom)";
                }
            }
        }

        static string ImageName(ImageSource source)
        {
            if (!(source is FileImageSource file) || string.IsNullOrEmpty(file.File))
            {
                return "none";
            }
            var name = Path.GetFileName(file.File);
            var bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", name);
            return File.Exists(file.File) || File.Exists(bundled) ? name : name + ", missing";
        }

        static string Hex(Color color) =>
            $"#{(int)(color.R * 255):X2}{(int)(color.G * 255):X2}{(int)(color.B * 255):X2}";
    }
}
