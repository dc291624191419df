/*
 * Registers everything the bullet graph needs by chaining the core module's registration with the
 * interactivity module's, both writing into the one context passed in.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.ComponentModel;
using Infragistics.Controls;

// Module: BulletGraph

namespace Infragistics.Controls.Description {
    [System.Runtime.CompilerServices.DontObfuscate()]
    public class BulletGraphDescriptionModule {
        public static void Register(TypeDescriptionContext context) {
            // The core module in turn registers the metadata, range and number format
            // descriptions.
            BulletGraphCoreDescriptionModule.Register(context);
            DVInteractivityDescriptionModule.Register(context);
        }
    }
}
