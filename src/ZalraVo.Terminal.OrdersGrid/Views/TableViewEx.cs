/*
 * Keeps keyboard focus off group rows whose rendered height is two or less. OnPreviewKeyDown
 * records whether Down, Up, End or Home was pressed, and the coercion callback on FocusedRowHandle
 * reads that direction when focus lands on such a row. With a direction, it accepts the hidden row
 * for now, locks the row selection strategy, and queues a dispatcher action that walks focus to a
 * visible row and selects it. Without a direction, it falls back to the last accepted handle. Each
 * coercion that gets past the early checks clears the direction.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace ZalraVo.Terminal.OrdersGrid.Views
{
    public class TableViewEx : TableView
    {
        /// <summary>
        /// Direction from the last preview key down. CoerceFocusedRowHandle reads it and then
        /// resets it to None, so a later focus change not caused by one of these keys sees None.
        /// </summary>
        private Direction _Direction;
        /// <summary>
        /// Last handle accepted by coercion that was not a hidden group row. It is returned instead
        /// when a hidden group row is reached with no direction.
        /// </summary>
        int _validHandle;
        /// <summary>
        /// True while a queued walk runs. The coercions triggered by its own MoveNextRow and
        /// MovePrevRow calls see direction None, and this flag makes them accept hidden rows
        /// instead of snapping back to _validHandle.
        /// </summary>
        private bool _fromDirection;

        /// <summary>
        /// Null unless the grid uses MultiSelectMode.Row, so every use checks for null.
        /// </summary>
        public SelectionStrategyRowEx Strategy;

        static TableViewEx()
        {
            // Routes every FocusedRowHandle change on this type through CoerceFocusedRowHandle;
            // the callback's second argument is the value being set.
            FocusedRowHandleProperty.OverrideMetadata(typeof(TableViewEx), new FrameworkPropertyMetadata(int.MinValue,
                null, (d, e) => ((TableViewEx)d).CoerceFocusedRowHandle((int)e)));

        }


        /// <summary>
        /// A handle with no row element counts as visible, so only rows that have an element can be
        /// skipped as hidden.
        /// </summary>
        private bool IsRowInvisible(int rowHandle)
        {
            var element = GetRowElementByRowHandle(rowHandle);
            if (element == null)
                return false;
            return element.ActualHeight <= 2;
        }

        /// <summary>
        /// Returns the handle focus may take. For example, with focus on a visible row, pressing
        /// Down reaches a hidden group row. The Down case returns that handle unchanged and clears
        /// the direction, and the queued action then calls MoveNextRow until a visible row is
        /// focused.
        /// </summary>
        private object CoerceFocusedRowHandle(int value)
        {
            // Setting the current handle again skips everything, leaving both _Direction and
            // _validHandle unchanged.
            if (FocusedRowHandle == value)
                return value;

            if (Grid.IsGroupRowHandle(value) && IsRowInvisible(value))
            {
                switch (_Direction)
                {
                    // With no key direction, revert to the last good handle unless the queued walk
                    // caused this change.
                    case Direction.None:
                        if (!_fromDirection)
                            return _validHandle;
                        break;
                    case Direction.Down:
                        // Locked before queuing, so while the walk runs the strategy passes focus
                        // changes to the base handler until the walk unlocks it.
                        if (Strategy != null) Strategy.SelectionLocked = true;
                        // BeginInvoke runs the walk only after this coercion has returned and the
                        // hidden handle is focused.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _fromDirection = true;
                            do
                            {
                                // Each pass compares against the handle held before the move. If
                                // MoveNextRow left focus there on a hidden row, the list end was
                                // reached, so the inner loop walks back until it finds a visible
                                // row or focus stops moving.
                                var current = FocusedRowHandle;
                                MoveNextRow();
                                if (current == FocusedRowHandle && IsRowInvisible(FocusedRowHandle))
                                {
                                    do
                                    {
                                        current = FocusedRowHandle;
                                        MovePrevRow();

                                        if (!IsRowInvisible(FocusedRowHandle))
                                            break;
                                    } while (current != FocusedRowHandle);
                                    break;
                                }
                            } while (IsRowInvisible(FocusedRowHandle));

                            // Exact comparison: only Ctrl on its own leaves the selection
                            // unchanged. No modifier, Shift, or Ctrl+Shift all select the row
                            // focused at the end.
                            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Control)
                                Grid.SelectItem(FocusedRowHandle);

                            _fromDirection = false;
                            if (Strategy != null) Strategy.SelectionLocked = false;
                        }));
                        break;
                    // Mirror of Down: it steps with MovePrevRow, and if focus stops on a hidden
                    // row at the start, it walks forward with MoveNextRow.
                    case Direction.Up:
                        if (Strategy != null) Strategy.SelectionLocked = true;
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _fromDirection = true;
                            do
                            {
                                var current = FocusedRowHandle;
                                MovePrevRow();
                                if (current == FocusedRowHandle && IsRowInvisible(FocusedRowHandle))
                                {
                                    do
                                    {
                                        current = FocusedRowHandle;
                                        MoveNextRow();

                                        if (!IsRowInvisible(FocusedRowHandle))
                                            break;
                                    } while (current != FocusedRowHandle);
                                    break;
                                }
                            } while (IsRowInvisible(FocusedRowHandle));

                            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Control)
                                Grid.SelectItem(FocusedRowHandle);

                            _fromDirection = false;
                            if (Strategy != null) Strategy.SelectionLocked = false;
                        }));
                        break;
                    // Jumps to the last row, then steps back past hidden rows. If focus stops
                    // moving on a hidden row, it walks forward again.
                    case Direction.End:
                        if (Strategy != null) Strategy.SelectionLocked = true;
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _fromDirection = true;
                            MoveLastRow();
                            do
                            {
                                var current = FocusedRowHandle;
                                MovePrevRow();
                                if (current == FocusedRowHandle && IsRowInvisible(FocusedRowHandle))
                                {
                                    do
                                    {
                                        current = FocusedRowHandle;
                                        MoveNextRow();

                                        if (!IsRowInvisible(FocusedRowHandle))
                                            break;
                                    } while (current != FocusedRowHandle);
                                    break;
                                }
                            } while (IsRowInvisible(FocusedRowHandle));

                            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Control)
                                Grid.SelectItem(FocusedRowHandle);

                            _fromDirection = false;
                            if (Strategy != null) Strategy.SelectionLocked = false;
                        }));
                        break;
                    // Jumps to the first row; the loop body then runs at least once, stepping
                    // forward past hidden rows and walking back if focus stops on a hidden row.
                    case Direction.Home:
                        if (Strategy != null) Strategy.SelectionLocked = true;
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            _fromDirection = true;
                            MoveFirstRow();
                            do
                            {
                                var current = FocusedRowHandle;
                                MoveNextRow();
                                if (current == FocusedRowHandle && IsRowInvisible(FocusedRowHandle))
                                {
                                    do
                                    {
                                        current = FocusedRowHandle;
                                        MovePrevRow();

                                        if (!IsRowInvisible(FocusedRowHandle))
                                            break;
                                    } while (current != FocusedRowHandle);
                                    break;
                                }
                            } while (IsRowInvisible(FocusedRowHandle));

                            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Control)
                                Grid.SelectItem(FocusedRowHandle);

                            _fromDirection = false;
                            if (Strategy != null) Strategy.SelectionLocked = false;
                        }));
                        break;
                    // Any other direction value behaves like None.
                    default:
                        if (!_fromDirection)
                            return _validHandle;
                        break;
                }

            }
            else
                _validHandle = value;

            // Reached for visible handles and for the Down, Up, End and Home cases; the early
            // returns in the None and default cases skip this reset.
            this._Direction = Direction.None;

            return value;
        }

        /// <summary>
        /// In row selection mode, installs SelectionStrategyRowEx and keeps it in Strategy so
        /// coercion can lock it. Other modes get the base strategy and leave Strategy unchanged.
        /// </summary>
        protected override SelectionStrategyBase CreateSelectionStrategy()
        {
            if (Grid.SelectionMode == MultiSelectMode.Row)
            {
                Strategy = new SelectionStrategyRowEx(this);
                return Strategy;
            }
            return base.CreateSelectionStrategy();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this._Direction = Direction.Down;
            }
            else if (e.Key == Key.Up)
            {
                this._Direction = Direction.Up;
            }
            else if (e.Key == Key.End)
            {
                this._Direction = Direction.End;
            }
            else if (e.Key == Key.Home)
            {
                this._Direction = Direction.Home;
            }
            else
                this._Direction = Direction.None;

            // The direction is recorded before the base handler runs, so any focus change the base
            // handling makes for this key is coerced with that direction.
            base.OnPreviewKeyDown(e);
        }
    }
}
