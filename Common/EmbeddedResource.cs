using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// The data of one embedded resource, as handed out by <see cref="EmbeddedResourcesCache"/>.
    /// </summary>
    public sealed class EmbeddedResource
    {
        private readonly byte[] _data;

        internal EmbeddedResource(byte[] data)
        {
            _data = data;
        }

        /// <summary>
        /// The bytes of the resource, or null when the assembly holds no such resource.
        /// </summary>
        public IEnumerable<byte> GetResourceData()
        {
            return _data;
        }
    }
}
