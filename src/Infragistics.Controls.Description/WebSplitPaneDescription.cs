/*
 * Describes a split pane in a dock manager layout: its identity, pane type, orientation, child
 * panes, size and floating placement. It extends the dock manager pane description and overrides
 * Type. Every setter stores the value and reports the property's own name to MarkDirty, matching
 * the keys written by WebSplitPaneDescriptionMetadata. A field never assigned through its setter
 * keeps its default value and is never reported.
 */
using System;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description {
    [DontObfuscate()]
    [DontHide()]
    public class WebSplitPaneDescription : WebDockManagerPaneDescription {
        [DontObfuscate()]
        private static bool __marshalByValue = true;
        [DontObfuscate()]
        private static string __marshalByValueAlias = @"SplitPane";
        private string _id;
        /// <summary>
        /// A free string. The metadata lists SplitPane, ContentPane, TabGroupPane and DocumentHost
        /// for it, but nothing here enforces that list.
        /// </summary>
        private string _paneType;
        /// <summary>
        /// A free string; Horizontal and Vertical are the names listed in the metadata.
        /// </summary>
        private string _orientation;
        /// <summary>
        /// Typed as the base pane description, so the array can hold any pane description derived
        /// from it, including further split panes.
        /// </summary>
        private WebDockManagerPaneDescription[] _panes;
        private double _size;
        private WebDockManagerPointDescription _floatingLocation;
        /// <summary>
        /// The floating width and height are independent doubles with no link to FloatingLocation
        /// in this class.
        /// </summary>
        private double _floatingWidth;
        private double _floatingHeight;
        private bool _floatingResizable;
        private bool _allowEmpty;
		
        public override string Type { 
            get {
                return "WebSplitPane";
            }
        }

        [ClientName("id")]
        public string Id {
            get {
                return this._id;
            }
            set {
                this._id = value;
                MarkDirty("Id");
            }
        }

        [ClientName("paneType")]
        public string PaneType {
            get {
                return this._paneType;
            }
            set {
                this._paneType = value;
                MarkDirty("PaneType");
            }
        }

        [ClientName("orientation")]
        public string Orientation {
            get {
                return this._orientation;
            }
            set {
                this._orientation = value;
                MarkDirty("Orientation");
            }
        }

        [ClientName("panes")]
        public WebDockManagerPaneDescription[] Panes {
            get {
                return this._panes;
            }
            set {
                // Stores the reference the caller passed, so later changes to that array's items
                // are visible through Panes.
                this._panes = value;
                MarkDirty("Panes");
            }
        }

        [ClientName("size")]
        public double Size {
            get {
                return this._size;
            }
            set {
                this._size = value;
                MarkDirty("Size");
            }
        }

        [ClientName("floatingLocation")]
        public WebDockManagerPointDescription FloatingLocation {
            get {
                return this._floatingLocation;
            }
            set {
                this._floatingLocation = value;
                MarkDirty("FloatingLocation");
            }
        }

        [ClientName("floatingWidth")]
        public double FloatingWidth {
            get {
                return this._floatingWidth;
            }
            set {
                this._floatingWidth = value;
                MarkDirty("FloatingWidth");
            }
        }

        [ClientName("floatingHeight")]
        public double FloatingHeight {
            get {
                return this._floatingHeight;
            }
            set {
                this._floatingHeight = value;
                MarkDirty("FloatingHeight");
            }
        }

        [ClientName("floatingResizable")]
        public bool FloatingResizable {
            get {
                return this._floatingResizable;
            }
            set {
                this._floatingResizable = value;
                MarkDirty("FloatingResizable");
            }
        }

        [ClientName("allowEmpty")]
        public bool AllowEmpty {
            get {
                return this._allowEmpty;
            }
            set {
                this._allowEmpty = value;
                MarkDirty("AllowEmpty");
            }
        }
    }

}
