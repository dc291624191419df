/*
 * Keeps the chart shapes that an algo plugin draws and decides which chart window each shape
 * appears in. UpdateDrawableObjects takes pending updates from the proxy set by UpdateProxy and
 * turns them into shapes. It keeps each shape both by object name and in a set sorted by
 * ShapeComparer. UpdateWindowId picks a shape's window in this order: the mapping callback, then
 * the window-id mapping table, then a fallback. A shape with no mapping and a non-zero default is
 * parked and gets a new indicator window through AddIndicatorWindowEvent on the WPF dispatcher.
 * The public mapping methods edit the table and then call UpdateWindowIds, which applies the table
 * to every shape again on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using SysApplication = System.Windows.Application;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class AlgoIndicatorDrawables : IDisposable
    {
        /// <summary>
        /// Keyed by a shape's DefaultWindowId. Each value holds the chart window those shapes go to
        /// and whether any shape has used that entry. Every access in this class holds a lock on
        /// this dictionary.
        /// </summary>
        private readonly Dictionary<int, DrawablesWindowIdMapping> _drawablesWindowIdMappings = new Dictionary<int, DrawablesWindowIdMapping>();
        /// <summary>
        /// Asked first for each shape's window. A non-null result overrides the table. Dispose sets
        /// it to null, so later lookups go only to the table.
        /// </summary>
        private GetMappedOutputWindowIdCallBackHandler _getMappedOutputWindowIdCallBack;
        /// <summary>
        /// Current shapes keyed by plugin object name. It always holds the same shapes as
        /// _sortedShapes.
        /// </summary>
        private readonly Dictionary<string, ShapeBase> _shapes = new Dictionary<string, ShapeBase>();
        /// <summary>
        /// An old shape must be removed here before its replacement is added. The set finds entries
        /// through the comparer, not through the dictionary key.
        /// </summary>
        private readonly SortedSet<ShapeBase> _sortedShapes = new SortedSet<ShapeBase>(ShapeComparer.Instance);
        /// <summary>
        /// Gives each newly seen object name the next generation number. Clear does not reset it,
        /// so numbers keep rising for the life of the instance.
        /// </summary>
        private ulong _shapeGeneration;

        /// <summary>
        /// Source of pending updates. While it is null, UpdateDrawableObjects returns without doing
        /// anything.
        /// </summary>
        private AlgoDrawableCollectionProxy _drawableCollectionProxy;

        public AlgoIndicatorDrawables(GetMappedOutputWindowIdCallBackHandler getMappedOutputWindowIdCallBack)
        {
            _getMappedOutputWindowIdCallBack = getMappedOutputWindowIdCallBack;
        }

        /// <summary>
        /// Exposes the live sorted set without copying it, so readers see later changes.
        /// </summary>
        public IReadOnlyCollection<ShapeBase> Shapes => _sortedShapes;

        public event ObjectsUpdatedEventHandler DrawableObjectsUpdated;
        public event AddIndicatorWindowEventHandler AddIndicatorWindowEvent;

        /// <summary>
        /// Only drops the callback. Shapes, mappings and event subscribers are kept.
        /// </summary>
        public void Dispose()
        {
            _getMappedOutputWindowIdCallBack = null;
        }

        public void UpdateProxy(AlgoDrawableCollectionProxy drawableCollectionProxy)
        {
            _drawableCollectionProxy = drawableCollectionProxy;
        }

        /// <summary>
        /// Drops all shapes. A mapping whose target is RemovedWindowId is discarded. Other mappings
        /// are kept with HasShapes reset, so window assignments survive for shapes added later.
        /// </summary>
        public void Clear()
        {
            _shapes.Clear();
            _sortedShapes.Clear();
            lock (_drawablesWindowIdMappings)
            {
                foreach (int windowId in _drawablesWindowIdMappings.Keys.ToArray())
                {
                    var wndMapping = _drawablesWindowIdMappings[windowId];
                    if (wndMapping.TargetWindowId == WindowIdConstants.RemovedWindowId)
                        _drawablesWindowIdMappings.Remove(windowId);
                    else
                        wndMapping.HasShapes = false;
                }
            }
        }

        /// <summary>
        /// Applies a batch of add, modify, remove and clear updates in the order they are returned.
        /// It raises DrawableObjectsUpdated at most once per batch, then asks for any missing
        /// windows. Exceptions are logged and not rethrown, so a bad update stops the rest of that
        /// batch.
        /// </summary>
        public void UpdateDrawableObjects(BarPeriod barPeriod, StockChartDataModel stockChartDataModel)
        {
            try
            {
                // Reads the field once, so a concurrent UpdateProxy does not swap the proxy in the
                // middle of a batch.
                var drawables = _drawableCollectionProxy;
                if (drawables == null)
                    return;

                string pluginId = drawables.PluginId;

                var updates = drawables.TakePendingUpdates();
                if (updates.Count > 0)
                {
                    bool anythingChanged = false;
                    HashSet<int> newWindows = null;
                    foreach (var update in updates)
                    {
                        string key = update.ObjName;
                        var action = update.Action;

                        switch (action)
                        {
                            case CollectionUpdate.Types.Action.Added:
                            case CollectionUpdate.Types.Action.Modified:
                                // Added or modified entries with no object name are skipped and do
                                // not count as a change.
                                if (key != null)
                                {
                                    var shape = update.ObjInfo.ToChartShape(barPeriod, stockChartDataModel);
                                    if (shape != null)
                                    {
                                        // Resolves the window before the shape is stored. This
                                        // also marks the matching mapping as used.
                                        UpdateWindowId(shape, out bool needToAddWindow);
                                        if (_shapes.TryGetValue(key, out var oldObj))
                                        {
                                            // A modified object keeps its old generation, so it
                                            // holds its place against its neighbours. For example,
                                            // if "line1" got generation 4 when it was added, every
                                            // later modification stays at 4.
                                            shape.Generation = oldObj.Generation;
                                            _sortedShapes.Remove(oldObj);
                                        }
                                        else
                                            shape.Generation = _shapeGeneration++;

                                        _shapes[key] = shape;
                                        _sortedShapes.Add(shape);

                                        if (needToAddWindow)
                                        {
                                            newWindows ??= new HashSet<int>();
                                            // Default window ids are collected in a set, so
                                            // several shapes with the same unmapped default cause
                                            // a single window request.
                                            newWindows.Add(shape.DefaultWindowId);
                                        }
                                    }
                                    else
                                    {
                                        // If a modified object can no longer be turned into a
                                        // shape, its old shape is removed. The batch still counts
                                        // as changed even when the name was unknown.
                                        if (_shapes.TryGetValue(key, out var oldObj))
                                        {
                                            _shapes.Remove(key);
                                            _sortedShapes.Remove(oldObj);
                                        }
                                    }
                                    anythingChanged = true;
                                }
                                break;
                            case CollectionUpdate.Types.Action.Removed:
                                // Removing an unknown name is a no-op and does not count as a
                                // change.
                                if (key != null && _shapes.TryGetValue(key, out var removedObj))
                                {
                                    _shapes.Remove(key);
                                    _sortedShapes.Remove(removedObj);
                                    anythingChanged = true;
                                }
                                break;
                            case CollectionUpdate.Types.Action.Cleared:
                                // Clearing shapes leaves the window mappings alone.
                                _shapes.Clear();
                                _sortedShapes.Clear();
                                anythingChanged = true;
                                break;
                        }
                    }

                    if (anythingChanged)
                        DrawableObjectsUpdated?.Invoke();

                    // Window creation is queued after the update event, so the first redraw can
                    // show new shapes still parked in RemovedWindowId.
                    if (newWindows != null)
                        AddNewIndicatorWindows(newWindows);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to update drawable objects: {ex}");
            }
        }

        /// <summary>
        /// Returns a deep copy built with Copy, so the caller's edits do not reach this table. On
        /// failure it returns an empty dictionary.
        /// </summary>
        public Dictionary<int, DrawablesWindowIdMapping> CloneDrawablesWindowIdMappings()
        {
            try
            {
                lock (_drawablesWindowIdMappings)
                {
                    return _drawablesWindowIdMappings.ToDictionary(pair => pair.Key, pair => pair.Value.Copy());
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to get window id mappings: {ex}");
                return new Dictionary<int, DrawablesWindowIdMapping>();
            }
        }

        /// <summary>
        /// Replaces the table with the given mappings. A null or empty argument clears the table.
        /// Otherwise, keys that are not in the argument are removed. Existing entries take the new
        /// target and keep their HasShapes flag, and new keys are added as copies.
        /// </summary>
        public void UpdateDrawablesWindowIdMappings(Dictionary<int, DrawablesWindowIdMapping> mappings)
        {
            try
            {
                lock (_drawablesWindowIdMappings)
                {
                    if (mappings != null && mappings.Count > 0)
                    {
                        foreach (int windowId in _drawablesWindowIdMappings.Keys.ToArray())
                            if (!mappings.ContainsKey(windowId))
                                _drawablesWindowIdMappings.Remove(windowId);

                        foreach (var pair in mappings)
                        {
                            if (_drawablesWindowIdMappings.TryGetValue(pair.Key, out var targetWindowIdHolder))
                            {
                                if (targetWindowIdHolder.TargetWindowId != pair.Value.TargetWindowId)
                                    targetWindowIdHolder.TargetWindowId = pair.Value.TargetWindowId;
                            }
                            else
                                _drawablesWindowIdMappings[pair.Key] = pair.Value.Copy();
                        }
                    }
                    else
                    {
                        var count = _drawablesWindowIdMappings.Count;
                        _drawablesWindowIdMappings.Clear();
                    }
                }
                // Runs outside the lock, because UpdateWindowId takes the lock again for each
                // shape.
                UpdateWindowIds();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to update window id mappings: {ex}");
            }
        }

        /// <summary>
        /// Counts only entries that some shape has used, not every key in the table.
        /// </summary>
        public int GetMappingsCount()
        {
            try
            {
                lock (_drawablesWindowIdMappings)
                {
                    return _drawablesWindowIdMappings.Values.Count(m => m.HasShapes);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to get window id mappings count: {ex}");
                return 0;
            }
        }

        public bool HasMappingToWindowId(int windowId)
        {
            try
            {
                lock (_drawablesWindowIdMappings)
                {
                    foreach (var mapping in _drawablesWindowIdMappings.Values)
                        if (mapping.HasShapes && mapping.TargetWindowId == windowId)
                            return true;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to check if drawable objects have WindowId = {windowId}: {ex}");
            }
            return false;
        }

        /// <summary>
        /// True only if at least one used mapping exists and every used mapping targets windowId.
        /// For example, {1→2 used, 3→2 used, 4→5 unused} with windowId 2 gives true, and an empty
        /// table gives false.
        /// </summary>
        public bool HasMappingsToSingleWindowId(int windowId)
        {
            try
            {
                lock (_drawablesWindowIdMappings)
                {
                    if (_drawablesWindowIdMappings.Values.Count(m => m.HasShapes) == 0)
                        return false;

                    foreach (var mapping in _drawablesWindowIdMappings.Values)
                        if (mapping.HasShapes && mapping.TargetWindowId != windowId)
                            return false;

                    return true;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to check if drawable objects have mappings to single WindowId = {windowId}: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Points every mapping that targets wndId1 at wndId2, whether or not it has shapes. Shapes
        /// are updated only if some mapping changed.
        /// </summary>
        public void ReplaceIndicatorWindowsId(int wndId1, int wndId2)
        {
            try
            {
                bool anythingChanged = false;
                lock (_drawablesWindowIdMappings)
                {
                    foreach (var mapping in _drawablesWindowIdMappings.Values)
                    {
                        if (mapping.TargetWindowId == wndId1)
                        {
                            mapping.TargetWindowId = wndId2;
                            anythingChanged = true;
                        }
                    }
                }
                if (anythingChanged)
                    UpdateWindowIds();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to replace WindowId for drawable objects: {ex}");
            }
        }

        /// <summary>
        /// Moves every target above windowId down by one, for example after a window is removed.
        /// For example, with windowId 2, targets 3 and 4 become 2 and 3, while 1 and 2 stay the
        /// same.
        /// </summary>
        public void DecreaseWindowIdIfHigher(int windowId)
        {
            try
            {
                bool anythingChanged = false;
                lock (_drawablesWindowIdMappings)
                {
                    foreach (var mapping in _drawablesWindowIdMappings.Values)
                    {
                        if (mapping.TargetWindowId > windowId)
                        {
                            mapping.TargetWindowId--;
                            anythingChanged = true;
                        }
                    }
                }
                if (anythingChanged)
                    UpdateWindowIds();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to decrease WindowId for drawable objects: {ex}");
            }
        }

        /// <summary>
        /// Applies the current mappings to every shape on the dispatcher thread. Called from
        /// another thread, it posts itself with BeginInvoke and returns at once, so the work
        /// happens later. With no current Application or dispatcher, it does nothing.
        /// </summary>
        public void UpdateWindowIds()
        {
            try
            {
                Dispatcher dispatcher = SysApplication.Current?.Dispatcher;
                if (dispatcher == null)
                    return;

                if (!dispatcher.CheckAccess())
                {
                    dispatcher.BeginInvoke(new Action(UpdateWindowIds));
                    return;
                }

                bool anythingChanged = false;
                HashSet<int> newWindows = null;
                foreach (var shape in _shapes.Values)
                {
                    if (UpdateWindowId(shape, out bool needToAddWindow))
                        anythingChanged = true;
                    if (needToAddWindow)
                    {
                        newWindows ??= new HashSet<int>();
                        newWindows.Add(shape.DefaultWindowId);
                    }
                }

                if (anythingChanged)
                    DrawableObjectsUpdated?.Invoke();
                if (newWindows != null)
                    AddNewIndicatorWindows(newWindows);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Chart, $"Failed to update window Id mappings for drawable objects: {ex}");
            }
        }

        /// <summary>
        /// Returns true when the shape's WindowId changed. needToAddWindow is set only when the
        /// shape has no mapping and a non-zero default.
        /// </summary>
        private bool UpdateWindowId(ShapeBase shape, out bool needToAddWindow)
        {
            needToAddWindow = false;
            if (shape == null)
                return false;

            // After Dispose the callback is null, so this yields null and the table is used
            // instead.
            int? mappedWindowId = _getMappedOutputWindowIdCallBack?.Invoke(shape.DefaultWindowId);
            if (mappedWindowId.HasValue)
            {
                if (shape.WindowId != mappedWindowId.Value)
                {
                    shape.WindowId = mappedWindowId.Value;
                    return true;
                }
                return false;
            }
            else
            {
                lock (_drawablesWindowIdMappings)
                {
                    if (_drawablesWindowIdMappings.TryGetValue(shape.DefaultWindowId, out var wndMapping))
                    {
                        // Marks the mapping as used even when the shape is already in the right
                        // window. This flag drives GetMappingsCount and the HasMapping checks.
                        wndMapping.HasShapes = true;
                        if (shape.WindowId != wndMapping.TargetWindowId)
                        {
                            shape.WindowId = wndMapping.TargetWindowId;
                            return true;
                        }
                        return false;
                    }
                }

                // A default of 0 with no mapping falls back to window 0 directly, and no new
                // window is requested.
                if (shape.DefaultWindowId == 0)
                {
                    if (shape.WindowId != 0)
                    {
                        shape.WindowId = 0;
                        return true;
                    }
                    return false;
                }
                else
                {
                    // A non-zero default with no mapping parks the shape in RemovedWindowId until
                    // AddNewIndicatorWindows gives it a window.
                    needToAddWindow = true;
                    if (shape.WindowId != WindowIdConstants.RemovedWindowId)
                    {
                        shape.WindowId = WindowIdConstants.RemovedWindowId;
                        return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts the work to the dispatcher and handles requested ids in ascending order. An id
        /// that still has no mapping raises AddIndicatorWindowEvent with the current mappings. If
        /// the handler sets WindowId, the mapping is recorded as used and matching shapes move to
        /// that window. If WindowId stays null, nothing is recorded, so a later update asks again.
        /// </summary>
        private void AddNewIndicatorWindows(IEnumerable<int> newWindows)
        {
            SysApplication.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                foreach (int newWindowId in newWindows.OrderBy(id => id))
                {
                    try
                    {
                        AddIndicatorWindowEventArgs args = null;
                        lock (_drawablesWindowIdMappings)
                        {
                            // Skips ids that gained a mapping after the request was queued, such
                            // as the same id requested by two batches.
                            if (!_drawablesWindowIdMappings.ContainsKey(newWindowId))
                            {
                                args = new AddIndicatorWindowEventArgs(newWindowId);
                                // Gives the handler the current default-to-target pairs so it can
                                // see which windows are already taken.
                                _drawablesWindowIdMappings.ForEach(m => args.TryAddMapping(m.Key, m.Value.TargetWindowId));
                            }
                        }

                        if (args != null)
                        {
                            // Raised outside the lock, so a handler can call back into this class
                            // without holding the table.
                            AddIndicatorWindowEvent?.Invoke(args);
                            if (args.WindowId != null)
                            {
                                bool anythingChanged = false;
                                lock (_drawablesWindowIdMappings)
                                {
                                    // Overwrites any entry that a handler call added for this
                                    // default id in the meantime.
                                    _drawablesWindowIdMappings[args.DefaultWindowId] = new DrawablesWindowIdMapping(args.WindowId.Value, true);
                                    foreach (var shape in _shapes.Values)
                                    {
                                        if (shape.DefaultWindowId == args.DefaultWindowId)
                                        {
                                            shape.WindowId = args.WindowId.Value;
                                            anythingChanged = true;
                                        }
                                    }
                                }
                                if (anythingChanged)
                                    DrawableObjectsUpdated?.Invoke();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Each window is logged on its own, so one failure does not stop the
                        // remaining ids.
                        LoggerClass.Instance.Error(LogSource.Chart, $"Failed to add indicator window for DefaultWindowId = {newWindowId}: {ex}");
                    }
                }
            }));
        }
    }
}
