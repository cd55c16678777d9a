/*
 * Makes the RadCheckBox controls inside a layout act as a single-choice group and saves the chosen
 * one as the user type. Once the layout's renderer is set, it collects check boxes from the child
 * layouts and listens to each. Checking one box unchecks the rest and passes the sender's ClassId
 * to UpdateCustomerSetting, which writes it to Barrel and the local database.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MonkeyCache.FileStore;
using ReimbursementApp;
using ReimbursementApp.Constants;
using ReimbursementApp.DB.Dto;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CheckBoxGroup
{
    public class RadCheckBoxGroupBehavior : Behavior<Layout<View>>
    {
        #region Fields

        List<Telerik.XamarinForms.Primitives.RadCheckBox> checkBoxes = new List<Telerik.XamarinForms.Primitives.RadCheckBox>();
        Layout<View> rootPanel;
        /// <summary>
        /// True while this behavior unchecks other boxes itself, so the handler ignores the
        /// IsChecked events those changes raise.
        /// </summary>
        bool isInternalChange = false;

        #endregion

        #region Methods

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            this.rootPanel = (Layout<View>)bindable;
            this.rootPanel.PropertyChanged += RootPanel_PropertyChanged;
        }

        void RootPanel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Scans only once the renderer is set, then unsubscribes, so the scan runs once. Every
            // direct child must be a Layout<View> or the cast throws, and only the first untracked
            // check box in each child is taken.
            if (e.PropertyName == "Renderer")
            {
                foreach (var child in this.rootPanel.Children)
                {
                    foreach (var innerChild in ((Layout<View>)child).Children)
                    {
                        var checkBox = innerChild as Telerik.XamarinForms.Primitives.RadCheckBox;

                        if (checkBox != null && !checkBoxes.Contains(checkBox))
                        {
                            checkBoxes.Add(checkBox);
                            innerChild.PropertyChanged += InnerChild_PropertyChanged;
                            break;
                        }
                    }
                }

                this.rootPanel.PropertyChanged -= RootPanel_PropertyChanged;
            }
        }

        void InnerChild_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any IsChecked change from the user counts, including an uncheck, so the sender's
            // ClassId is saved either way.
            if (e.PropertyName == "IsChecked" && this.isInternalChange == false)
            {
                var senderCheckBox = (Telerik.XamarinForms.Primitives.RadCheckBox)sender;

                foreach (var checkBox in checkBoxes)
                {
                    if (senderCheckBox == checkBox)
                    {
                        UpdateCustomerSetting(checkBox.ClassId);
                    }
                    else
                    {
                        // Example: with boxes A, B and C, tapping B saves B's ClassId and sets A
                        // and C to false.
                        isInternalChange = true;
                        checkBox.IsChecked = false;
                        isInternalChange = false;
                    }
                }
            }
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);

            foreach (var checkBox in checkBoxes)
            {
                checkBox.PropertyChanged -= InnerChild_PropertyChanged;
            }

            checkBoxes.Clear();
        }

        public async Task UpdateCustomerSetting(string CustomerType)
        {
            // Kept for 30 days under the UserType key, then sent to the database as a customer
            // with the fixed Id 1.
            Barrel.Current.Add(key: "UserType", data: CustomerType, expireIn: TimeSpan.FromDays(30));

            CustomerDto customerDto = new CustomerDto();
            customerDto.Id = 1;
            customerDto.CustomerType = CustomerType;

            await App.LocalDB.InsertCustomerAsync(customerDto);
        }
        #endregion
    }
}
