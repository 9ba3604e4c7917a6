using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace palgen.Properties {
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources() {
        }
		
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new ResourceManager("palgen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
		
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
		
        internal static Icon wsaicon {
            get {
                object obj = ResourceManager.GetObject("wsaicon", resourceCulture);
                return ((Icon)(obj));
            }
        }
    }
}
