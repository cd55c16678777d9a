namespace ReimbursementApp.Model
{
    /// <summary>
    /// Answer of a mobile API call: the data read from the server, or null, with the call's status.
    /// </summary>
    public class MobileAPIResponse<T>
    {
        public MobileAPIResponse(T data, Status status, string message)
        {
            Data = data;
            Status = status;
            Message = message;
        }

        public T Data { get; }

        public Status Status { get; }

        public string Message { get; }
    }

    /// <summary>
    /// Answer of a file download: the file itself is saved in the documents folder, so the answer
    /// carries no bytes of type T, only the status and message.
    /// </summary>
    public class MobileAPIFileResponse<T>
    {
        public MobileAPIFileResponse(byte[] data, Status status, string message)
        {
            Data = data;
            Status = status;
            Message = message;
        }

        public byte[] Data { get; }

        public Status Status { get; }

        public string Message { get; }
    }
}
