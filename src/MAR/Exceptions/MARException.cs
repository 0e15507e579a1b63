using System;


namespace MAR.Exceptions
{
    /// <summary>
    /// Returns a MAR exception
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class MARException : Exception {
        /// <summary>
        /// Initializes a new instance of the <see cref="MARException"/> class.
        /// </summary>
        public MARException() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MARException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public MARException(string message) : base(message) { }
    }
    /// <summary>
    /// Returns a MAR package name exception
    /// </summary>
    /// <seealso cref="MAR.Exceptions.MARException" />
    public class MARPackageNameException : MARException {

        /// <summary>
        /// Initializes a new instance of the <see cref="MARPackageNameException"/> class.
        /// </summary>
        /// <param name="packageType">Type of the package.</param>
        public MARPackageNameException(string packageType)
            : base("'" + packageType + "' is not a valid package name. MAR needs a valid package for assets to load. Please refer to MARSettings for all valid package names.") { }
    }

    /// <summary>
    /// Returns a MAR config file download exception
    /// </summary>
    /// <seealso cref="MAR.Exceptions.MARException" />
    public class MARConfigFileDownloadException : MARException {
        /// <summary>
        /// Initializes a new instance of the <see cref="MARConfigFileDownloadException"/> class.
        /// </summary>
        /// <param name="url">The URL.</param>
        public MARConfigFileDownloadException(string url)
            : base(FormatExeption(url)) { }
        /// <summary>
        /// Formats the exeption.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        public static string FormatExeption(string url) { return "failed to download config file for " + UnityEngine.Application.platform.ToString() + " platform. URL: " + url; }
    }

    /// <summary>
    /// Return a MAR unsupport platform exception
    /// </summary>
    /// <seealso cref="MAR.Exceptions.MARException" />
    public class MARUnsupportPlatformException : MARException {
        /// <summary>
        /// Initializes a new instance of the <see cref="MARUnsupportPlatformException"/> class.
        /// </summary>
        /// <param name="platform">The platform.</param>
        public MARUnsupportPlatformException(string platform)
            : base(FormatException(platform)) { }
        /// <summary>
        /// Formats the exception.
        /// </summary>
        /// <param name="platform">The platform.</param>
        /// <returns></returns>
        public static string FormatException(string platform) { return "'" + platform + "' is an unsupported platform. Please go to MARSettings and include this platform if you would like to use it."; }
    }

    /// <summary>
    /// Returns a invalid asset name exception
    /// </summary>
    /// <seealso cref="MAR.Exceptions.MARException" />
    public class MARInvalidAssetNameException : MARException {
        /// <summary>
        /// Initializes a new instance of the <see cref="MARInvalidAssetNameException"/> class.
        /// </summary>
        /// <param name="assetname">The assetname.</param>
        public MARInvalidAssetNameException(string assetname)
            : base(FormatException(assetname)) { }

        /// <summary>
        /// Only the file name without extension is shown, so a full path or an extension is left
        /// out of the message.
        /// </summary>
        private static string FormatException(string assetname) { return "'" + System.IO.Path.GetFileNameWithoutExtension(assetname) + "' is not a valid sprite name. All assets must start with '[Catalog Name]_' and end with '_[Package Name]'. You can find your package names in MARSettings and your catalog name is what ever you choose."; }
    }

    /// <summary>
    /// returns a MAR hub not ininitalized exception
    /// </summary>
    /// <seealso cref="MAR.Exceptions.MARException" />
    public class MARHubNotInitException : MARException {
        /// <summary>
        /// Initializes a new instance of the <see cref="MARHubNotInitException"/> class.
        /// </summary>
        public MARHubNotInitException()
            : base("MARHub was not Init(). Assets will not load correctly at runtime. Please make sure you called Init()") { }
    }
}
