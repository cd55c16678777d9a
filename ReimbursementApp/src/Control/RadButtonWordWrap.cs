/*
 * RadButton subclass adding no members or behavior of its own.
 */
using Telerik.XamarinForms.Input;

namespace ReimbursementApp.Control
{
    public class RadButtonWordWrap : RadButton
    {
        public RadButtonWordWrap()
        {
        }
    }
}
