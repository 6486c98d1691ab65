using Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Marks an object that carries a dependency injection container, so that controls can find the
    /// container through their DataContext.
    /// </summary>
    public interface IUsesUnityContainer
    {
        /// <summary>
        /// Gets the container of this object.
        /// </summary>
        IUnityContainer Container { get; }
    }
}
