/*
 * Picks one of two sizes, 300 or 800, from the length of a bound text value, and always returns a
 * boxed int whatever targetType asks for.
 */
using System;
using Xamarin.Forms;

namespace ReimbursementApp.Converters
{
    public class DescriptionToHeightConverter : IValueConverter
    {
        /// <summary>
        /// 轉換資料
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A value that is not a string becomes null here and so takes the 800 branch, the same
            // as an empty string.
            var content = value as string;

            if (!string.IsNullOrEmpty(content))
            {
                //文字內容很少
                if (content.Length <= 300)
                {
                    // Example: a 120-character text returns 300, and so does one of exactly 300
                    // characters; a 301-character text returns 800.
                    return 300;
                }
                else
                {
                    return 800;
                }
            }
            else
            {
                // Null or empty input gets the larger size, the same as long text.
                return 800;
            }
        }

        /// <summary>
        /// webview navig
        /// </summary>
        /// <param name="sender"></param>
        private async void WebView_NavigatedAsync(object sender)
        {
            var webview = sender as WebView;
            var height = await webview.EvaluateJavaScriptAsync("document.body.scrollHeight");
            webview.HeightRequest = float.Parse(height);
        }

        /// <summary>
        /// 還原
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
