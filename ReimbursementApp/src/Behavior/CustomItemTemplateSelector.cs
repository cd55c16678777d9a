using ReimbursementApp.Model;
using System;
using Xamarin.Forms;

namespace ReimbursementApp.Behavior
{
    /// <summary>
    /// 自訂廣告模板
    /// </summary>
    public class CustomItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 癌別大條列
        /// </summary>
        public DataTemplate CancerTemplate { get; set; }

        /// <summary>
        /// 藥品大條列
        /// </summary>
        public DataTemplate DrugTemplate { get; set; }

        /// <summary>
        /// 選取模板
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Neither CancerTemplate nor DrugTemplate is chosen. Every call throws
            // NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
