namespace Utilities.Constants
{
    /// <summary>
    /// Shared constants; Lookups imports this namespace.
    /// </summary>
    public static class AppConstants
    {
    }
}
