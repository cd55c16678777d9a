/*
 * Builds an alphabetical list of member institutions from the cached "MemberInstitutionList". Each
 * entry gets a profile link formed from its GroupId and a row height chosen from the name length
 * and the platform. UrlClickCommand opens whatever link string it is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MonkeyCache.FileStore;
using ReimbursementApp.Model;
using ReimbursementApp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ReimbursementApp.ViewModels
{
    public class MemberInstitutionsViewModel : ContentView
    {
        public ObservableCollection<MemberInstitutionListItem> MemberResult { set; get; } = new ObservableCollection<MemberInstitutionListItem>();
        public MemberInstitutionsViewModel()
        {
            var result = Barrel.Current.Get<List<MemberInstitution>>(key: "MemberInstitutionList");
            foreach (var r in result)
            {
                var item = new MemberInstitutionListItem
                {
                    Name = $"{r.Name}",
                    GroupId = r.GroupId,
                    Uri = $"https://www.members.example/Members/Profiles/Default.aspx?MemberId={r.GroupId}",
                    RowHeight = DeviceInfo.Platform == DevicePlatform.iOS ? r.Name.Length > 51 ? r.Name.Length > 120 ? 55 : 45 : 35 : r.Name.Length > 51 ? r.Name.Length > 120 ? 80 : 60 : 50
                };
                MemberResult.Add(item);
            }
            // Replaces the filled collection with a new one sorted by Name using the default
            // string comparison.
            MemberResult = new ObservableCollection<MemberInstitutionListItem>(MemberResult.OrderBy(x => x.Name));
        }
        public ICommand UrlClickCommand
        {
            get
            {
                return new Command<string>((url) =>
                {
                    Launcher.OpenAsync(new Uri(url));

                });
            }
        }
    }
}
