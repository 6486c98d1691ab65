using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Obrotro.Console.CommonControls.DialogHost;
using Obrotro.Console.CommonControls.MessageDialog;
using Obrotro.Console.CommonControls.RemoteIdentity;
using Obrotro.Console.CommonControls.Services;
using Unity;
using Obrotro.Console.Common;


namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// For initializing the CommonControls library.
    /// </summary>
    public class CommonControlsInitialization
    {
        private const int SoftwareRenderingFramesPerSecond = 10;

        /// <summary>
        /// Set to true only as the last step of a successful InitializeInternal, so a failed setup
        /// still reads as uninitialized.
        /// </summary>
        private bool IsInitialized { get; set; }

        /// <summary>
        /// Performs initial setup of the CommonControls library.  This should be the first function the user of the library calls.
        /// </summary>
        /// <param name="container">Unity DI container that the library should use to store system-wide singleton instances of classes.</param>
        /// <param name="dispatcher">The UI application's dispatcher object.</param>
        /// <remarks>The CommonControls class library relies on the common logging mechanism.  Dependency Injection (DI).</remarks>
        public static void Initialize(IUnityContainer container, Dispatcher dispatcher, string messageBoxTitle)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            if (messageBoxTitle == null)
            {
                throw new ArgumentNullException(nameof(messageBoxTitle));
            }

            var singletonDialogHostStack = new DialogHostStack();
            // Pushing null as the first window gives the stack a base entry with no owner window,
            // so the earliest dialogs have something below them.
            singletonDialogHostStack.PushWindow(null);
            // The one stack object serves as both the dialog host and the dialog host stack.
            InitializeInternal(container, dispatcher, messageBoxTitle, singletonDialogHostStack, singletonDialogHostStack);
        }

        /// <summary>
        /// Performs initial setup of the CommonControls library.  This should be the first function the user of the library calls.
        /// </summary>
        /// <param name="container">Unity DI container that the library should use to store system-wide singleton instances of classes.</param>
        /// <param name="dispatcher">The UI application's dispatcher object.</param>
        /// <param name="messageBoxTitle">The string that should appear in a message box's title, if not otherwise specified.</param>
        /// <param name="dialogHostProxy">The object that controls the stack of dialogs in the user interface.</param>
        /// <param name="dialogHostStackProxy">The object that will lose focus when a dialog box pops up.</param>
        /// <remarks>The CommonControls class library relies on the common logging mechanism.  Dependency Injection (DI).</remarks>
        public static void Initialize(IUnityContainer container, Dispatcher dispatcher, string messageBoxTitle, DialogHostProxy dialogHostProxy, DialogHostStackProxy dialogHostStackProxy)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            if (messageBoxTitle == null)
            {
                throw new ArgumentNullException(nameof(messageBoxTitle));
            }

            if (dialogHostProxy == null)
            {
                throw new ArgumentNullException(nameof(dialogHostProxy));
            }

            if (dialogHostStackProxy == null)
            {
                throw new ArgumentNullException(nameof(dialogHostStackProxy));
            }

            InitializeInternal(container, dispatcher, messageBoxTitle, dialogHostProxy, dialogHostStackProxy);
        }

        /// <summary>
        /// Verify that the library has been initialized previously using the Initialize method.
        /// </summary>
        /// <param name="container">Unity DI container that the library should use to store system-wide singleton instances of classes.</param>
        [SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies", Justification = "This class is only loaded when you verify that the library has been initialized")]
        public static void VerifyInitialized(IUnityContainer container)
        {
            // Unity builds a new, uninitialized instance here if none was registered, so this
            // throws rather than failing inside Resolve.
            var init = container.Resolve<CommonControlsInitialization>();
            if (!init.IsInitialized)
            {
                throw new InvalidOperationException("The Obrotro.Console.CommonControls library has not been initialized");
            }
        }

        private static void InitializeInternal(IUnityContainer container, Dispatcher dispatcher, string messageBoxTitle, IDialogHost dialogHost, IDialogHostStack dialogHostStack)
        {
            // The Common library must be set up first, because the logger resolved below is
            // registered there.
            CommonInitialization.VerifyInitialized(container);

            // Make sure the library has not already been initialized
            var init = container.Resolve<CommonControlsInitialization>();
            // A second call throws here instead of re-registering services and overriding the
            // frame rate metadata again.
            if (init.IsInitialized)
            {
                throw new InvalidOperationException("The Obrotro.Console.CommonControls library has already been initialized");
            }

            // Resolve logger after we know it's been defined
            var logger = container.Resolve<ICommonLog>();

            logger.TraceMsg("Initializing CommonControls library...");

            var dt = OperationTimer.TimeBlock(() =>
            {
                try
                {
                    // AutoDataTemplateResourceDictionary must be called before any users of RelayCommand
                    // get constructed.
                    AutoDataTemplateResourceDictionary.LoadAutoDataTemplates(Assembly.GetExecutingAssembly());

                    // Register these first because other classes will need to resolve them
                    container.RegisterInstance(dialogHost);
                    // Registered before MessageDialogService is resolved, since that service and
                    // the ones after it resolve these from the container.
                    container.RegisterInstance(dialogHostStack);

                    // Create objects required for common controls
                    var messageDialogService = container.Resolve<MessageDialogService>();

                    // The default title of all message boxes will be the application's name.
                    messageDialogService.DefaultDialogTitle = messageBoxTitle;

                    container.RegisterInstance<IMessageDialog>(messageDialogService);
                    // The dispatcher and the services below are registered as single instances, so
                    // every later Resolve returns these same objects.
                    container.RegisterInstance(dispatcher);
                    container.RegisterInstance<ITextFileService>(new TextFileService(container));
                    container.RegisterInstance<IActiveDirectoryUIService>(new RemoteIdentityUIService(container));
                    container.RegisterInstance<ICredentialsUIService>(new CredentialsUIService(container));
                    container.RegisterInstance<IWebBrowserService>(new WebBrowserService(container));
                    // Gives code that posts through SynchronizationContext a way back onto the UI
                    // dispatcher's thread.
                    container.RegisterInstance<SynchronizationContext>(new DispatcherSynchronizationContext(dispatcher));

                    // Set FPS to target animations at 10 fps when software rendering is used
                    if (RenderCapability.Tier >> 16 < 2)
                    {
                        // The rendering tier sits in the high word of RenderCapability.Tier, so
                        // shifting by 16 gives 0, 1 or 2; any value below 2 counts here as
                        // software rendering.
                        var desiredFrameRateMetadata = Timeline.DesiredFrameRateProperty.GetMetadata(typeof(Timeline));

                        // OverrideMetadata throws if Timeline already has metadata overridden for
                        // its own type, so it only runs when the default is not already 10.
                        if ((desiredFrameRateMetadata == null) || (desiredFrameRateMetadata.DefaultValue == null) || ((int)desiredFrameRateMetadata.DefaultValue != SoftwareRenderingFramesPerSecond))
                        {
                            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = SoftwareRenderingFramesPerSecond });
                        }
                    }

                    // Mark the library as successfully initialized
                    container.RegisterInstance(init);
                    // The instance is registered before the flag is set, so VerifyInitialized
                    // resolves this same object and sees true.
                    init.IsInitialized = true;
                }
                catch (Exception e)
                {
                    logger.TraceErr("Failure initializing CommonControls library: {0}", e);
                    // The error is logged and then rethrown unchanged, leaving IsInitialized
                    // false.
                    throw;
                }
            });

            // dt is the time the whole registration block took, printed in milliseconds with one
            // decimal place.
            logger.TraceMsg("CommonControls library initialized ({0:0.0}ms)", dt.TotalMilliseconds);
        }
    }
}
