// Stand-in for the HtmlLabel plugin, which no registry here serves: a Label whose Text is HTML.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
    }
}
