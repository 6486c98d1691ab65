namespace Obrotro.Console.Common
{
    /// <summary>
    /// The icons held as embedded resources of this library; see <see cref="EmbeddedResourcesCache"/>.
    /// </summary>
    public enum IconImageId
    {
        /// <summary>A computer account.</summary>
        Computer,

        /// <summary>A group.</summary>
        Group,

        /// <summary>A user account.</summary>
        User
    }
}
