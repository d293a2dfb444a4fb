namespace Lorlevo.SharePoint.Features
{
    /// <summary>
    /// Licence state of the scan control, cached in its ViewState between postbacks.
    /// </summary>
    public enum LicState
    {
        LIC_OK,
        LIC_TRIAL,
        LIC_TRIAL_EXPIRED,
        LIC_INVALID_LICENSE
    }
}
