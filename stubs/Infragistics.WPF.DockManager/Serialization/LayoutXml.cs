// Stand-in for Infragistics WPF, which no registry serves: writes a dock layout as XML (split panes with their docked width or height, tab groups and named content panes with their places) and rebuilds it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace Infragistics.Windows.DockManager.Serialization
{
    internal static class LayoutXml
    {
        public static void Save(XamDockManager manager, Stream stream)
        {
            var host = manager.Content as DocumentContentHost;
            var root = new XElement("xamDockManager",
                new XElement("panes", manager.Panes.Select(WriteSplit).Where(e => e != null)),
                new XElement("documents", host == null ? null : host.Panes.Select(WriteSplit).Where(e => e != null)));
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
                root.WriteTo(writer);
        }

        // Rebuilds the layout. Panes of the current layout are reused by name; the saved panes
        // that are not there are created empty and returned, for the caller to fill. Panes that
        // the saved layout lacks stay, hidden, in a docked split pane of their own. A pane's
        // visibility is restored as its current value, so a binding on it stays. The document
        // area the program declared stays in the document host, emptied and collapsed, before
        // the saved one.
        public static List<ContentPane> Load(XamDockManager manager, Stream stream)
        {
            var saved = XDocument.Load(stream).Root;
            var host = manager.Content as DocumentContentHost;
            var known = new Dictionary<string, ContentPane>();
            foreach (var pane in DockLayout.ContentPanes(manager).ToList())
            {
                if (!string.IsNullOrEmpty(pane.Name) && !known.ContainsKey(pane.Name))
                    known[pane.Name] = pane;
                DockLayout.Detach(pane);
            }
            manager.Panes.Clear();
            if (host != null)
                foreach (var split in host.Panes.ToList())
                {
                    if (DockLayout.IsDeclaredDocumentArea(split))
                        DockLayout.TabGroups(split).ToList().ForEach(DockLayout.UpdateVisibility);
                    else
                        host.Panes.Remove(split);
                }

            var created = new List<ContentPane>();
            foreach (var element in saved.Element("panes")?.Elements("splitPane") ?? Enumerable.Empty<XElement>())
                if (ReadSplit(element, known, created) is SplitPane split)
                    manager.Panes.Add(split);
            if (host != null)
                foreach (var element in saved.Element("documents")?.Elements("splitPane") ?? Enumerable.Empty<XElement>())
                    if (ReadSplit(element, known, created) is SplitPane split)
                        host.Panes.Add(split);

            var rest = known.Values.Where(p => p.Parent == null).ToList();
            if (rest.Count > 0)
            {
                var split = new SplitPane();
                foreach (var pane in rest)
                {
                    pane.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);
                    split.Panes.Add(pane);
                }
                manager.Panes.Add(split);
            }
            return created;
        }

        private static XElement WriteSplit(SplitPane split)
        {
            var element = new XElement("splitPane", new XAttribute("orientation", split.SplitterOrientation));
            if (split.ReadLocalValue(XamDockManager.RootLocationProperty) != DependencyProperty.UnsetValue)
                element.Add(new XAttribute("location", XamDockManager.GetRootLocation(split)));
            var location = XamDockManager.GetFloatingLocation(split);
            if (location.HasValue)
                element.Add(new XAttribute("left", location.Value.X), new XAttribute("top", location.Value.Y));
            var size = XamDockManager.GetFloatingSize(split);
            if (!size.IsEmpty)
                element.Add(new XAttribute("width", size.Width), new XAttribute("height", size.Height));
            if (!double.IsNaN(split.Width))
                element.Add(new XAttribute("dockedWidth", split.Width));
            if (!double.IsNaN(split.Height))
                element.Add(new XAttribute("dockedHeight", split.Height));
            // Only the split's own docked width or height is written, and no relative size for
            // each child. In this stub the panes of a split share its length equally, unlike
            // Infragistics, where each child of a split pane keeps a relative size that a saved
            // layout holds.
            foreach (var pane in split.Panes)
                element.Add(WritePane(pane));
            return element.HasElements ? element : null;
        }

        private static XElement WritePane(FrameworkElement pane)
        {
            if (pane is SplitPane split)
                return WriteSplit(split);
            if (pane is TabGroupPane group)
            {
                var element = new XElement("tabGroup", new XAttribute("selectedIndex", group.SelectedIndex),
                    group.Items.OfType<FrameworkElement>().Select(WritePane));
                return element.HasElements ? element : null;
            }
            if (pane is ContentPane content && content.SaveInLayout && !string.IsNullOrEmpty(content.Name))
                return new XElement("contentPane", new XAttribute("name", content.Name),
                    new XAttribute("visible", content.Visibility == Visibility.Visible));
            return null;
        }

        private static SplitPane ReadSplit(XElement element, Dictionary<string, ContentPane> known, List<ContentPane> created)
        {
            var split = new SplitPane { SplitterOrientation = Enum.Parse<Orientation>((string)element.Attribute("orientation") ?? "Vertical") };
            if (element.Attribute("location") is XAttribute location)
                XamDockManager.SetRootLocation(split, Enum.Parse<PaneLocation>(location.Value));
            if (element.Attribute("left") != null)
                XamDockManager.SetFloatingLocation(split, new Point((double)element.Attribute("left"), (double)element.Attribute("top")));
            if (element.Attribute("width") != null)
                XamDockManager.SetFloatingSize(split, new Size((double)element.Attribute("width"), (double)element.Attribute("height")));
            if (element.Attribute("dockedWidth") != null)
                split.Width = (double)element.Attribute("dockedWidth");
            if (element.Attribute("dockedHeight") != null)
                split.Height = (double)element.Attribute("dockedHeight");
            foreach (var child in element.Elements())
                if (ReadPane(child, known, created) is FrameworkElement pane)
                    split.Panes.Add(pane);
            return split.Panes.Count > 0 ? split : null;
        }

        private static FrameworkElement ReadPane(XElement element, Dictionary<string, ContentPane> known, List<ContentPane> created)
        {
            switch (element.Name.LocalName)
            {
                case "splitPane":
                    return ReadSplit(element, known, created);
                case "tabGroup":
                    var group = new TabGroupPane();
                    foreach (var child in element.Elements())
                        if (ReadPane(child, known, created) is FrameworkElement pane)
                            group.Items.Add(pane);
                    if (group.Items.Count == 0)
                        return null;
                    group.SelectedIndex = Math.Min((int)element.Attribute("selectedIndex"), group.Items.Count - 1);
                    return group;
                case "contentPane":
                    var name = (string)element.Attribute("name");
                    if (!known.Remove(name, out var content))
                    {
                        content = new ContentPane { Name = name };
                        created.Add(content);
                    }
                    content.SetCurrentValue(UIElement.VisibilityProperty, (bool)element.Attribute("visible") ? Visibility.Visible : Visibility.Collapsed);
                    return content;
            }
            return null;
        }
    }
}
