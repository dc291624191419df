/*
 * Fills a shared TypeDescriptionContext with the bullet graph's core descriptions by passing it in
 * turn to three registrations: the bullet graph metadata, linear graph ranges and number format
 * specifiers.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.ComponentModel;
using Infragistics.Controls;

// Module: BulletGraphCore

namespace Infragistics.Controls.Description {
    [System.Runtime.CompilerServices.DontObfuscate()]
    public class BulletGraphCoreDescriptionModule {
        public static void Register(TypeDescriptionContext context) {
            // All three calls receive the same context, so their descriptions collect in one place
            // for the caller.
            BulletGraphDescriptionMetadata.Register(context);
            LinearGraphRangeDescriptionModule.Register(context);
            NumberFormatSpecifierDescriptionModule.Register(context);
        }
    }
}
