namespace Obrotro.Console.Common.Properties {
    using System;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class CommonResources {
        private static global::System.Resources.ResourceManager _resourceManager;
        private static global::System.Globalization.CultureInfo _culture;

        static CommonResources() {
            _resourceManager = new global::System.Resources.ResourceManager("Obrotro.Console.Common.Properties.CommonResources", typeof(CommonResources).Assembly);
        }

        private CommonResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                return _resourceManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _culture;
            }
            set {
                _culture = value;
            }
        }

        public static string ColumnManager_DefaultColumnGroup {
            get {
                return _resourceManager.GetString("ColumnManager_DefaultColumnGroup", _culture);
            }
        }

        public static string GenericProgressOperation_GenericProgressOperation_PleaseWait {
            get {
                return _resourceManager.GetString("GenericProgressOperation_GenericProgressOperation_PleaseWait", _culture);
            }
        }

        public static string Wizard_FinishButtonDefaultText {
            get {
                return _resourceManager.GetString("Wizard_FinishButtonDefaultText", _culture);
            }
        }
    }
}
