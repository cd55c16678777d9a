using System.Collections.Generic;
using System.ComponentModel;

namespace ReimbursementApp.Model
{
    /// <summary>
    /// 癌別與其用藥、給付方案
    /// </summary>
    public class Reimbursement
    {
        public int ReimbursementDiseaseId { get; set; }

        public string ReimbursementDiseaseName { get; set; }

        public List<Asset> Assets { get; set; }
    }

    /// <summary>
    /// 用藥或給付方案 (AssetType "Drug" / "Program")
    /// </summary>
    public class Asset : INotifyPropertyChanged
    {
        bool isBookmark;

        public event PropertyChangedEventHandler PropertyChanged;

        public int AssetId { get; set; }

        public string AssetType { get; set; }

        public string ProgramName { get; set; }

        public string Description { get; set; }

        public string Url { get; set; }

        public Company Company { get; set; }

        /// <summary>
        /// Raises PropertyChanged so a bound star follows the bookmark.
        /// </summary>
        public bool IsBookmark
        {
            get => isBookmark;
            set
            {
                isBookmark = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBookmark)));
            }
        }

        public bool IsProgram { get; set; }

        public bool IsDrug { get; set; }
    }

    /// <summary>
    /// 藥廠
    /// </summary>
    public class Company
    {
        public string CompanyName { get; set; }

        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// One row of a search or bookmark list.
    /// </summary>
    public class ReimbursementListItem
    {
        public int ReimbursementId { get; set; }

        public string ReimbursementGroupSortOrder { get; set; }

        public string ReimbursementDiseaseName { get; set; }

        public Asset AssetItem { get; set; }

        public Company CompanyItem { get; set; }

        /// <summary>
        /// The asset's name, read by the search filters and the sort and group descriptors.
        /// </summary>
        public string ProgramName => AssetItem?.ProgramName;

        public string AdditionalDescription { get; set; }
    }
}
