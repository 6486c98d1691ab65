using System;
using System.Collections.Concurrent;
using System.IO;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Reads embedded resources named after enum values, once each. The value <c>IconImageId.User</c>
    /// names the resource <c>Obrotro.Console.Common.Resources.IconImageId.User.ico</c> in the enum's
    /// assembly (the file Resources/IconImageId/User.ico).
    /// </summary>
    public static class EmbeddedResourcesCache
    {
        private static readonly ConcurrentDictionary<Enum, EmbeddedResource> _cache = new ConcurrentDictionary<Enum, EmbeddedResource>();

        /// <summary>
        /// The embedded resource for <paramref name="id"/>.
        /// </summary>
        public static EmbeddedResource GetEmbeddedResource(Enum id)
        {
            return _cache.GetOrAdd(id, Load);
        }

        private static EmbeddedResource Load(Enum id)
        {
            var type = id.GetType();
            var name = string.Format("{0}.Resources.{1}.{2}.ico", type.Namespace, type.Name, id);
            using (var stream = type.Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    return new EmbeddedResource(null);
                }

                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return new EmbeddedResource(memory.ToArray());
                }
            }
        }
    }
}
