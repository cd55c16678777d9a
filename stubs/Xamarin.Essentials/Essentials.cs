// Stand-in for the device side of Xamarin.Essentials (Connectivity, DeviceInfo, Launcher, Email):
// the served package throws NotImplementedInReferenceAssemblyException on .NET, so these answer
// from DeviceSide, which the device stand-in switches and shows.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's own state and screen, set by the device stand-in.
    /// </summary>
    public static class DeviceSide
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;

        public static Action<Uri> OpenUri { get; set; } = uri => Console.WriteLine("The browser opens " + uri);

        public static Action<EmailMessage> ComposeEmail { get; set; } = message => Console.WriteLine("The mail app opens: " + message.Subject);
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet,
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceSide.NetworkAccess;
    }

    public static class Launcher
    {
        /// <summary>
        /// Hands the URI to DeviceSide.OpenUri and completes at once, unlike Xamarin.Essentials,
        /// which asks the platform to open it.
        /// </summary>
        public static Task OpenAsync(Uri uri)
        {
            DeviceSide.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    public enum EmailBodyFormat
    {
        PlainText,
        Html,
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; }

        public EmailBodyFormat BodyFormat { get; set; }
    }

    public static class Email
    {
        /// <summary>
        /// Passes the message to DeviceSide.ComposeEmail and completes at once; Xamarin.Essentials
        /// opens the platform mail composer instead.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            DeviceSide.ComposeEmail(message);
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name ?? string.Empty;
    }

    /// <summary>
    /// The text-screen phone this program runs on.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>
        /// These values are fixed, whereas Xamarin.Essentials reads them from the running device.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static string Model => "Text Screen Phone";

        public static string VersionString => "11";
    }
}
