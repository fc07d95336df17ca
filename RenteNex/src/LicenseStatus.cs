namespace RenteNex
{
    /// <summary>
    /// The licence server's answer; Error (0) is also what an unreachable server yields.
    /// </summary>
    public enum LicenseStatus
    {
        Error = 0,
        KeyOK = 1,
        KeyActivated = 2,
        KeyInvalid = 3,
        KeyExpired = 4,
        Request = 5,
        RequestPending = 6,
        RequestFail = 7
    }
}
