using System;

namespace ReimbursementApp.Model
{
    /// <summary>
    /// 連結點擊紀錄
    /// </summary>
    public class Tracking
    {
        public string DeviceType { get; set; }

        public string DeviceModel { get; set; }

        public int AssetId { get; set; }

        public string UserType { get; set; }

        public DateTime Logdate { get; set; }
    }

    /// <summary>
    /// The server's answer to a tracking record; the app reads nothing from it.
    /// </summary>
    public class TrackingResult
    {
    }
}
