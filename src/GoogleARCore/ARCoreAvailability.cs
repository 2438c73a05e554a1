namespace GoogleARCore
{
    /// <summary>
    /// The availability of ARCore on the current device.
    /// </summary>
    public enum ARCoreAvailability
    {
        /// <summary>
        /// The availability is not specified.
        /// </summary>
        UNSPECIFIED = 0,

        /// <summary>
        /// The device is not ARCore capable, you should continue to the normal app experience.
        /// </summary>
        UNSUPPORTED_DEVICE_NOT_CAPABLE = 4,

        /// <summary>
        /// The device is ARCore supported, but the installed ARCore package is too old and needs an update.
        /// </summary>
        SUPPORTED_APK_TOO_OLD = 1,

        /// <summary>
        /// The device is ARCore supported and ARCore is installed.
        /// </summary>
        SUPPORTED_INSTALLED = 2,

        /// <summary>
        /// The device is ARCore supported, but ARCore is not installed.
        /// </summary>
        SUPPORTED_NOT_INSTALLED = 3,

        /// <summary>
        /// The availability could not be determined.
        /// </summary>
        UNKNOWN = 5,
    }
}
