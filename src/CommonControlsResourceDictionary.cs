/*
 * Supplies the library's base XAML resources to each UI thread. On runtime version 4 or later, the
 * first dictionary built on a dispatcher loads the XAML by pack URI and stores itself in a static
 * map keyed by that dispatcher, so later dictionaries on the same dispatcher merge that stored
 * instance instead of loading the XAML again. On older runtimes every instance loads the XAML
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Obrotro.Console.Common;
using System.Globalization;
using System.Threading;

namespace Obrotro.Console.CommonControls
{
    public sealed class CommonControlsResourceDictionary : ResourceDictionary
    {
        private static readonly IDictionary<Dispatcher, ResourceDictionary> ResourceDictionaries = new Dictionary<Dispatcher, ResourceDictionary>();

        public CommonControlsResourceDictionary()
        {
            // FromThread returns null instead of creating a dispatcher, so building this on a
            // thread without one fails here, before any resources are loaded or cached.
            var currentDispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            if (currentDispatcher == null)
            {
                throw new InvalidOperationException("CommonControlsResourceDictionary can only be created on a thread with an associated dispatcher");
            }

            var pathString = string.Format(CultureInfo.InvariantCulture, "pack://application:,,,{0};Component/ResourceDictionary/BaseResourceDictionary.xaml", PackUriHelpers.GetPackUriDllReference(GetType()));
            if (IsClr4OrLater())
            {
                ResourceDictionary cachedResourceDictionary;
                bool isCached;
                // Each UI thread constructs its own dictionaries, so the shared cache is locked.
                lock (ResourceDictionaries)
                {
                    isCached = ResourceDictionaries.TryGetValue(currentDispatcher, out cachedResourceDictionary);
                }
                if (isCached)
                {
                    // Merging shares the cached resources, and the early return leaves Source
                    // unset on this instance.
                    MergedDictionaries.Add(cachedResourceDictionary);
                    return;
                }

                Source = new Uri(pathString);
                lock (ResourceDictionaries)
                {
                    // This instance, now loaded through Source, becomes the cached copy for its
                    // dispatcher.
                    ResourceDictionaries.Add(currentDispatcher, this);
                }
            }
            else
            {
                Source = new Uri(pathString);
            }
        }

        static private bool IsClr4OrLater()
        {
            return Environment.Version.Major >= 4;
        }
    }
}
