/*
 * Holds a chart's drawn shapes in a list guarded by one lock object, plus a stack of deleted
 * batches used for undo. Each removal pushes one list onto the stack, and UndoDeleted pops the
 * latest batch and appends its shapes back to the list. Window-based bulk edits go to
 * WindowIdStaff with the same lock. Update and UpdateChannelsInAdditionalWindows call Recalculate
 * when the data model changes. TempShape is a shape still being drawn; it is kept outside the list
 * and painted by DrawTempShape.
 */
using Nevron.Chart.WinForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Contains all shapes
    /// </summary>
    public class ShapesModel : IEnumerable<ShapeBase>
    {
        private List<ShapeBase> _shapes;
        /// <summary>
        /// Each entry is one delete operation's batch, so a single undo restores everything removed
        /// together.
        /// </summary>
        private Stack<List<ShapeBase>> _deletedShapes;

        public Stack<List<ShapeBase>> DeletedShapes => _deletedShapes;

        /// <summary>
        /// The ShapeBase object for showing while drawing. Does not contains in collection.
        /// </summary>
        public ShapeBase TempShape { get; set; }

        /// <summary>
        /// A single lock for the list and the undo stack, also handed to WindowIdStaff by ref.
        /// </summary>
        private object _shapesLocker = new object();

        /// <summary>
        /// Create collection of shapes
        /// </summary>
        public ShapesModel()
        {
            lock (_shapesLocker)
            {
                _shapes = new List<ShapeBase>();
                _deletedShapes = new Stack<List<ShapeBase>>();
            }
        }

        /// <summary>
        /// Adds a new shape to the collection.
        /// </summary>
        /// <param name="shape">New shape.</param>
        /// <param name="withUnicName">Switch for renaming shape to not existing name.</param>
        public bool Add(ShapeBase shape, bool withUnicName = false)
        {
            lock (_shapesLocker)
            {
                // Shapes that are not yet initialized are rejected with false and are not added.
                if (!shape.IsInitialized)
                    return false;

                if (_shapes == null)
                    _shapes = new List<ShapeBase>();

                _shapes.Add(shape);
                // Renaming happens after the add, still under the lock. The nested lock taken
                // inside IsShapeNameExist is re-entrant for the same thread.
                if (withUnicName)
                    AddIdToShapeName(shape);
            }
            return true;
        }

        /// <summary>
        /// Rename to unic name
        /// </summary>
        private void AddIdToShapeName(ShapeBase shape)
        {
            string name ;
            do
            {
                // The suffix comes from Random.Next, whose upper bound is exclusive, so it is
                // 10001..99997, for example "Text 12345". The loop repeats until no live or
                // deleted shape has the name.
                name = $"{shape.Name} {_rnd.Next(10001, 99998)}";
            }
            while(IsShapeNameExist(name));
            shape.Name = name;
        }

        private bool IsShapeNameExist(string name)
        {
            lock (_shapesLocker)
            {
                foreach (var shape in _shapes)
                {
                    if (shape.Name == name)
                        return true;
                }
                // Deleted shapes are checked too, so an undo cannot bring back a duplicate of a
                // newly generated name.
                foreach (var deletedShapesList in _deletedShapes)
                {
                    foreach (var deletedShape in deletedShapesList)
                    {
                        if (deletedShape.Name == name)
                            return true;
                    }
                }
                return false;
            }
        }
	    /// <summary>
	    /// Matches on Name but skips the shape itself by Guid. Unlike IsShapeNameExist, it does not
	    /// look at the undo stack.
	    /// </summary>
	    internal bool IsShapeNameExistExceptCurrentShape(ShapeBase shape)
	    {
            lock (_shapesLocker)
            {
                foreach (var shapeTest in _shapes)
                {
                    if (shapeTest.Guid != shape.Guid && shapeTest.Name == shape.Name)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Remove shape instance from a collection.
        /// </summary>
        /// <param name="shape">Shape for removing.</param>
        /// <param name="isStoreToDeletedList">Switch for store removed shape to any list for Undo.</param>
        public void Remove(ShapeBase shape, bool isStoreToDeletedList = true)
        {
            lock (_shapesLocker)
            {
                if (_shapes == null)
                {
                    _shapes = new List<ShapeBase>();
                    return;
                }
                _shapes.Remove(shape);
                // A single removal becomes its own one-item undo batch.
                if (isStoreToDeletedList)
                    StoreDeletedShape(shape);
            }
        }

        /// <summary>
        /// Clear all shapes.
        /// </summary>
        public void Cleare()
        {
            // Also empties the undo stack, so cleared shapes cannot be restored.
            lock (_shapesLocker)
            {
                if (_shapes == null)
                    _shapes = new List<ShapeBase>();
                else
                    _shapes.Clear();

                if (_deletedShapes == null)
                    _deletedShapes = new Stack<List<ShapeBase>>();
                else
                    _deletedShapes.Clear(); 
            }
        }

        /// <summary>
        /// Shapes count.
        /// </summary>
        public int Count
        {
            get
            {
                lock (_shapesLocker)
                    return _shapes.Count;
            }
        }

        /// <summary>
        /// Remove selected shapes.
        /// </summary>
        public void RemoveSelected()
        {
            lock (_shapesLocker)
            {
                if (_shapes == null) return;
                var deletedShapes = new List<ShapeBase>();
                // Walks backwards so that removing an item does not shift indices not yet visited.
                // The batch therefore holds the shapes in reverse list order.
                for (int i = _shapes.Count - 1; i >= 0; i--)
                {
                    if (_shapes[i].IsSelected)
                    {
                        deletedShapes.Add(_shapes[i]);
                        _shapes.Remove(_shapes[i]);
                    }
                }
                // An empty batch, when nothing is selected, is not pushed, so it does not count as
                // an undo step.
                StoreDeletedShapes(deletedShapes);
            }
        }

        /// <summary>
        /// Get an instance of ShapeBase by index
        /// </summary>
        /// <param name="index">Shape index.</param>
        /// <returns>ShapeBase_instance</returns>
        public ShapeBase this[int index]
        {
            get
            {
                lock (_shapesLocker)
                {
                    // An out-of-range index gives null instead of throwing.
                    if (index >= 0 && index < _shapes.Count)
                        return _shapes[index]; 
                    return null;
                }
            }
        }

        // IEnumerable<ShapeBase>

        /// <summary>
        /// Get enumerator.
        /// </summary>
        /// <returns>IEnumerator of ShapeBase instances collection</returns>
        public IEnumerator<ShapeBase> GetEnumerator()
        {
            // The enumerator walks a copy taken under the lock, so an Add or Remove during a
            // foreach does not make it throw.
            lock (_shapesLocker)
                return _shapes.ToList().GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        /// <summary>
        /// Remove all shapes of specified window
        /// </summary>
        /// <param name="windowId">Close window ID</param>
        public void RemoveAllByWindowId(int windowId)
        {
            // The helper takes the same lock, so it does not interleave with the methods here.
            WindowIdStaff<ShapeBase>.RemoveAllByWindowId(ref _shapesLocker, _shapes, windowId);
        }

        /// <summary>
        /// Decrease value of window IDs for shapes if higher of specified window
        /// </summary>
        public void DecreaseWindowIdIfHigher(int windowId)
        {
            WindowIdStaff<ShapeBase>.DecreaseWindowIdIfHigher(ref _shapesLocker, _shapes, windowId);
        }

        /// <summary>
        /// Switch shapes between two chart windows
        /// </summary>
        public void Switch2WindowsId(int wndId1, int wndId2)
        {
            WindowIdStaff<ShapeBase>.Switch2WindowsId(ref _shapesLocker, _shapes, wndId1, wndId2);
        }

        /// <summary>
        /// Returns null when no shape has that Guid.
        /// </summary>
        public ShapeBase GetByGuid(string shapeGuid)
        {
            lock (_shapesLocker)
                return _shapes.FirstOrDefault(s => s.Guid == shapeGuid);
        }

        public void UnselectAll()
        {
            lock (_shapesLocker)
            {
                foreach (var shape in _shapes)
                    shape.IsSelected = false;
            }
        }
        /// <summary>
        /// Touches only the shape itself, so it takes no lock.
        /// </summary>
        public void UnselectShape(ShapeBase shape)
        {
            shape.IsSelected = false;
        }
        public void Update(NotifyCollectionChangedEventArgs e, StockChartDataModel stockChartDataModel)
        {
            lock (_shapesLocker)
            {
                // && binds tighter than ||, so recalculation is skipped for null args, for
                // Replace, and for an Add of exactly one item. Example: an Add of two items, or a
                // Reset, recalculates every shape.
                if (e == null || e.Action == NotifyCollectionChangedAction.Replace || e.Action == NotifyCollectionChangedAction.Add && e.NewItems?.Count == 1)
                    return;

                foreach (var shape in _shapes)
                    shape.Recalculate(stockChartDataModel);
            }
        }

        public void UpdateChannelsInAdditionalWindows(StockChartDataModel stockChartDataModel)
        {
            lock (_shapesLocker)
            {
                foreach (var shape in _shapes)
                {
                    // Window 0 is skipped; only shapes in windows with higher IDs are
                    // recalculated.
                    if (shape.WindowId > 0)
                    {
                        // ShapeStandardDeviationChannel derives from ShapeLinearRegressionChannel,
                        // so the first test already matches it.
                        if ((shape as ShapeLinearRegressionChannel) != null || (shape as ShapeStandardDeviationChannel) != null)
                        {
                            shape.Recalculate(stockChartDataModel);
                        }
                    }
                }
            }
        }
        

        public void DrawTempShape(NChartControl chartControl, BaseChart chart, System.Drawing.Graphics g, BaseDataModel dm, System.Drawing.Rectangle gridRect)
        {
            // Only a ShapeTriangle in progress is drawn here, and only in its own window while it
            // is not yet in the list.
            if (TempShape != null && !_shapes.Contains(TempShape) && TempShape.WindowId == chart.WindowId && TempShape as ShapeTriangle != null)
            {
                TempShape.Draw(chartControl, chart, g, dm, gridRect);
            }
        }

        /// <summary>
        /// Remove all shapes of each type ShapeArrow.
        /// </summary>
        public void RemoveAllArrows()
        {
            lock (_shapesLocker)
            {
                if (_shapes == null) return;
                var deletedShapes = new List<ShapeBase>();
                for (int i = _shapes.Count - 1; i >= 0; i--)
                {
                    Type shapeType = _shapes[i].GetType();
                    // Exact type comparison, so subclasses of ShapeArrow or ShapePriceLabel stay.
                    // The whole batch becomes one undo step.
                    if (shapeType == typeof(ShapeArrow) || shapeType == typeof(ShapePriceLabel))
                    {
                        deletedShapes.Add(_shapes[i]);
                        _shapes.Remove(_shapes[i]);
                    }
                }
                StoreDeletedShapes(deletedShapes);
            }
        }

        public bool IsUndoExists
        {
            get 
            {
                lock (_shapesLocker)
                    return _deletedShapes.Count > 0;
            }
        }

        /// <summary>
        /// Stack.Pop throws InvalidOperationException on an empty stack, so callers check
        /// IsUndoExists first. Restored shapes are appended at the end of the list.
        /// </summary>
        public void UndoDeleted()
        {
            lock (_shapesLocker)
            {
                var removedList = _deletedShapes.Pop();
                if(removedList != null && removedList.Count > 0)
                {
                    foreach (var removedShape in removedList)
                    {
                        _shapes.Add(removedShape);
                    }
                }
            }
        }

        /// <summary>
        /// Takes no lock of its own; inside this class it is called only while the lock is already
        /// held.
        /// </summary>
        public void StoreDeletedShapes(List<ShapeBase> deletedShapes)
        {
            if (deletedShapes != null && deletedShapes.Count > 0)
                _deletedShapes.Push(deletedShapes);
        }

        private void StoreDeletedShape(ShapeBase deletedShape)
        {
            if (deletedShape != null)
                _deletedShapes.Push(new List<ShapeBase>() { deletedShape });
        }

        /// <summary>
        /// One shared generator for all instances, used only to make name suffixes.
        /// </summary>
        static readonly Random _rnd = new Random();
    }
}
