namespace Galvefen.Comm
{
    /// <summary>
    /// Result of a controller request. Success is 0; the program's files spell it Success,
    /// SUCCESS, OK, SuccessAt and EnumDone, so all five name the same value. The other values
    /// are failures, with the text in MyProtocolAobClient.sErrorMessage.
    /// </summary>
    public enum EnumProtocolReturnCode
    {
        Success = 0,
        SUCCESS = 0,
        OK = 0,
        SuccessAt = 0,
        EnumDone = 0,
        /// <summary>The link is not open.</summary>
        NotConnected = 1,
        /// <summary>No complete reply arrived in time, or the link broke.</summary>
        Timeout = 2,
        /// <summary>The reply was not a valid frame for the request.</summary>
        FrameError = 3,
        /// <summary>The controller refused the request; its reason is in sErrorMessage.</summary>
        Refused = 4,
        /// <summary>The controller holds no data of the kind asked for (e.g. upload before any download).</summary>
        NoData = 5,
    }
}
