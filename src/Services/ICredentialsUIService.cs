namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The credentials prompt service that the library registers for the host program. The
    /// library itself asks nothing of it.
    /// </summary>
    public interface ICredentialsUIService
    {
    }
}
